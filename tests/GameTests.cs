/*
 * Drives the gang, prey, monitor, victory, scene-loading and quitting components on the test
 * engine from EngineTest. Objects come from Make, Asset and Actor, and time moves only through
 * Engine.Step and Engine.Run. Builders such as Kingpin, Monitor, Checker and Loader set the fields
 * each component reads. Each test then calls public methods and records the resulting UnityEvent
 * or GameEvent callbacks in lists or counters. Several timed tests run 1.1 s so that pending
 * one-second delays have passed. The scene tests expect a "Start" scene to exist before a mode
 * scene loads.
 */
using System.Collections.Generic;
using System.Linq;
using RoboRyanTron.Unite2017.Events;
using RoboRyanTron.Unite2017.Variables;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Gangs, prey and the prison monitor, game-mode setups, victory, scenes and quitting.
/// </summary>
public class GameTests : EngineTest
{
    /// <summary>
    /// Builds a recruiter with a Collider2D, its own empty Inventory, the given bribe item and
    /// recruit radius. No player id is set here, so each test chooses whether and when to call
    /// SetPlayerId.
    /// </summary>
    static GangRecruiter Kingpin(float _radius, ItemDefinition _bribe)
    {
        var _recruiter = Make("Kingpin").AddComponent<GangRecruiter>();
        _recruiter.gameObject.AddComponent<Collider2D>();
        (_recruiter.Inventory, _recruiter.BribeCurrency, _recruiter.RecruitRadius) = (_recruiter.gameObject.AddComponent<Inventory>(), _bribe, _radius);
        return _recruiter;
    }

    /// <summary>
    /// The recruiter stands at the origin with radius 2. The actor at x=1 already belongs to gang 3
    /// and keeps it. The neutral one at 1.5 joins gang 0, the recruiter's player id. The one at 10
    /// is out of range and stays -1. One bribe is spent.
    /// </summary>
    [Fact]
    public void RecruiterPaysABribeForTheFirstNeutralInmateInRange()
    {
        var _bribe = Asset<ItemDefinition>();
        GangRecruiter _recruiter = Kingpin(2, _bribe);
        _recruiter.Inventory.Items.Add(_bribe);
        var _noneLeft = new List<int>();
        _recruiter.OnNoConvictToRecruitLeft.AddListener(_noneLeft.Add);
        Actor _member = Actor(1, _gangId: 3);
        Actor _neutral = Actor(1.5f);
        Actor _far = Actor(10);
        _recruiter.SetPlayerId(0);
        _recruiter.RecruitGangMember();
        Assert.Equal((3, 0, -1), (_member.GangId, _neutral.GangId, _far.GangId));
        Assert.Empty(_recruiter.Inventory.Items);

        // With no bribe and no neutral inmate in range, nothing is raised. The "none left" event
        // therefore needs a bribe in hand.
        _recruiter.RecruitGangMember();
        Assert.Empty(_noneLeft);
        // With a bribe but no neutral inmate in range, OnNoConvictToRecruitLeft reports player 0
        // and the bribe stays in the inventory.
        _recruiter.Inventory.Items.Add(_bribe);
        _recruiter.RecruitGangMember();
        Assert.Equal(new[] { 0 }, _noneLeft);
        Assert.Single(_recruiter.Inventory.Items);
    }

