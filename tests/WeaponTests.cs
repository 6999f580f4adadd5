/*
 * Tests for weapon behaviour: magazine triggers, projectile spawners, hits, area damage, explosion
 * push, and damage over time. Helper methods build targets, triggers, bullets, poison definitions
 * and victims. Each test wires components together through event listeners, advances time with
 * Engine.Run or Engine.Step, and then checks a log or the scene. Log is an instance field that
 * every target built by Target writes to.
 */
using System.Collections.Generic;
using RoboRyanTron.Unite2017.Variables;
using UnityEngine;
using Xunit;

/// <summary>
/// Shooting, damage and damage over time.
/// </summary>
public class WeaponTests : EngineTest
{
    /// <summary>
    /// Holds one entry per damage event from a Target-built object, as (name, amount, player id),
    /// in arrival order; tests compare the whole sequence.
    /// </summary>
    readonly List<(string, float, int)> Log = new List<(string, float, int)>();

    /// <summary>
    /// The DamageReceiver listener tags each hit with the target's name, so assertions show which
    /// object was hit and by which player.
    /// </summary>
    GameObject Target(string _name, float _x)
    {
        GameObject _target = Make(_name, _x);
        _target.AddComponent<Collider2D>();
        _target.AddComponent<Rigidbody2D>();
        _target.AddComponent<DamageReciever>().OnDamageRecieved.AddListener((_damage, _playerId) => Log.Add((_name, _damage, _playerId)));
        return _target;
    }

    /// <summary>
    /// The fields are set before the owner is activated. The magazine test expects a starting size
    /// of 8 against a max of 6 to read back as 6.
    /// </summary>
    static TriggerWithMagazineAndReloadTime Trigger(GameObject _owner, int _starting, int _max)
    {
        var _trigger = _owner.AddComponent<TriggerWithMagazineAndReloadTime>();
        (_trigger.MagazineSize_Starting, _trigger.MagazineSize_Max, _trigger.ReloadTime) = (new IntReference(_starting), new IntReference(_max), Constant(1));
        _owner.SetActive(true);
        return _trigger;
    }

    /// <summary>
    /// Builds a bullet whose OnObjectHit goes straight to a 10-point DamageDealer, with a Spark
    /// prefab for impacts and a 0.1 collider radius.
    /// </summary>
    static Projectile Bullet(PrefabFactory _factory)
    {
        GameObject _bullet = Prefab("Bullet");
        var _projectile = _bullet.AddComponent<Projectile>();
        (_projectile.RigidBody, _projectile.Model, _projectile.Factory) = (_bullet.AddComponent<Rigidbody2D>(), _bullet.AddComponent<SpriteRenderer>(), _factory);
        _projectile.ParticleUponImpact = Prefab("Spark");
        _bullet.GetComponent<Collider2D>().radius = 0.1f;
        var _damage = _bullet.AddComponent<DamageDealer>();
        _damage.DamageAmount = Constant(10);
        _projectile.OnObjectHit.AddListener(_damage.DealDamage);
        return _projectile;
    }

    /// <summary>
    /// Only the shooter's own collider is ignored. The spawner's second argument, 3, is expected as
    /// the player id in the hit log. After one second, only the Wall at x=3 is damaged, not the
    /// Door behind it at 5.
    /// </summary>
    [Fact]
    public void TriggeredShotFliesPastItsOwnerAndDamagesOnlyWhatItHitsFirst()
    {
        var _factory = Asset<PrefabFactory>();
        GameObject _shooter = Make("Shooter", _active: false);
        var _weapon = _shooter.AddComponent<Weapon>();
        _weapon.IgnoredCollider = _shooter.AddComponent<Collider2D>();
        var _spawner = _shooter.AddComponent<OneDirectionProjectileSpawner>();
        (_spawner.Factory, _spawner.Weapon, _spawner.Projectile, _spawner.MuzlleForce) = (_factory, _weapon, Bullet(_factory), Constant(10));
        TriggerWithMagazineAndReloadTime _trigger = Trigger(_shooter, 1, 1);
        _trigger.OnTriggerSuccess.AddListener(_direction => _spawner.Spawn(_direction, 3));
        Target("Wall", 3);
        Target("Door", 5);
        _trigger.Trigger(new Vector2(1, 0));
        Engine.Run(1);

        Assert.Equal(new[] { ("Wall", 10f, 3) }, Log);
        GameObject _spent = Find("Bullet(Clone)");
        // A spent bullet is expected to move to layer 13 and the Debris sorting layer, and a spark
        // is expected to spawn.
        Assert.Equal(13, _spent.layer);
        Assert.Equal("Debris", _spent.GetComponent<SpriteRenderer>().sortingLayerName);
        Assert.NotNull(Find("Spark(Clone)"));
    }

