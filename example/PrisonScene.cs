// The host's part that Unity's scene files hold in the game: what the scene of each game mode and
// its prefabs contain, made of the game's own components and wired as the editor would wire them.
using RoboRyanTron.Unite2017.Variables;
using UnityEngine;

public static class PrisonScene
{
    /// <summary>
    /// Two convict players, 0 and 1, and for Hunt one cop player, 2.
    /// </summary>
    public static GameMode CreateGameMode(string _sceneName)
    {
        var _mode = ScriptableObject.CreateInstance<GameMode>();
        _mode.SceneName = _sceneName;
        _mode.Convicts.AddRange(new[] { 0, 1 });
        // Only "Hunt" gets a cop. Any other name, even one that matches no mode, gets only
        // convicts 0 and 1.
        if (_sceneName == "Hunt")
        {
            _mode.Cops.Add(2);
        }
        return _mode;
    }

    /// <summary>
    /// Builds the scene switched off and switches it on at the end, as a loaded scene wakes up;
    /// prefabs stay under a holder that is never switched on, and the spawners copy them.
    /// </summary>
    public static void Build(GameMode _mode)
    {
        // Both holders start switched off, so no component added beneath them runs OnEnable yet.
        // Chair.OnEnable calls ChairsSet.Add, and HumanOrAIControllable.OnEnable uses its three
        // sets, so with an active parent AddComponent would reach those fields while they are
        // still null.
        var _level = new GameObject(_mode.SceneName);
        _level.SetActive(false);
        var _prefabs = new GameObject("Prefabs");
        _prefabs.SetActive(false);
        // One factory and one area set are shared by every spawner that Spawner makes.
        var _factory = ScriptableObject.CreateInstance<PrefabFactory>();
        var _areas = ScriptableObject.CreateInstance<SpawnAreasSet>();
        // There are six areas, 4 units apart along x: 0, 4, 8, 12, 16 and 20.
        for (int i = 0; i < 6; ++i)
        {
            var _area = Child("SpawnArea", _level).AddComponent<SpawnArea>();
            _area.transform.position = new Vector3(i * 4, 0);
            _area.SpawnAreasSet.Add(_areas);
        }
        // "Target" is an empty prefab, and the convict and cop target spawners copy it.
        GameObject _target = Child("Target", _prefabs);
        // Every spawner gets the same factory and area set; only the holder it sits on and the
        // prefab it copies differ.
        ObjectInAreaSpawner Spawner(GameObject _holder, GameObject _objectToSpawn)
        {
            var _spawner = _holder.AddComponent<ObjectInAreaSpawner>();
            _spawner.Factory = _factory;
            _spawner.SpawnAreaSet = _areas;
            _spawner.ObjectToSpawn = _objectToSpawn;
            return _spawner;
        }
        // Each call creates its own three HumanOrAIControllableSets and its own ActorDefinition,
        // so the convict and cop prefabs share no set. The new definition has both flags false.
        HumanOrAIControllable Character(GameObject _prefab)
        {
            var _controllable = _prefab.AddComponent<HumanOrAIControllable>();
            _controllable.ActorInControl = _prefab.AddComponent<Actor>();
            _controllable.ActorInControl.ActorDefinition = ScriptableObject.CreateInstance<ActorDefinition>();
            _controllable.AllSet = ScriptableObject.CreateInstance<HumanOrAIControllableSet>();
            _controllable.HumanControlledSet = ScriptableObject.CreateInstance<HumanOrAIControllableSet>();
            _controllable.AIControlledSet = ScriptableObject.CreateInstance<HumanOrAIControllableSet>();
            return _controllable;
        }

        GameObject _convict = Child("Convict", _prefabs);
        HumanOrAIControllable _convictControl = Character(_convict);
        _convict.AddComponent<Living>();
        _convict.AddComponent<Collider2D>();
        var _controls = _convict.AddComponent<ControllsListener>();
        var _tint = _convict.AddComponent<TintByPlayerId>();
        _tint.ImagesToColorize.Add(_convict.AddComponent<SpriteRenderer>());
        // Colours are added for players 0 to 3. SharedData holds exactly four colours, so i never
        // leaves its range.
        for (int i = 0; i < 4; ++i)
        {
            _tint.PlayerColors.Add(SharedData.GetPlayerColor(i));
        }
        var _behavior = _convict.AddComponent<PrisonerAIBehavior>();
        // The target spawner sits on a child of the convict, so each copy of the convict carries
        // its own spawner.
        _behavior.TargetSpawner = Spawner(Child("Targets", _convict), _target);
        var _recruitee = Child("Gang", _convict).AddComponent<GangRecruitee>();
        // Switching a copy to a human hands the player id to the controls first, then to the tint.
        // Joining a gang hands the gang id to the AI behaviour.
        _convictControl.OnSwitchedToHuman.AddListener(_controls.SetControllingPlayer);
        _convictControl.OnSwitchedToHuman.AddListener(_tint.SetPlayerId);
        _recruitee.OnRecruitedToGang.AddListener(_behavior.SetGangMembership);
        ObjectInAreaSpawner _convicts = Spawner(Child("ConvictSpawner", _level), _convict);

        GameObject _initializer = Child("PrisonInitializer", _level);
        // A name that matches no case adds no initializer, so the scene holds only the areas and
        // the convict spawner.
        switch (_mode.SceneName)
        {
            case "Escape":
                // Escape spawns 6 AI convicts in all, GangWars and Skirmish 2 per player, Terminal
                // 4 at the start, and Hunt 6.
                var _escape = _initializer.AddComponent<PrisonInitializer_Escape>();
                (_escape.Spawner_ConvictAI, _escape.ConvictAI_Count_Escape, _escape.GameMode) = (_convicts, new IntReference(6), _mode);
                break;
            case "GangWars":
                var _gangWars = _initializer.AddComponent<PrisonInitializer_GangWars>();
                (_gangWars.Spawner_ConvictAI, _gangWars.ConvictAI_Per_Player, _gangWars.GameMode) = (_convicts, new IntReference(2), _mode);
                break;
            case "Skirmish":
                var _skirmish = _initializer.AddComponent<PrisonInitializer_Skirmish>();
                (_skirmish.Spawner_ConvictAI, _skirmish.ConvictAI_Per_Player, _skirmish.GameMode) = (_convicts, new IntReference(2), _mode);
                break;
            case "Terminal":
                var _terminal = _initializer.AddComponent<PrisonInitializer_Terminal>();
                (_terminal.Spawner_ConvictAI, _terminal.ConvictAI_Count_Starting, _terminal.GameMode) = (_convicts, new IntReference(4), _mode);
                break;
            case "Hunt":
                // The cop prefab exists only in Hunt. Character's return value is dropped because
                // no listener is tied to the cop.
                GameObject _cop = Child("Cop", _prefabs);
                Character(_cop);
                _cop.AddComponent<CopAIBehavior>().TargetSpawner = Spawner(Child("Targets", _cop), _target);
                var _chairs = ScriptableObject.CreateInstance<ChairsSet>();
                // Twelve chairs share one ChairsSet. Each chair joins it only when the level is
                // switched on.
                for (int i = 0; i < 12; ++i)
                {
                    Child("Chair", _level).AddComponent<Chair>().ChairsSet = _chairs;
                }
                // Hunt also gets a cop spawner in the level and a ChairsCount of 2.
                var _hunt = _initializer.AddComponent<PrisonInitializer_Hunt>();
                (_hunt.Spawner_ConvictAI, _hunt.ConvictAI_Count_Hunt, _hunt.GameMode) = (_convicts, new IntReference(6), _mode);
                (_hunt.Spawner_CopAI, _hunt.Chairs, _hunt.ChairsCount) = (Spawner(Child("CopSpawner", _level), _cop), _chairs, new IntReference(2));
                break;
        }
        // Switching the level on runs OnEnable for the areas, chairs and spawners, with every
        // field already set. The prefab holder stays off, so the prefabs themselves never join a
        // set.
        _level.SetActive(true);
    }

    static GameObject Child(string _name, GameObject _parent)
    {
        var _child = new GameObject(_name);
        _child.transform.SetParent(_parent.transform);
        return _child;
    }
}
