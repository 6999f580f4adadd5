// Stand-in for the Unity engine's rendering and editor parts (SpriteRenderer, Sprite, ParticleSystem,
// Animation, Gizmos): nothing is drawn, they only keep the state the scripts set.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public string sortingLayerName = "Default";
    }

    public class ParticleSystem : Component
    {
        bool emitting = true;

        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem _system)
            {
                system = _system;
            }

            public bool enabled
            {
                get => system.emitting;
                set => system.emitting = value;
            }
        }
    }

    public class Animation : Component
    {
        /// <summary>
        /// The clip that Play was last asked for.
        /// </summary>
        public string PlayedClip { get; private set; }

        public bool Play(string _clipName)
        {
            PlayedClip = _clipName;
            return true;
        }
    }

    public static class Gizmos
    {
        public static void DrawWireCube(Vector3 _center, Vector3 _size)
        {
        }

        public static void DrawWireSphere(Vector3 _center, float _radius)
        {
        }
    }
}
