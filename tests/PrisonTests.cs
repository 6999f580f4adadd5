/*
 * Tests the prison's interactive parts: doors and rooms, switches, drains, nurse beds, hackable
 * terminals, escape tunnels, proximity triggers and laser detectors. Components that join a shared
 * set asset are created inactive, wired, then activated, so enabling sees their set and settings.
 * Tests call public methods and record UnityEvent callbacks in lists or counters. Timed checks run
 * 0.05 s past each delay so the delay has surely passed.
 */
using System.Collections.Generic;
using RoboRyanTron.Unite2017.Variables;
using UnityEngine;
using Xunit;

/// <summary>
/// Doors, rooms, switches, drains, nurse beds, terminals, escape tunnels, proximity and lasers.
/// </summary>
public class PrisonTests : EngineTest
{
    /// <summary>
    /// The room follows the door only through the two listeners wired below. Before any change the
    /// chair stays unreachable.
    /// </summary>
    [Fact]
    public void DoorChangesOnlyOnARealChangeAndItsRoomMakesChairsReachable()
    {
        var _door = Make("Door").AddComponent<Door>();
        _door.Anim = _door.gameObject.AddComponent<Animation>();
        (_door.OpenDoorAnimName, _door.CloseDoorAnimName) = ("Open", "Close");
        var _chair = Make("Chair", _active: false).AddComponent<Chair>();
        _chair.ChairsSet = Asset<ChairsSet>();
        var _room = Make("Room").AddComponent<PrisonRoom>();
        _room.RoomDoor = _door;
        _room.Chairs.Add(_chair);
        _door.OnDoorOpened.AddListener(() => _room.RoomAvailable(true));
        _door.OnDoorClosed.AddListener(() => _room.RoomAvailable(false));
        int _opened = 0;
        _door.OnDoorOpened.AddListener(() => ++_opened);
        Engine.Step();
        Assert.False(_chair.IsChairReachable);

        _door.Open();
        // The second Open is not a real change, so the opened event fires once.
        _door.Open();
        Assert.Equal(1, _opened);
        Assert.Equal("Open", _door.Anim.PlayedClip);
        Assert.True(_chair.IsChairReachable);

        // Toggling an open door closes it, which plays the "Close" clip and makes the chair
        // unreachable again.
        _door.ToggleDoor();
        Assert.Equal("Close", _door.Anim.PlayedClip);
        Assert.False(_chair.IsChairReachable);
    }

    [Fact]
    public void SwitchTurnsOnThenItselfOffAfterItsDelays()
    {
        var _switch = Make("Switch").AddComponent<Switch>();
        _switch.Switch_Renderer = _switch.gameObject.AddComponent<SpriteRenderer>();
        (_switch.SwitchOn_Sprite, _switch.SwitchOff_Sprite) = (new Sprite(), new Sprite());
        (_switch.DelayBeforeTurningOn, _switch.DelayBeforeTurningOff) = (1, 2);
        var _log = new List<string>();
        _switch.OnSwitchOn.AddListener(() => _log.Add("On"));
        _switch.OnSwitchOff.AddListener(() => _log.Add("Off"));
        Engine.Step();
        // The second trigger does not queue another turn-on: after 1.05 s the log holds a single
        // "On" and the renderer shows the on sprite.
        _switch.TriggerSwitch();
        _switch.TriggerSwitch();
        Engine.Run(1.05f);
        Assert.Equal(new[] { "On" }, _log);
        Assert.Same(_switch.SwitchOn_Sprite, _switch.Switch_Renderer.sprite);

        Engine.Run(2);
        _switch.SetSwitch(false);
        Engine.Run(2);
        // Across the two 2 s runs and the explicit SetSwitch(false), exactly one "Off" is logged,
        // and the off sprite ends up shown.
        Assert.Equal(new[] { "On", "Off" }, _log);
        Assert.Same(_switch.SwitchOff_Sprite, _switch.Switch_Renderer.sprite);
    }

    [Fact]
    public void DrainSendsItsUserToAnotherActiveDrain()
    {
        var _drains = Asset<DrainSet>();
        var _ends = new List<Drain>();
        for (int i = 0; i < 3; ++i)
        {
            // Drains stand at x 0, 10 and 20. Each is enabled after DrainSet is assigned, so it
            // can join the set.
            var _drain = Make("Drain", i * 10, _active: false).AddComponent<Drain>();
            _drain.DrainSet = _drains;
            _drain.gameObject.SetActive(true);
            _ends.Add(_drain);
        }
        // The drain at 20 is switched off, which leaves the one at 10 as the only other active
        // end.
        _ends[2].gameObject.SetActive(false);
        var _user = Make("Convict").AddComponent<DrainInteractor>();
        _user.Drains = _drains;
        var _moves = new List<Transform>();
        _user.OnDrainUseAccepted_NewPosition.AddListener(_moves.Add);
        _user.OnDrainUseAccepted_OldPosition.AddListener(_moves.Add);
        // The "Cop" object has no DrainInteractor, and its request produces no movement events.
        _ends[0].UseDrainRequest(Make("Cop"));
        _ends[0].UseDrainRequest(_user.gameObject);

        // The new position (drain at 10) is reported before the old one (drain at 0).
        Assert.Equal(new[] { _ends[1].transform, _ends[0].transform }, _moves);
    }

