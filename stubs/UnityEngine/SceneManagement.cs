// Stand-in for the Unity engine's UnityEngine.SceneManagement and AsyncOperation. Scene files are
// engine data and are not here: loading makes an empty scene of that name, which the host fills;
// an operation is done on a later frame, then its completed event runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal Action Work;
        internal int StartFrame;

        public bool isDone { get; private set; }

        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed;

        internal void Finish()
        {
            Work();
            isDone = true;
            completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    internal class SceneData
    {
        internal string Name;
        internal bool Loaded = true;
        internal readonly List<GameObject> Roots = new List<GameObject>();
    }

    public struct Scene
    {
        internal SceneData Data;

        public string name => Data?.Name;

        public bool IsValid() => Data != null && Data.Loaded;

        public GameObject[] GetRootGameObjects() => Data.Roots.ToArray();
    }

    public enum LoadSceneMode
    {
        Additive
    }

    public static class SceneManager
    {
        static readonly List<SceneData> Scenes = new List<SceneData>();
        internal static SceneData Active;

        /// <summary>
        /// Leaves one empty scene, the one the host starts in.
        /// </summary>
        internal static void Reset()
        {
            Scenes.Clear();
            Active = new SceneData { Name = "Start" };
            Scenes.Add(Active);
        }

        public static Scene GetActiveScene() => new Scene { Data = Active };

        public static Scene GetSceneByName(string _name) => new Scene { Data = Scenes.Find(_scene => _scene.Name == _name) };

        public static bool SetActiveScene(Scene _scene)
        {
            if (_scene.IsValid())
            {
                Active = _scene.Data;
            }
            return _scene.IsValid();
        }

        /// <summary>
        /// Only additive loading is used: the scenes already loaded stay.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string _name, LoadSceneMode _mode)
        {
            return Schedule(() => Scenes.Add(new SceneData { Name = _name }));
        }

        public static AsyncOperation UnloadSceneAsync(Scene _scene)
        {
            return Schedule(() =>
            {
                Scenes.Remove(_scene.Data);
                _scene.Data.Loaded = false;
                foreach (GameObject _root in _scene.Data.Roots.ToArray())
                {
                    Engine.DestroyNow(_root);
                }
                if (Active == _scene.Data)
                {
                    Active = Scenes.Count > 0 ? Scenes[0] : null;
                }
            });
        }

        static AsyncOperation Schedule(Action _work)
        {
            var _operation = new AsyncOperation { Work = _work, StartFrame = Time.frameCount };
            Engine.Operations.Add(_operation);
            return _operation;
        }
    }
}