    /// <summary>
    /// Before SetPlayerId the recruiter changes nobody, even with three neutral inmates inside
    /// radius 5.
    /// </summary>
    [Fact]
    public void PlayerlessRecruiterRecruitsNobodyAndAKingpinsDeathReachesItsMembers()
    {
        GangRecruiter _recruiter = Kingpin(5, null);
        (_recruiter.AutoRecruitUponSettingPlayerId, _recruiter.AmountToRecruitUponSettingPlayerId) = (true, new IntReference(2));
        GangRecruitee[] _inmates = { Actor(1).GetComponentInChildren<GangRecruitee>(), Actor(2).GetComponentInChildren<GangRecruitee>(), Actor(3).GetComponentInChildren<GangRecruitee>() };
        _recruiter.RecruitGangMember();
        Assert.All(_inmates, _inmate => Assert.Equal(-1, _inmate.GangMembershipId));

        _recruiter.SetPlayerId(1);
        Engine.Step();
        int _told = 0;
        foreach (GangRecruitee _inmate in _inmates)
        {
            _inmate.OnMyKingpinHasDied.AddListener(() => ++_told);
            // Only the notice for player 1, the members' kingpin, raises OnMyKingpinHasDied. The
            // notice for player 0 adds nothing to the count.
            _inmate.SomePlayerDied(0);
            _inmate.SomePlayerDied(1);
        }
        // Membership survives the kingpin's death notice: exactly two of the three inmates keep
        // gang id 1, and the third stays neutral.
        Assert.Equal(2, _inmates.Count(_inmate => _inmate.GangMembershipId == 1));
        Assert.Equal(2, _told);
    }

    /// <summary>
    /// Wires a monitor to the crowd's all-convict and human sets and to the prey set, with one
    /// starting prey. OnSuddenDeath gets a fresh GameEvent asset so tests can register listeners on
    /// it.
    /// </summary>
    PrisonMonitor Monitor(Crowd _crowd, PraySet _prays, int _players)
    {
        var _monitor = Make("Monitor").AddComponent<PrisonMonitor>();
        (_monitor.NumberOfPlayers, _monitor.NumberOfStartingPrayCount) = (new IntReference(_players), new IntReference(1));
        (_monitor.AIControllableSet, _monitor.HumanControlledSet, _monitor.PraysSet) = (_crowd.All, _crowd.Humans, _prays);
        _monitor.OnSuddenDeath = Asset<GameEvent>();
        return _monitor;
    }

    [Fact]
    public void MonitorPlacesPlayersAndPreyThenRebornsRewardsOrLoses()
    {
        var _crowd = new Crowd();
        HumanOrAIControllable[] _convicts = { _crowd.Convict(), _crowd.Convict(), _crowd.Convict() };
        var _prays = Asset<PraySet>();
        var _killed = Asset<GameEvent_Int>();
        var _pray = new Pray[2];
        for (int i = 0; i < 2; ++i)
        {
            // Each prey is created inactive and enabled only after its set, icon and killed event
            // are assigned. Enabling therefore happens with those fields in place.
            _pray[i] = Make("Pray", _active: false).AddComponent<Pray>();
            (_pray[i].PraysSet, _pray[i].PrayIcon, _pray[i].OnPrayKilled) = (_prays, Make("Icon", _parent: _pray[i].gameObject), _killed);
            _pray[i].gameObject.SetActive(true);
        }
        PrisonMonitor _monitor = Monitor(_crowd, _prays, 2);
        _killed.RegisterListener(_monitor.PrayKilled);
        var _log = new List<string>();
        _monitor.OnRecruitPlayerGangMembers.AddListener(_player => _log.Add("recruits for " + _player));
        _monitor.OnPlayerLost.AddListener(_player => _log.Add("lost " + _player));
        // After 1.1 s the human set holds exactly two convicts, carrying player ids 0 and 1.
        // Exactly one prey is enabled, matching the starting prey count of 1.
        Engine.Run(1.1f);
        Assert.Equal(new[] { 0, 1 }, _crowd.Humans.Items.Select(_human => _human.ActorInControl.PlayerId).OrderBy(_id => _id));
        Pray _chosen = _pray.Single(_one => _one.IsEnabled);

        // After this call the human set grows from two entries to three.
        _monitor.RecruitGangMembersUponSomePlayerDied(0, -999);
        Assert.Equal(3, _crowd.Humans.Items.Count);
        _monitor.RecruitGangMembersUponSomePlayerDied(1, 0);
        _monitor.RebornPlayer(1);
        _chosen.PrayKilled(1);

        // This is the combined order of everything logged by the four monitor and prey calls
        // above. It fixes the overall sequence, not which call produced each entry.
        Assert.Equal(new[] { "recruits for 1", "lost 1", "lost 1", "recruits for 1" }, _log);
        // After the kill every prey is enabled, not only the one first chosen.
        Assert.All(_pray, _one => Assert.True(_one.IsEnabled));
    }