    [Fact]
    public void NurseBedHealsOneUserAtATimeAndTellsItWhenDestroyed()
    {
        var _bed = Make("Bed").AddComponent<NurseBed>();
        var _log = new List<string>();
        // Creates a user whose four bed events append the user's name and the outcome to the
        // shared log.
        NurseBedInteractor User(string _name)
        {
            var _user = Make(_name).AddComponent<NurseBedInteractor>();
            _user.OnBedUseAccepted.AddListener(_place => _log.Add(_name + " accepted"));
            _user.OnBedUseRejected.AddListener(() => _log.Add(_name + " rejected"));
            _user.OnBedHealingFinished.AddListener(() => _log.Add(_name + " healed"));
            _user.OnBedDestroyed.AddListener(() => _log.Add(_name + " bed gone"));
            return _user;
        }
        NurseBedInteractor _first = User("First");
        NurseBedInteractor _second = User("Second");
        _bed.UseBedRequest(_first.gameObject);
        // While the first user occupies the bed, a second request is rejected.
        _bed.UseBedRequest(_second.gameObject);
        Engine.Run(5.05f);
        // By now the first user has healed and left. A destroyed bed with no user therefore
        // notifies nobody.
        _bed.Dead();
        _bed.UseBedRequest(_second.gameObject);
        // Only the current user, the second one, hears that the bed is gone.
        _bed.Dead();

        Assert.Equal(new[] { "First accepted", "Second rejected", "First healed", "Second accepted", "Second bed gone" }, _log);
    }

    /// <summary>
    /// Terminals join a set capped at 2 and take 1 s to hack. Each is enabled only after the set,
    /// cap, delay and sprite are assigned.
    /// </summary>
    static Terminal Terminal(TerminalsSet _set)
    {
        var _terminal = Make("Terminal", _active: false).AddComponent<Terminal>();
        (_terminal.TerminalsSet, _terminal.MaxNumberOfTerminals, _terminal.TerminalHackDelay) = (_set, new IntReference(2), Constant(1));
        _terminal.TerminalSprite = _terminal.gameObject.AddComponent<SpriteRenderer>();
        _terminal.gameObject.SetActive(true);
        return _terminal;
    }

    [Fact]
    public void HackedTerminalsChangeOwnerAfterTheDelayAndOneOwnerOfAllWins()
    {
        var _set = Asset<TerminalsSet>();
        Terminal _first = Terminal(_set);
        Terminal _second = Terminal(_set);
        Terminal _spare = Terminal(_set);
        var _log = new List<string>();
        _second.OnTerminalHackLost.AddListener(_player => _log.Add("lost by " + _player));
        _second.OnAllTerminalsHackedBySamePlayer.AddListener(_player => _log.Add("all to " + _player));
        _first.HackTerminal(0);
        _second.HackTerminal(1);
        Engine.Run(1.05f);
        // The third terminal exceeds the cap of 2 and is destroyed as it enables.
        Assert.True(_spare == null);
        Assert.Equal(Color.blue, _second.TerminalSprite.color);
        // Capturing terminals that nobody owned loses nobody a hack. Owners 0 and 1 each hold one
        // terminal, so no one holds them all.
        Assert.Empty(_log);

        _second.HackTerminal(0);
        Engine.Run(1.05f);
        Assert.Equal(0, _second.TerminalOwner);
        // Player 0 takes player 1's terminal: the loss is reported for player 1, and player 0 now
        // owns both terminals.
        Assert.Equal(new[] { "lost by 1", "all to 0" }, _log);

        _second.HackTerminal(1);
        _second.HackTerminal(0);
        Engine.Run(1.05f);
        // Player 0's hack replaces player 1's before the delay ends. Ownership stays with 0, so no
        // loss is logged, but the all-owned event fires again.
        Assert.Equal(new[] { "lost by 1", "all to 0", "all to 0" }, _log);
    }

