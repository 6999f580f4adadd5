/*
 * Tests the area spawners, the single-object spawner, the progress bar, small visual helpers and
 * cut outlines. Areas and Spawner build spawn areas and spawners, and Bar gives the progress bar a
 * full fill width of 2. Outline prints cut points as "x,y" with at most two decimals, so results
 * compare as text.
 */
using System.Collections.Generic;
using RoboRyanTron.Unite2017.Variables;
using UnityEngine;
using Xunit;

/// <summary>
/// Spawning, the progress bar, visual helpers and cut outlines.
/// </summary>
public class SpawnAndVisualTests : EngineTest
{
    [Fact]
    public void SpawnerFillsEachAreaOnceWithItsFlipAndRotation()
    {
        SpawnAreasSet _areas = Areas(0, 10);
        (_areas.Items[0].FlipXSpawnedObjects, _areas.Items[1].RotateAmoutSpawnedObject) = (true, 90);
        ObjectInAreaSpawner _spawner = Spawner(Prefab("Crate"), _areas);
        (_spawner.MaxObjectsSpawned, _spawner.EachAreaCanBeUsedOnlyOnce, _spawner.SpawnAllUponStartup) = (new IntReference(3), true, true);
        Engine.Step();

        // The cap is 3, but only two objects appear: each area is used once and then removed from
        // the set.
        Assert.Equal(2, _spawner.ObjectsList.Count);
        Assert.Empty(_areas.Items);
        foreach (GameObject _crate in _spawner.ObjectsList)
        {
            // Objects land within 0.5 of their area's x. The first is flipped to scale -1.
            // transform.right.y is 0 unrotated and 1 at 90 degrees, so times 90 it gives the
            // angle.
            bool _first = _crate.transform.position.x < 5;
            Assert.InRange(_crate.transform.position.x, _first ? -0.5f : 9.5f, _first ? 0.5f : 10.5f);
            Assert.Equal(_first ? -1 : 1, _crate.transform.localScale.x);
            Assert.Equal(_first ? 0 : 90, _crate.transform.right.y * 90, 3);
        }
    }

    [Fact]
    public void SpawnerStopsAtItsLimitUntilASpawnedObjectIsDestroyed()
    {
        ObjectInAreaSpawner _spawner = Spawner(Prefab("Guard"), Areas(0));
        _spawner.MaxObjectsSpawned = new IntReference(2);
        _spawner.Spawn();
        GameObject _second = _spawner.Spawn();
        // With a cap of 2, a third Spawn returns null.
        Assert.Null(_spawner.Spawn());

        Object.Destroy(_second);
        Engine.Step();
        // Destroying one object frees one slot after a step, so one more spawn succeeds before the
        // cap is hit again.
        Assert.NotNull(_spawner.Spawn());
        Assert.Null(_spawner.Spawn());
        // The overload called with null still returns an object while the spawner is at its cap.
        Assert.NotNull(_spawner.Spawn(null));
    }

    [Fact]
    public void SingleAreaSpawnerMakesABatchAndSpawnObjectCopiesWhereItStands()
    {
        var _single = Make("Spawner", _active: false).AddComponent<ObjectInSingleAreaSpawner>();
        (_single.Factory, _single.ObjectToSpawn, _single.SpawnArea) = (Asset<PrefabFactory>(), Prefab("Rat"), Areas(4).Items[0]);
        (_single.ObjectsCount_Min, _single.ObjectsCount_Max, _single.SpawnAllUponStartup) = (new IntReference(2), new IntReference(3), true);
        int _batches = 0;
        _single.OnAllObjectSpawned.AddListener(() => ++_batches);
        var _spawn = Make("Corpse", 7, 1, _active: false).AddComponent<SpawnObject>();
        (_spawn.Factory, _spawn.ObjectToSpawn, _spawn.SpawnOnStart) = (_single.Factory, Prefab("Blood"), true);
        _single.gameObject.SetActive(true);
        _spawn.gameObject.SetActive(true);
        Engine.Step();
        _spawn.SpawnAndParent();

        // The single-area spawner makes between 2 and 3 objects at startup and reports the batch
        // once.
        Assert.InRange(_single.ObjectsList.Count, 2, 3);
        Assert.Equal(1, _batches);
        Assert.Equal(new Vector3(7, 1), Find("Blood(Clone)").transform.position);
        // On start, the blood copy appears at the spawner's position (7, 1), and SpawnAndParent
        // adds a child at the same spot.
        Assert.Equal(new Vector3(7, 1), _spawn.transform.GetChild(0).position);
    }

    /// <summary>
    /// The fill's starting localScale.x of 2 is the full width, matching MaxValue 4. One step runs
    /// before the bar is returned.
    /// </summary>
    static MyProgressBar Bar(bool _tweenToZero)
    {
        var _bar = Make("Bar").AddComponent<MyProgressBar>();
        _bar.ModelGO = Make("Model", _parent: _bar.gameObject);
        _bar.Progress_Sprite = Make("Fill", _parent: _bar.ModelGO).AddComponent<SpriteRenderer>();
        _bar.Progress_Sprite.transform.localScale = new Vector3(2, 1, 1);
        (_bar.MaxValue, _bar.TweenToZero) = (4, _tweenToZero);
        Engine.Step();
        return _bar;
    }