    [Fact]
    public void SuddenDeathComesWhenARecruitLeavesNoNeutralConvict()
    {
        var _crowd = new Crowd();
        _crowd.Convict(_gangId: 0);
        HumanOrAIControllable _neutral = _crowd.Convict();
        PrisonMonitor _monitor = Monitor(_crowd, Asset<PraySet>(), 0);
        int _suddenDeaths = 0;
        _monitor.OnSuddenDeath.RegisterListener(() => ++_suddenDeaths);
        // A recruit that still leaves one neutral convict does not raise sudden death.
        _monitor.GangMemberRecruited(0);
        Assert.Equal(0, _suddenDeaths);

        _neutral.GetComponentInChildren<GangRecruitee>().RecruitToGang(1);
        // Once the last neutral convict has joined gang 1, the next recruit notice raises
        // OnSuddenDeath exactly once.
        _monitor.GangMemberRecruited(1);
        Assert.Equal(1, _suddenDeaths);
    }

    /// <summary>
    /// Each expected string lists every Actor as "playerId/gangId", sorted, followed by " chairs N"
    /// when chairs exist. In GangWars and Skirmish, two AI convicts sit in each of gangs 0 and 1,
    /// and players 0 and 1 head those gangs. In Escape and Terminal, four neutral AI convicts join
    /// two gangless players. Hunt adds a third player and two chairs.
    /// </summary>
    [Theory]
    [InlineData("Escape", "-1/-1 -1/-1 -1/-1 -1/-1 0/-1 1/-1")]
    [InlineData("GangWars", "-1/0 -1/0 -1/1 -1/1 0/0 1/1")]
    [InlineData("Hunt", "-1/-1 -1/-1 -1/-1 -1/-1 0/-1 1/-1 2/-1 chairs 2")]
    [InlineData("Skirmish", "-1/0 -1/0 -1/1 -1/1 0/0 1/1")]
    [InlineData("Terminal", "-1/-1 -1/-1 -1/-1 -1/-1 0/-1 1/-1")]
    public void EachModeSetsUpItsPlayersGangsCopsAndChairs(string _mode, string _expected)
    {
        PrisonScene.Build(PrisonScene.CreateGameMode(_mode));
        Engine.Run(0.1f);
        GameObject[] _roots = SceneManager.GetActiveScene().GetRootGameObjects();
        IEnumerable<string> _characters = _roots.SelectMany(_root => _root.GetComponentsInChildren<Actor>()).Select(_actor => _actor.PlayerId + "/" + _actor.GangId).OrderBy(_text => _text);
        int _chairs = _roots.Sum(_root => _root.GetComponentsInChildren<Chair>().Length);

        Assert.Equal(_expected, string.Join(" ", _characters) + (_chairs > 0 ? " chairs " + _chairs : ""));
    }

    /// <summary>
    /// Builds a Skirmish victory checker over the crowd's sets and the given watchtower set. Every
    /// reported winner is appended to the caller's list.
    /// </summary>
    SkirmishVictoryConditionsChecker Checker(Crowd _crowd, TerminalsSet _watchtowers, List<int> _winners)
    {
        var _checker = Make("Referee").AddComponent<SkirmishVictoryConditionsChecker>();
        (_checker.HumanAndAISet, _checker.HumanSet, _checker.Watchtowers) = (_crowd.All, _crowd.Humans, _watchtowers);
        _checker.GameMode = PrisonScene.CreateGameMode("Skirmish");
        _checker.PlayerWon.AddListener(_winners.Add);
        return _checker;
    }