    [Fact]
    public void AnotherHackerRestartsTheDelayAndAnAIActorCannotHack()
    {
        Terminal _terminal = Terminal(Asset<TerminalsSet>());
        int _started = 0, _finished = 0;
        _terminal.OnTerminalHackStarted.AddListener(_player => ++_started);
        _terminal.OnTerminalHackedFinished.AddListener(_player => ++_finished);
        // The first actor has no player id, and its hack starts nothing. The second, player 0's,
        // starts one.
        _terminal.HackTerminalGameObject(Actor(0).gameObject);
        _terminal.HackTerminalGameObject(Actor(0, _playerId: 0).gameObject);
        Engine.Run(0.5f);
        _terminal.HackTerminal(1);
        Engine.Run(0.6f);
        // Player 1's hack at 0.5 s restarted the 1 s delay. At 0.6 s after that restart, the
        // terminal is still unowned.
        Assert.Equal(-1, _terminal.TerminalOwner);

        Engine.Run(0.5f);
        Assert.Equal(1, _terminal.TerminalOwner);
        // Capture happens at 1.1 s after the restart. Two starts were counted: player 0's and
        // player 1's.
        Assert.Equal(2, _started);

        _terminal.HackTerminal(0);
        _terminal.RestoreTerminal();
        Engine.Run(1.05f);
        // RestoreTerminal cancels player 0's pending hack, so the finished count stays at 1.
        Assert.Equal(1, _finished);
        _terminal.HackTerminal(0);
        Engine.Run(1.05f);
        Assert.Equal(0, _terminal.TerminalOwner);
    }

    /// <summary>
    /// Builds a tunnel that needs 2 hacks to open, with a lid child and a sprite as its colour
    /// indicator. It is enabled after wiring so it joins the given set.
    /// </summary>
    static EscapeTunnel Tunnel(EscapeTunnelsSet _set, GameMode _mode, bool _forEveryone)
    {
        GameObject _object = Make("Tunnel", _active: false);
        var _tunnel = _object.AddComponent<EscapeTunnel>();
        (_tunnel.TunnelsSet, _tunnel.GameMode, _tunnel.TunelForEveryone, _tunnel.HacksNeededToOpen) = (_set, _mode, _forEveryone, new IntReference(2));
        (_tunnel.TunnelLid, _tunnel.TunelColorIndicator) = (Make("Lid", _parent: _object), _object.AddComponent<SpriteRenderer>());
        _object.SetActive(true);
        return _tunnel;
    }

    [Fact]
    public void EachConvictGetsATunnelThatOpensAfterEnoughHacksAndClosesOnALoss()
    {
        GameMode _mode = PrisonScene.CreateGameMode("Escape");
        var _set = Asset<EscapeTunnelsSet>();
        EscapeTunnel _first = Tunnel(_set, _mode, false);
        EscapeTunnel _second = Tunnel(_set, _mode, false);
        EscapeTunnel _spare = Tunnel(_set, _mode, false);
        var _escaped = new List<int>();
        _first.OnPlayerEscaped.AddListener(_escaped.Add);
        Engine.Step();
        // Escape mode hands out one tunnel per player. The third tunnel is destroyed, and the
        // first two go to players 0 and 1.
        Assert.True(_spare == null);
        Assert.Equal((0, 1), (_first.PlayerOwner, _second.PlayerOwner));

        _first.HackGained(1);
        _first.HackGained(0);
        // A hack by player 1 and one by the owner leave the lid closed, so player 1's hack did not
        // count toward this tunnel.
        Assert.True(_first.TunnelLid.activeSelf);
        _first.HackGained(0);
        _first.HackGained(0);
        _first.HackLost(0);
        // The owner's count is three gains minus one loss, which is 2, equal to HacksNeededToOpen.
        // The lid opens, and the indicator shows owner 0's red.
        Assert.False(_first.TunnelLid.activeSelf);
        Assert.Equal(Color.red, _first.TunelColorIndicator.color);

        _first.HackLost(0);
        // A further loss drops the count to 1, and the lid closes again.
        Assert.True(_first.TunnelLid.activeSelf);
        _first.PlayerReachedTheOpenedTunnel(1);
        _first.PlayerReachedTheOpenedTunnel(0);
        // Only the owner, player 0, escapes through its tunnel; player 1 reaching it is ignored.
        Assert.Equal(new[] { 0 }, _escaped);
    }

