/*
 * Drives the game's character components on the stub engine and checks the events they raise. Each
 * test builds objects with the EngineTest helpers and hooks listeners that add to a log list or a
 * counter. It then moves time on with Engine.Step for one frame or Engine.Run for a span of
 * seconds, and compares the result with the expected order. The Cop and Prisoner helpers give
 * equal minimum and maximum times, and Random is seeded by the base constructor, so every run sees
 * the same timings.
 */
using System.Collections.Generic;
using Rewired;
using RoboRyanTron.Unite2017.Variables;
using UnityEngine;
using Xunit;

/// <summary>
/// Player controls, the cop and prisoner AIs, and orders to sit.
/// </summary>
public class CharacterTests : EngineTest
{
    [Fact]
    public void BoundPlayerButtonsAndAxesBecomeEvents()
    {
        var _controls = Make("Convict").AddComponent<ControllsListener>();
        var _log = new List<string>();
        _controls.OnButtonClicked_A_PlayerId.AddListener(_id => _log.Add("A" + _id));
        _controls.OnMoveLeftUp.AddListener(() => _log.Add("LeftUp"));
        _controls.OnAxisX.AddListener(_x => _log.Add("X" + _x));
        _controls.OnIdle.AddListener(() => _log.Add("Idle"));
        _controls.ControllingPlayer = 1;
        Engine.Step();
        Player _player = ReInput.players.GetPlayer(1);
        // MoveLEFT and MoveUP at 0.5 together are expected to raise OnMoveLeftUp, and MoveX
        // reaches OnAxisX as its value, so -0.5 is logged as "X-0.5".
        _player.PressButton("Action");
        (string, float)[] _axes = { ("MoveLEFT", 0.5f), ("MoveUP", 0.5f), ("MoveX", -0.5f) };
        foreach ((string _axis, float _value) in _axes)
        {
            _player.SetAxis(_axis, _value);
        }
        Engine.Step();
        // The axes return to 0 after one frame; across the following 0.1 s only a single Idle is
        // expected, not one per frame.
        foreach ((string _axis, float _value) in _axes)
        {
            _player.SetAxis(_axis, 0);
        }
        Engine.Run(0.1f);

        Assert.Equal(new[] { "A1", "LeftUp", "X-0.5", "Idle" }, _log);
    }

    [Fact]
    public void SwitchedOffControlsIdleOnceAndSwitchedOffMoveKeepsOnlyTheAction()
    {
        var _controls = Make("Convict").AddComponent<ControllsListener>();
        var _log = new List<string>();
        _controls.OnMoveRight.AddListener(() => _log.Add("Right"));
        _controls.OnIdle.AddListener(() => _log.Add("Idle"));
        _controls.OnButtonClicked_A.AddListener(() => _log.Add("A"));
        _controls.OnButtonClicked_1.AddListener(() => _log.Add("Shoot"));
        _controls.SetControllingPlayer(0);
        Player _player = ReInput.players.GetPlayer(0);
        _player.SetAxis("MoveRIGHT", 1);
        Engine.Step();
        // While controls are off, MoveRIGHT still reads 1 and Action is pressed, yet over the 0.1
        // s the expected log gains one Idle and no A.
        _controls.EnableControls(false);
        _player.PressButton("Action");
        Engine.Run(0.1f);
        _controls.EnableControls(true);
        _controls.EnableMove(false);
        // The one frame with Action up comes before the new press; MoveRIGHT is never reset, so
        // after EnableMove(false) the expected log has A but no second Right and no Shoot.
        _player.ReleaseButton("Action");
        Engine.Step();
        _player.PressButton("Action");
        _player.PressButton("Shoot");
        Engine.Run(0.1f);

        Assert.Equal(new[] { "Right", "Idle", "A" }, _log);
    }

    /// <summary>
    /// Patrol targets come from one spawn area at x=5; fire radius 3, reload 0.5 s and hunting time
    /// 2 s are fixed, each minimum equal to its maximum.
    /// </summary>
    CopAIBehavior Cop(List<Transform> _targets, List<string> _log)
    {
        var _cop = Make("Cop").AddComponent<CopAIBehavior>();
        _cop.TargetSpawner = Spawner(Prefab("Target"), Areas(5));
        (_cop.CopFireRadius, _cop.CopReloadTimeMin, _cop.CopReloadTimeMax) = (Constant(3), Constant(0.5f), Constant(0.5f));
        (_cop.CopHuntingTimeMin, _cop.CopHuntingTimeMax) = (Constant(2), Constant(2));
        _cop.OnNewTarget.AddListener(_targets.Add);
        _cop.OnShootAtTarget.AddListener(() => _log.Add("Shot"));
        _cop.OnHuntingStarted.AddListener(() => _log.Add("Hunt"));
        _cop.OnHuntingOver.AddListener(() => _log.Add("Over"));
        return _cop;
    }