    [Fact]
    public void LastGangStandingWinsOnceAndTheMatchEndsForEveryone()
    {
        var _crowd = new Crowd();
        // Player 0 leads gang 0. A second gang-0 convict destroys itself when its Living component
        // dies. Player 1 leads gang 1.
        HumanOrAIControllable _winner = _crowd.Convict(0, 0);
        GameObject _member = _crowd.Convict(_gangId: 0).gameObject;
        _member.AddComponent<Living>().OnDeath.AddListener(() => Object.Destroy(_member));
        HumanOrAIControllable _loser = _crowd.Convict(1, 1);
        var _winners = new List<int>();
        SkirmishVictoryConditionsChecker _checker = Checker(_crowd, Asset<TerminalsSet>(), _winners);
        var _resolver = Make("GameOver").AddComponent<GameOverResolver>();
        (_resolver.Players, _resolver.AIs) = (_crowd.Humans, _crowd.AIs);
        _checker.PlayerWon.AddListener(_resolver.PlayerWon);
        var _swapper = Make("Model", _parent: _winner.gameObject).AddComponent<ModelSwapper>();
        (_swapper.ConvictModel, _swapper.GangMemberModel) = (Make("Convict", _parent: _swapper.gameObject), Make("Member", _parent: _swapper.gameObject, _active: false).AddComponent<SpriteRenderer>());
        var _controls = _winner.gameObject.AddComponent<ControllsListener>();
        _controls.SetControllingPlayer(0);
        int _actions = 0;
        _controls.OnButtonClicked_A.AddListener(() => ++_actions);
        // While both gangs have a living leader, no winner is reported even after 1.1 s.
        _checker.CheckState();
        Engine.Run(1.1f);
        Assert.Empty(_winners);

        Object.Destroy(_loser.gameObject);
        _checker.CheckState();
        // A second check after the loser is gone must not report the same winner again; the winner
        // list ends with a single 0.
        _checker.CheckState();
        Engine.Run(1.1f);
        // Simulated press of player 0's Action button after the match has ended.
        ReInput.players.GetPlayer(0).PressButton("Action");
        Engine.Step();

        // The resolver clears the AI set, swaps the winner to the gang-member model tinted red,
        // and stops its controls. The A-button listener never fires.
        Assert.Equal(new[] { 0 }, _winners);
        Assert.Empty(_crowd.AIs.Items);
        Assert.False(_swapper.ConvictModel.activeSelf);
        Assert.Equal(Color.red, _swapper.GangMemberModel.color);
        Assert.Equal(0, _actions);
    }

    /// <summary>
    /// No human is in the crowd, only AI convicts in gangs 0 and 1. The single watchtower, owned by
    /// 1, decides the winner.
    /// </summary>
    [Fact]
    public void WatchtowerOwnerWinsWhenNoHumanIsLeft()
    {
        var _crowd = new Crowd();
        _crowd.Convict(_gangId: 0);
        _crowd.Convict(_gangId: 1);
        var _watchtowers = Asset<TerminalsSet>();
        var _tower = Make("Watchtower", _active: false).AddComponent<Terminal>();
        (_tower.TerminalsSet, _tower.MaxNumberOfTerminals, _tower.TerminalOwner) = (_watchtowers, new IntReference(1), 1);
        _tower.gameObject.SetActive(true);
        var _winners = new List<int>();
        Checker(_crowd, _watchtowers, _winners).CheckState();
        Engine.Run(1.1f);

        Assert.Equal(new[] { 1 }, _winners);
    }

    [Fact]
    public void PlayerLostUIShowsTheNewKingpinAndTheSlainInTheirColour()
    {
        var _ui = Make("UI").AddComponent<PlayerLostUI>();
        (_ui.PlayerLostMessage, _ui.PlayerDeadMessage) = (Make("Lost", _active: false), Make("Dead", _active: false));
        (_ui.PlayerLostMessage_Text, _ui.PlayerDeadMessage_Text) = (Make("LostText").AddComponent<Text>(), Make("DeadText").AddComponent<Text>());
        _ui.AnimDead = _ui.PlayerDeadMessage.AddComponent<DG.Tweening.DOTweenAnimation>();
        // GameOver(1) fills the kingpin message and PlayerDead(0) fills the slain message; both
        // messages start inactive and must end active.
        _ui.GameOver(1);
        _ui.PlayerDead(0);

        Assert.Equal("Convict 1 is a new Kingpin!", _ui.PlayerLostMessage_Text.text);
        Assert.Equal("Convict 0 has been Slain!", _ui.PlayerDeadMessage_Text.text);
        // Player 0's slain message is shown in red.
        Assert.Equal(Color.red, _ui.PlayerDeadMessage_Text.color);
        Assert.True(_ui.PlayerLostMessage.activeSelf && _ui.PlayerDeadMessage.activeSelf);
    }