    /// <summary>
    /// With a reload time of 1, the second immediate trigger fails. After 1.05 s a shot succeeds
    /// again, leaving 6 − 2 = 4. AddAmmo(5) would give 9, but the magazine is capped back to 6.
    /// </summary>
    [Fact]
    public void MagazineEmptiesAndEachShotWaitsForTheReload()
    {
        TriggerWithMagazineAndReloadTime _trigger = Trigger(Make("Gun", _active: false), 8, 6);
        var _log = new List<string>();
        _trigger.OnTriggerSuccess.AddListener(_direction => _log.Add("Shot"));
        _trigger.OnTriggerFailed.AddListener(() => _log.Add("Failed"));
        Assert.Equal(6, _trigger.MagazineSize);
        _trigger.Trigger(Vector2.zero);
        _trigger.Trigger(Vector2.zero);
        Engine.Run(1.05f);
        _trigger.Trigger(Vector2.zero);
        Assert.Equal(4, _trigger.MagazineSize);
        _trigger.AddAmmo(5);
        Assert.Equal(6, _trigger.MagazineSize);

        // With the magazine forced to 0, a trigger after the reload time still fails, so a failure
        // here comes from the empty magazine, not from the wait.
        _trigger.MagazineSize = 0;
        Engine.Run(1.05f);
        _trigger.Trigger(Vector2.zero);
        Assert.Equal(new[] { "Shot", "Failed", "Shot", "Failed" }, _log);
    }

    /// <summary>
    /// The Shooter itself only calls its OnTriggerShooter delegate. Here that delegate spawns with
    /// player id 1 at the spawner's position (2,2), and the muzzle flash is expected as the
    /// shooter's first child.
    /// </summary>
    [Fact]
    public void TriggeredShooterDropsAProjectileWhereThePointSpawnerStands()
    {
        var _shooter = Make("Mine", 2, 2).AddComponent<Shooter>();
        var _spawner = _shooter.gameObject.AddComponent<PointProjectileSpawner>();
        (_spawner.Factory, _spawner.MuzzleEffect) = (Asset<PrefabFactory>(), Prefab("Flash"));
        _spawner.Projectile = Bullet(_spawner.Factory);
        _shooter.OnTriggerShooter = _ => _spawner.Spawn(1);
        _shooter.TriggerShooter();

        Projectile _projectile = Find("Bullet(Clone)").GetComponent<Projectile>();
        Assert.Equal(1, _projectile.ShooterPlayerId);
        Assert.Equal(new Vector3(2, 2), _projectile.transform.position);
        Assert.Equal("Flash(Clone)", _shooter.transform.GetChild(0).name);
    }