    /// <summary>
    /// The first argument is the cop alert radius and the second the gang-member one: the cop tests
    /// use Gun(10, 0), the neutral-prisoner test Gun(0, 10).
    /// </summary>
    static Weapon Gun(float _copRadius, float _gangRadius)
    {
        var _weapon = Make("Gun").AddComponent<Weapon>();
        _weapon.WeaponDefinition = Asset<WeaponDefinition>();
        _weapon.WeaponDefinition.AlertRadiusWhenShot_Cop = _copRadius;
        _weapon.WeaponDefinition.AlertRadiusWhenShot_GangMember = _gangRadius;
        return _weapon;
    }

    [Fact]
    public void CopPatrolsThenHuntsAHuntableShooterAndFiresWhileInRange()
    {
        var _targets = new List<Transform>();
        var _log = new List<string>();
        CopAIBehavior _cop = Cop(_targets, _log);
        // Captured because the Debug stub writes errors to standard output as "Error: ..." lines,
        // which the last assertion rules out.
        var _console = new System.IO.StringWriter();
        System.Console.SetOut(_console);
        Engine.Step();
        Actor _shooter = Actor(2);
        // The shooter at x=2 is inside the cop alert radius of 10 from the cop at 0, so a hunt is
        // expected with the shooter as _targets[1].
        _cop.OnWeaponSoundMade(_shooter.gameObject, Gun(10, 0));
        Engine.Run(1.1f);
        // Two shots are expected in the first 1.1 s at distance 2 with a 0.5 s reload; at x=9 the
        // shooter is past the 3-unit fire radius from the cop's start, and by 2.1 s the 2 s hunt
        // ends with Over and a third target.
        _shooter.transform.position = new Vector3(9, 0);
        Engine.Run(1);

        Assert.Equal(new[] { "Hunt", "Shot", "Shot", "Over" }, _log);
        Assert.Equal(3, _targets.Count);
        Assert.InRange(_targets[0].position.x, 4.5f, 5.5f);
        Assert.Equal(_shooter.transform, _targets[1]);
        Assert.DoesNotContain("Error", _console.ToString());
    }

    [Fact]
    public void CopHuntsOnlyHuntableShootersWithinEarshotAndNearDetectedIntruders()
    {
        var _log = new List<string>();
        CopAIBehavior _cop = Cop(new List<Transform>(), _log);
        // No frame runs in this test; a non-huntable shooter at 2 and a huntable one at 20, beyond
        // the radius of 10, are both expected to start nothing.
        _cop.OnWeaponSoundMade(Actor(2, _huntable: false).gameObject, Gun(10, 0));
        _cop.OnWeaponSoundMade(Actor(20).gameObject, Gun(10, 0));
        // Detections of a plain RaycastDetectable at 60 and of an Actor at 30 start nothing; the
        // plain one at 30 below, at the same distance as that Actor, starts the only hunt.
        _cop.OnDetectedByDetector(Make("Far", 60).AddComponent<RaycastDetectable>().gameObject);
        _cop.OnDetectedByDetector(Actor(30).gameObject);
        Assert.Empty(_log);

        _cop.OnDetectedByDetector(Make("Intruder", 30).AddComponent<RaycastDetectable>().gameObject);
        Assert.Equal(new[] { "Hunt" }, _log);
    }

    [Fact]
    public void EscapeCopPatrolsAndShootsOncePerHuntableActorInItsStrip()
    {
        var _cop = Make("Cop").AddComponent<CopAIBehavior_Escape>();
        _cop.TargetSpawner = Spawner(Prefab("Target"), Areas(5));
        _cop.CopFireRadius = Constant(10);
        int _targets = 0;
        int _shots = 0;
        _cop.OnNewTarget.AddListener(_target => ++_targets);
        _cop.OnShootAtTarget.AddListener(() => ++_shots);
        // Three huntable actors, at x=3, x=-4 and (0, 3), are within the fire radius of 10 from
        // the origin, plus a non-huntable one at x=1; two shots are expected, so the radius alone
        // does not set the count.
        Actor(3);
        Actor(-4);
        Actor(1, _huntable: false);
        Actor(0).transform.position = new Vector3(0, 3);
        Engine.Step();
        _cop.OnTargetReached();
        Engine.Run(5.1f);
        _cop.ShootOnConvicts();

        Assert.Equal(2, _targets);
        Assert.Equal(2, _shots);
    }

