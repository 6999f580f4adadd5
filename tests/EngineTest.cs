using System.Linq;
using RoboRyanTron.Unite2017.Variables;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine with a seeded Random and joins the game's components as a
/// scene or a prefab would.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        Engine.Reset();
        Random.InitState(7);
    }

    protected static T Asset<T>() where T : ScriptableObject, new()
    {
        return ScriptableObject.CreateInstance<T>();
    }

    /// <summary>
    /// A scene object; one made inactive wakes up when the test switches it on, after its fields are set.
    /// </summary>
    protected static GameObject Make(string _name, float _x = 0, float _y = 0, GameObject _parent = null, bool _active = true)
    {
        var _object = new GameObject(_name);
        _object.transform.SetParent(_parent?.transform);
        _object.transform.position = new Vector3(_x, _y);
        _object.SetActive(_active);
        return _object;
    }

    /// <summary>
    /// A prefab: built under an inactive holder, nothing on it runs until it is copied.
    /// </summary>
    protected static GameObject Prefab(string _name)
    {
        return Make(_name, 0, 0, Make("Prefabs", _active: false));
    }

    protected static GameObject Find(string _name)
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(_root => _root.name == _name);
    }

    protected static SpawnAreasSet Areas(params float[] _xs)
    {
        var _set = Asset<SpawnAreasSet>();
        foreach (float _x in _xs)
        {
            var _area = Make("Area", _x, 0, _active: false).AddComponent<SpawnArea>();
            _area.SpawnAreasSet.Add(_set);
            _area.gameObject.SetActive(true);
        }
        return _set;
    }

    protected static ObjectInAreaSpawner Spawner(GameObject _objectToSpawn, SpawnAreasSet _areas)
    {
        var _spawner = Make("Spawner").AddComponent<ObjectInAreaSpawner>();
        (_spawner.Factory, _spawner.SpawnAreaSet, _spawner.ObjectToSpawn) = (Asset<PrefabFactory>(), _areas, _objectToSpawn);
        return _spawner;
    }

    protected static Actor Actor(float _x, int _playerId = -1, int _gangId = -1, bool _huntable = true)
    {
        GameObject _object = Make("Actor", _x);
        _object.AddComponent<Collider2D>();
        var _actor = _object.AddComponent<Actor>();
        (_actor.PlayerId, _actor.ActorDefinition) = (_playerId, Asset<ActorDefinition>());
        _actor.ActorDefinition.IsHuntableByCopsForShooting = _huntable;
        _actor.ActorDefinition.WhenThisActorIsStillAliveGameCanGoOn = true;
        Make("Gang", _parent: _object).AddComponent<GangRecruitee>().GangMembershipId = _gangId;
        return _actor;
    }

    protected static FloatReference Constant(float _value)
    {
        return new FloatReference(_value);
    }

    /// <summary>
    /// Convicts in the three sets that a convict prefab names.
    /// </summary>
    protected class Crowd
    {
        public readonly HumanOrAIControllableSet All = Asset<HumanOrAIControllableSet>();
        public readonly HumanOrAIControllableSet Humans = Asset<HumanOrAIControllableSet>();
        public readonly HumanOrAIControllableSet AIs = Asset<HumanOrAIControllableSet>();

        public HumanOrAIControllable Convict(int _playerId = -1, int _gangId = -1)
        {
            Actor _actor = Actor(0, _playerId, _gangId);
            _actor.gameObject.SetActive(false);
            var _convict = _actor.gameObject.AddComponent<HumanOrAIControllable>();
            (_convict.ActorInControl, _convict.AllSet, _convict.HumanControlledSet, _convict.AIControlledSet) = (_actor, All, Humans, AIs);
            _actor.gameObject.SetActive(true);
            return _convict;
        }
    }
}