    [Fact]
    public void TunnelForEveryoneOpensToPlayersHacksAndLetsOnlyConvictsOut()
    {
        EscapeTunnel _tunnel = Tunnel(Asset<EscapeTunnelsSet>(), PrisonScene.CreateGameMode("Hunt"), true);
        var _escaped = new List<int>();
        _tunnel.OnPlayerEscaped.AddListener(_escaped.Add);
        _tunnel.HackGained(Actor(0));
        _tunnel.HackGained(Actor(0, _playerId: 2));
        // After the AI actor's hack and player 2's hack the lid is still closed.
        Assert.True(_tunnel.TunnelLid.activeSelf);
        _tunnel.HackGained(Actor(0, _playerId: 1));
        _tunnel.HackGained(0);
        _tunnel.HackLost(1);
        // After four gains and one loss the shared tunnel is open.
        Assert.False(_tunnel.TunnelLid.activeSelf);

        _tunnel.PlayerReachedTheOpenedTunnel(2);
        _tunnel.PlayerReachedTheOpenedTunnel(1);
        // Player 2 reaching the open tunnel is ignored, while player 1 escapes.
        Assert.Equal(new[] { 1 }, _escaped);
    }

    [Fact]
    public void ProximityTriggerKeepsWhoIsNearAndReportsPlayers()
    {
        var _trigger = Make("Terminal").AddComponent<ProximityTrigger>();
        _trigger.GetComponent<Collider2D>().isTrigger = true;
        _trigger.CheckForPlayerProximity = true;
        var _log = new List<string>();
        _trigger.OnPlayerInProximity.AddListener(_player => _log.Add("in " + _player));
        _trigger.OnPlayerOutOfProximity.AddListener(_player => _log.Add("out " + _player));
        _trigger.OnGameObjectProximityCheckSuccced.AddListener(_near => _log.Add("near " + _near.name));
        // The player, id 2, starts outside at x=5. An AI actor sits inside at 0.5 and adds no
        // in/out entries to the log.
        Actor _player = Actor(5, _playerId: 2);
        Actor(0.5f);
        Engine.Step();
        _player.transform.position = new Vector3(-0.5f, 0);
        Engine.Step();
        // Both actors are now tracked as nearby, though only the player was reported as entering.
        Assert.Equal(2, _trigger.NearbyObjects.Count);
        _trigger.CheckIfGameObjectIsInProximity(_player.gameObject);
        _player.transform.position = new Vector3(-5, 0);
        Engine.Step();
        // Away from the trigger, the proximity check for the player raises nothing.
        _trigger.CheckIfGameObjectIsInProximity(_player.gameObject);
        _player.transform.position = new Vector3(-0.5f, 0);
        Engine.Step();
        _player.gameObject.SetActive(false);
        // Deactivating the player inside the trigger reports it as leaving and drops it from
        // NearbyObjects, leaving the AI actor.
        Engine.Step();

        Assert.Equal(new[] { "in 2", "near Actor", "out 2", "in 2", "out 2" }, _log);
        Assert.Single(_trigger.NearbyObjects);
    }

    [Fact]
    public void LaserStretchesToTheFirstHitboxAndACopHearsOfADetectable()
    {
        GameObject _beam = Prefab("Beam");
        _beam.AddComponent<SpriteRenderer>();
        var _laser = Make("Laser").AddComponent<RaycastDetector>();
        (_laser.laserMiddle, _laser.LaserColor) = (_beam, Color.green);
        // Only colliders on the "Hitbox" layer stop the beam: the shadow at x=4 sits on another
        // layer and is passed.
        int _hitbox = LayerMask.NameToLayer("Hitbox");
        Make("Wall", 10).AddComponent<Collider2D>().gameObject.layer = _hitbox;
        Make("Shadow", 4).AddComponent<Collider2D>();
        Engine.Step();
        Transform _middle = _laser.transform.GetChild(0);
        // The beam toward the wall at x=10 has length 9.5, and its middle piece sits at 4.75, half
        // that length, tinted with LaserColor.
        Assert.Equal(9.5f, _middle.localScale.x, 3);
        Assert.Equal(4.75f, _middle.localPosition.x, 3);
        Assert.Equal(Color.green, _middle.GetComponent<SpriteRenderer>().color);

        var _cop = Make("Cop", 20).AddComponent<CopAIBehavior>();
        // The cop gets a target spawner with one area at x=20.
        _cop.TargetSpawner = Spawner(Prefab("Target"), Areas(20));
        int _hunts = 0;
        _cop.OnHuntingStarted.AddListener(() => ++_hunts);
        GameObject _intruder = Make("Intruder", 6);
        _intruder.AddComponent<Collider2D>().gameObject.layer = _hitbox;
        _intruder.AddComponent<RaycastDetectable>().OnDetectedByDetector.AddListener(_cop.OnDetectedByDetector);
        Engine.Step();
        // The intruder at x=6 is on the Hitbox layer, so the beam shortens to 5.5. The middle
        // piece turns half-transparent dark red, and the cop starts hunting once.
        Assert.Equal(5.5f, _middle.localScale.x, 3);
        Assert.Equal(new Color(0.5f, 0, 0, 0.5f), _middle.GetComponent<SpriteRenderer>().color);
        Assert.Equal(1, _hunts);
    }
}