    [Fact]
    public void DeadCopLeavesACorpseAtItsPlace()
    {
        var _cop = Make("Cop", 3, 4).AddComponent<Cop>();
        (_cop.Factory, _cop.CorpsePrefab) = (Asset<PrefabFactory>(), Prefab("Corpse"));
        _cop.Dead();
        Engine.Step();

        // After one frame the cop is expected to be gone, and the corpse is found as Corpse(Clone)
        // among the active scene's root objects, the only ones Find searches.
        Assert.True(_cop == null);
        Assert.Equal(new Vector3(3, 4), Find("Corpse(Clone)").transform.position);
    }

    /// <summary>
    /// Spawn area at x=5, alert sense radius 10, fire radius 3, idle 1 s, hunting 2 s and reload
    /// 0.5 s.
    /// </summary>
    PrisonerAIBehavior Prisoner(List<Transform> _targets, List<string> _log)
    {
        var _prisoner = Make("Prisoner").AddComponent<PrisonerAIBehavior>();
        _prisoner.TargetSpawner = Spawner(Prefab("Target"), Areas(5));
        (_prisoner.AlertSenseRadius, _prisoner.FireRadius, _prisoner.IdleTimeMin, _prisoner.IdleTimeMax) = (Constant(10), Constant(3), 1, 1);
        (_prisoner.HuntingTimeMin, _prisoner.HuntingTimeMax) = (Constant(2), Constant(2));
        (_prisoner.ReloadTimeMin, _prisoner.ReloadTimeMax) = (Constant(0.5f), Constant(0.5f));
        _prisoner.OnNewTarget.AddListener(_targets.Add);
        _prisoner.OnShootAtTarget.AddListener(() => _log.Add("Shot"));
        _prisoner.OnHuntingStarted.AddListener(() => _log.Add("Hunt"));
        return _prisoner;
    }

    [Fact]
    public void GangMemberWandersThenHuntsAnotherGangsActorAndFires()
    {
        var _targets = new List<Transform>();
        var _log = new List<string>();
        PrisonerAIBehavior _prisoner = Prisoner(_targets, _log);
        Engine.Run(1.1f);
        _prisoner.SetGangMembership(0);
        // Alerts from a gang-0 actor, the prisoner's own gang, and from a player-controlled actor
        // with gang -1 are expected to start nothing; the gang-1 enemy below starts a hunt.
        _prisoner.OnSomeoneTriggeredAlert(Actor(2, _gangId: 0).gameObject);
        _prisoner.OnSomeoneTriggeredAlert(Actor(2, _playerId: 0).gameObject);
        Actor _enemy = Actor(2, _gangId: 1);
        _prisoner.OnSomeoneTriggeredAlert(_enemy.gameObject);
        // 0.6 s at distance 2 gives one shot with a 0.5 s reload; the repeated alert logs Hunt
        // again, and the next 1.1 s gives two more shots.
        Engine.Run(0.6f);
        _prisoner.OnSomeoneTriggeredAlert(_enemy.gameObject);
        Engine.Run(1.1f);

        Assert.Equal(new[] { "Hunt", "Shot", "Hunt", "Shot", "Shot" }, _log);
        Assert.InRange(_targets[0].position.x, 4.5f, 5.5f);
        Assert.Equal(_enemy.transform, _targets[1]);
    }

    [Fact]
    public void NeutralPrisonerIgnoresShotsAndIsCalledToTheGivenAssemblyArea()
    {
        var _targets = new List<Transform>();
        var _log = new List<string>();
        PrisonerAIBehavior _prisoner = Prisoner(_targets, _log);
        // The spawner is capped at one object, and the first target is destroyed before the 1.1 s
        // run that is expected to add a second.
        _prisoner.TargetSpawner.MaxObjectsSpawned = new IntReference(1);
        Engine.Run(1.1f);
        _prisoner.OnPathUnaccessible();
        Object.Destroy(_targets[0].gameObject);
        Engine.Run(1.1f);
        Assert.Equal(2, _targets.Count);
        Actor _shooter = Actor(2, _gangId: 1);
        _prisoner.OnWeaponSoundMade(_shooter.gameObject, Gun(0, 10));
        Assert.Empty(_log);

        // Before gang membership, the gang-member radius of 10 brought no hunt; in gang 0 the same
        // shot starts one, and the assembly target is expected at index 3, in the area at x=-20.
        _prisoner.SetGangMembership(0);
        _prisoner.OnWeaponSoundMade(_shooter.gameObject, Gun(0, 10));
        _prisoner.CalledToAssembly(Areas(-20));

        Assert.Equal(new[] { "Hunt" }, _log);
        Assert.InRange(_targets[3].position.x, -20.5f, -19.5f);
    }