    [Fact]
    public void ProgressBarShowsTheValueAndDrainsOverTimeUntilHidden()
    {
        MyProgressBar _bar = Bar(true);
        _bar.CurrentValue = 1;
        // A value of 1 out of 4 gives 2 × 1/4 = 0.5 width, and a partly filled bar is shown.
        Assert.Equal(0.5f, _bar.Progress_Sprite.transform.localScale.x, 3);
        Assert.True(_bar.ModelGO.activeSelf);
        _bar.CurrentValue = 4;
        // A full value hides the bar.
        Assert.False(_bar.ModelGO.activeSelf);

        _bar.Tween(1);
        Engine.Run(0.5f);
        // The bar drains from 4 toward 0 over 1 s. At 0.5 s the value is about 2, which is width
        // 1.
        Assert.Equal(1f, _bar.Progress_Sprite.transform.localScale.x, 1);
        Assert.True(_bar.ModelGO.activeSelf);
        Engine.Run(0.6f);
        Assert.Equal(0, _bar.CurrentValue);
        // Once empty, the value is 0 and the bar is hidden again.
        Assert.False(_bar.ModelGO.activeSelf);
    }

    [Fact]
    public void FillingBarGrowsToItsFullWidthNotToItsMaxValue()
    {
        MyProgressBar _bar = Bar(false);
        _bar.Tween(1);
        Engine.Run(0.5f);
        Assert.Equal(1f, _bar.Progress_Sprite.transform.localScale.x, 1);
        Engine.Run(0.6f);
        // Without TweenToZero the bar fills to width 2, its full width, then hides.
        Assert.Equal(2f, _bar.Progress_Sprite.transform.localScale.x, 3);
        Assert.False(_bar.ModelGO.activeSelf);
    }

    [Fact]
    public void VisualHelpersPickSpritesTintPlayersHideAndClear()
    {
        GameObject _convict = Make("Convict", _active: false);
        var _random = _convict.AddComponent<RandomSprite>();
        _random.Image = _convict.AddComponent<SpriteRenderer>();
        _random.Sprites.AddRange(new[] { new Sprite(), new Sprite() });
        var _tint = _convict.AddComponent<TintByPlayerId>();
        (_tint.PlayerColors, _tint.PlayerId) = (new List<Color> { Color.red, Color.blue }, 1);
        _tint.ImagesToColorize.Add(_random.Image);
        _convict.AddComponent<DeactivateSelfAfterTime>().Delay = 1;
        // Enabling picks one of the two sprites and tints it with player 1's colour, blue. Player
        // id -1 resets the tint to white.
        _convict.SetActive(true);
        Assert.Contains(_random.Image.sprite, _random.Sprites);
        Assert.Equal(Color.blue, _random.Image.color);
        _tint.SetPlayerId(-1);
        Assert.Equal(Color.white, _random.Image.color);
        Engine.Run(1.05f);
        Assert.False(_convict.activeSelf);

        var _cell = Make("Cell").AddComponent<DestroyChildren>();
        Make("Bunk", _parent: _cell.gameObject);
        Make("Toilet", _parent: _cell.gameObject);
        // The emptied child count is checked after a step.
        _cell.DestroyEmAll();
        Engine.Step();
        Assert.Equal(0, _cell.transform.childCount);
    }

    /// <summary>
    /// Formats each point with at most two decimals; "0.##" drops trailing zeros, so 3.50 prints as
    /// "3.5".
    /// </summary>
    static string Outline(List<Vector2D> _points)
    {
        return string.Join(" ", _points.ConvertAll(_point => $"{_point.x:0.##},{_point.y:0.##}"));
    }

    [Fact]
    public void CutsOutlineAStraightAndAFreehandLine()
    {
        var _straight = LinearCut.Create(new Pair2D(new Vector2D(0, 0), new Vector2D(10, 0)), 1);
        // A cut of size 1 along (0,0)–(10,0) becomes four corners, each 0.71 out from an end on
        // both axes.
        Assert.Equal("-0.71,-0.71 -0.71,0.71 10.71,0.71 10.71,-0.71", Outline(_straight.GetPointsList()));

        var _path = new List<Vector2D> { new Vector2D(0, 0), new Vector2D(3, 0), new Vector2D(3, 2), new Vector2D(6, 2), new Vector2D(6, 4) };
        // The freehand outline goes out along one side of the path and back along the other,
        // giving ten points for five path points.
        Assert.Equal("3.5,-0.5 3.5,1.5 6.5,1.5 6.5,4.87 5.5,4.87 5.5,2.5 2.5,2.5 2.5,0.5 -0.87,0.5 -0.87,-0.5", Outline(ComplexCut.Create(_path, 0.5f).GetPointsList()));
        Assert.Equal(4, ComplexCut.Create(_path.GetRange(0, 2), 1).GetPointsList().Count);
        // Two path points give a four-point outline, and a single point gives none.
        Assert.Empty(ComplexCut.Create(_path.GetRange(0, 1), 1).GetPointsList());
    }
}