    /// <summary>
    /// Sets up a Hunt mode whose load raises a fresh GameEvent, plus a loader for it. The shared
    /// log records "mode loaded" from that event and "over" from OnSceneLoadOver, in call order.
    /// </summary>
    static (SceneLoader, List<string>) Loader(bool _unloadPrevious)
    {
        GameMode _mode = PrisonScene.CreateGameMode("Hunt");
        (_mode.UnloadPreviousSceneAfterLoad, _mode.OnGameModeSceneLoadedEventToFire) = (_unloadPrevious, Asset<GameEvent>());
        var _log = new List<string>();
        _mode.OnGameModeSceneLoadedEventToFire.RegisterListener(() => _log.Add("mode loaded"));
        var _loader = Make("Loader").AddComponent<SceneLoader>();
        _loader.SetGameMode(_mode);
        _loader.OnSceneLoadOver.AddListener(() => _log.Add("over"));
        return (_loader, _log);
    }

    [Fact]
    public void SceneLoaderLoadsTheModeSceneAndUnloadsTheOldOneWhenAsked()
    {
        (SceneLoader _loader, List<string> _log) = Loader(true);
        _loader.LoadScene();
        Engine.Run(0.1f);

        Assert.Equal("Hunt", SceneManager.GetActiveScene().name);
        Assert.False(SceneManager.GetSceneByName("Start").IsValid());
        // Unity's overloaded equality treats a destroyed component as null, so this checks that
        // the loader itself was destroyed.
        Assert.True(_loader == null);
        Assert.Equal(new[] { "mode loaded", "over" }, _log);

        (_loader, _log) = Loader(true);
        // A second loader, started while Hunt is active, loads again and logs both entries in the
        // same order.
        _loader.LoadScene();
        Engine.Run(0.1f);
        Assert.True(SceneManager.GetSceneByName("Hunt").IsValid());
        Assert.Equal(new[] { "mode loaded", "over" }, _log);
    }

    [Fact]
    public void SceneLoaderKeepsTheOldSceneAndLoadsAModeSceneOnlyOnce()
    {
        (SceneLoader _loader, List<string> _log) = Loader(false);
        _loader.LoadScene();
        Engine.Run(0.1f);
        // Start is made active again so the second load begins from it, as the first one did.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("Start"));
        _loader.LoadScene();
        Engine.Run(0.1f);

        Assert.Equal("Hunt", SceneManager.GetActiveScene().name);
        // With unloading off, Start stays valid next to Hunt, and each of the two loads logs both
        // entries.
        Assert.True(SceneManager.GetSceneByName("Start").IsValid());
        Assert.Equal(new[] { "mode loaded", "over", "mode loaded", "over" }, _log);
    }

    [Fact]
    public void ReParenterGathersTheRootsAndQuittingEndsTheRun()
    {
        GameObject _crate = Make("Crate");
        var _holder = Make("World").AddComponent<ReParenter>();
        // Parent moves every other root object, here the crate, under the holder's transform,
        // leaving the holder as the scene's only root.
        _holder.Parent();
        Assert.Same(_holder.transform, _crate.transform.parent);
        Assert.Equal(new[] { _holder.gameObject }, SceneManager.GetActiveScene().GetRootGameObjects());

        _holder.gameObject.AddComponent<ExitGame>().QuitGame();
        Engine.Run(10);
        // After QuitGame the run is over: ten seconds of engine time leave Time.frameCount at 0.
        Assert.Equal(0, Time.frameCount);
    }
}