    /// <summary>
    /// Area damage with radius 2 reaches Near at x=1 but not Far at x=5. The blast, with radius 3
    /// and force 10, pushes Near toward +x and leaves Far still. A single Engine.Step after
    /// activation is enough.
    /// </summary>
    [Fact]
    public void AreaDamageReachesEveryColliderInItsRadiusAndTheBlastPushesBodiesAway()
    {
        GameObject _near = Target("Near", 1);
        GameObject _far = Target("Far", 5);
        GameObject _bomb = Make("Bomb", _active: false);
        var _area = _bomb.AddComponent<DealDamageInArea>();
        var _damage = _bomb.AddComponent<DamageDealer>();
        var _blast = _bomb.AddComponent<ExplosionForce>();
        (_area.Radius, _area.DamageDealerPlayerId, _damage.DamageAmount) = (2, 4, Constant(10));
        (_blast.Force, _blast.Radius) = (10, 3);
        _area.OnObjectHit.AddListener(_damage.DealDamage);
        _bomb.SetActive(true);
        Engine.Step();

        Assert.Equal(new[] { ("Near", 10f, 4) }, Log);
        Assert.True(_near.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.Equal(Vector2.zero, _far.GetComponent<Rigidbody2D>().velocity);
    }

    /// <summary>
    /// One-second ticks of 2 damage, 3 times, plus a 30% speed penalty. The injury prefab's
    /// particle object sits two levels down, under Effects.
    /// </summary>
    static DOTDefinition Poison()
    {
        var _dot = Asset<DOTDefinition>();
        (_dot.DOTTickDuration, _dot.DOTDamagePerTick, _dot.DOTTicksCount, _dot.MoveSpeedPenaltyPercentage) = (1, 2, 3, 30);
        _dot.DOTPrefab = Prefab("Poisoned");
        _dot.DOTPrefab.AddComponent<DOTInjury>().DOTParticle = Make("Bubbles", _parent: Make("Effects", _parent: _dot.DOTPrefab));
        return _dot;
    }

    static DOTReciever Victim(List<string> _log)
    {
        GameObject _victim = Make("Victim");
        _victim.AddComponent<Collider2D>();
        var _reciever = _victim.AddComponent<DOTReciever>();
        _reciever.Factory = Asset<PrefabFactory>();
        // Damage entries are logged as "amount by playerId" and penalties as "speed N", so the
        // order of events can be asserted as strings.
        _reciever.OnDOTDamageSuffered.AddListener((_damage, _playerId) => _log.Add(_damage + " by " + _playerId));
        _reciever.OnDOTMoveSpeedPenatlySufferedPercentage.AddListener(_penalty => _log.Add("speed " + _penalty));
        return _reciever;
    }

    [Fact]
    public void DamageOverTimeTicksForTheAttackerThenTakesItsPenaltyBack()
    {
        var _log = new List<string>();
        DOTReciever _victim = Victim(_log);
        // The spit starts at x=−2, moving at 10 units per second, and reaches the victim well
        // within the 4 seconds run.
        GameObject _spit = Make("Spit", -2);
        _spit.AddComponent<Rigidbody2D>().velocity = new Vector2(10, 0);
        var _projectile = _spit.AddComponent<Projectile>();
        var _dealer = _spit.AddComponent<DOTDealer>();
        (_projectile.ShooterPlayerId, _dealer.DOT) = (5, Poison());
        _projectile.OnObjectHit.AddListener(_dealer.DealDOT);
        Engine.Run(4);

        // The penalty is applied, then three ticks of 2 from player 5, then the penalty is
        // reversed with −30. The injury object must be gone, and the search includes inactive
        // children.
        Assert.Equal(new[] { "speed 30", "2 by 5", "2 by 5", "2 by 5", "speed -30" }, _log);
        Assert.True(_victim.GetComponentInChildren<DOTInjury>(true) == null);
    }

    /// <summary>
    /// Two DOTs, from players 1 and 2, each add a penalty. RemoveAllDOTs after one step reverses
    /// both, and no damage tick is logged during the following 2 seconds.
    /// </summary>
    [Fact]
    public void RemovingAllDOTsEndsThemAtOnce()
    {
        var _log = new List<string>();
        DOTReciever _victim = Victim(_log);
        DOTDefinition _poison = Poison();
        _victim.RecieveDOT(_poison, 1);
        _victim.RecieveDOT(_poison, 2);
        Engine.Step();
        _victim.RemoveAllDOTs();
        Engine.Run(2);

        Assert.Equal(new[] { "speed 30", "speed 30", "speed -30", "speed -30" }, _log);
    }
}