    static Chair Chair(ChairsSet _chairs, bool _reachable = true)
    {
        // Made inactive so that ChairsSet and IsChairReachable are in place when SetActive(true)
        // wakes the chair.
        var _chair = Make("Chair", _active: false).AddComponent<Chair>();
        (_chair.ChairsSet, _chair.IsChairReachable) = (_chairs, _reachable);
        _chair.gameObject.SetActive(true);
        return _chair;
    }

    static PrisonerAIBehavior_SitOnChairOrderAcceptor Sitter(ChairsSet _chairs, List<Transform> _targets)
    {
        GameObject _prisoner = Make("Prisoner", 1);
        _prisoner.AddComponent<Collider2D>();
        var _reciever = _prisoner.AddComponent<OrderToSitReciever>();
        var _acceptor = _prisoner.AddComponent<PrisonerAIBehavior_SitOnChairOrderAcceptor>();
        (_reciever.ChairsSet, _acceptor.ChairSet) = (_chairs, _chairs);
        _reciever.OnOrderedToSit.AddListener(_acceptor.OrderGoToChair);
        _acceptor.OnNewTarget.AddListener(_targets.Add);
        return _acceptor;
    }

    [Fact]
    public void YelledOrderSendsANearbyPrisonerToAFreeReachableChair()
    {
        var _chairs = Asset<ChairsSet>();
        Chair(_chairs, false);
        Chair _free = Chair(_chairs);
        var _targets = new List<Transform>();
        var _otherChairs = Asset<ChairsSet>();
        Chair(_otherChairs);
        Sitter(_otherChairs, _targets).GetComponent<OrderToSitReciever>().RecentlyRecievedOrder = true;
        OrderToSitReciever _reciever = Sitter(_chairs, _targets).GetComponent<OrderToSitReciever>();
        var _guard = Make("Guard").AddComponent<OrderToSitGiver>();
        _guard.gameObject.AddComponent<Collider2D>();
        _guard.OrderRadius = 3;
        Engine.Step();
        _guard.YellOrders();

        // Both sitters at x=1 are within the guard's radius of 3, and the free chair is expected
        // to be taken at once; after 2.1 s the targets hold only that chair, so the sitter on the
        // other set, already marked as recently ordered, got none, and the mark is expected to
        // clear within 8 s more.
        Assert.True(_reciever.RecentlyRecievedOrder);
        Assert.True(_free.IsTaken);
        Engine.Run(2.1f);
        Assert.Equal(new[] { _free.transform }, _targets);
        Engine.Run(8);
        Assert.False(_reciever.RecentlyRecievedOrder);
    }

    [Fact]
    public void PrisonerTakesOneOrderAtATimeAndCannotObeyWithoutAFreeChair()
    {
        var _chairs = Asset<ChairsSet>();
        Chair _first = Chair(_chairs);
        Chair _second = Chair(_chairs);
        PrisonerAIBehavior_SitOnChairOrderAcceptor _acceptor = Sitter(_chairs, new List<Transform>());
        var _reciever = _acceptor.GetComponent<OrderToSitReciever>();
        int _refused = 0;
        _reciever.OnCantFullfilOrder.AddListener(() => ++_refused);
        Engine.Step();
        // The second of two orders in a row is expected to take no further chair, as NotEqual on
        // IsTaken shows.
        _acceptor.OrderGoToChair();
        _acceptor.OrderGoToChair();
        Assert.NotEqual(_first.IsTaken, _second.IsTaken);

        // With the first order's chair reached, a further order takes the second chair; the
        // receiver's OrderToSit then finds none free, is refused once, and leaves
        // RecentlyRecievedOrder false.
        _acceptor.TargetReached();
        _acceptor.OrderGoToChair();
        _reciever.OrderToSit();

        Assert.True(_first.IsTaken && _second.IsTaken);
        Assert.Equal(1, _refused);
        Assert.False(_reciever.RecentlyRecievedOrder);
    }
}
