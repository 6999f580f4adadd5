// The start: the host's part, which Unity does in the game. It starts a game mode the way the game
// does, with a SceneLoader; when the mode's scene is loaded PrisonScene fills it, then the frame loop
// runs for a few seconds of game time and each character is printed with its player and gang.
//   dotnet run --project example -- <Escape|GangWars|Hunt|Skirmish|Terminal>
using RoboRyanTron.Unite2017.Events;
using UnityEngine;
using UnityEngine.SceneManagement;

string[] _modes = { "Escape", "GangWars", "Hunt", "Skirmish", "Terminal" };
if (args.Length != 1 || System.Array.IndexOf(_modes, args[0]) < 0)
{
    System.Console.WriteLine("usage: dotnet run --project example -- <" + string.Join("|", _modes) + ">");
    return 1;
}

Engine.Reset();
Random.InitState(1);
GameMode _gameMode = PrisonScene.CreateGameMode(args[0]);
_gameMode.UnloadPreviousSceneAfterLoad = true;
_gameMode.OnGameModeSceneLoadedEventToFire = ScriptableObject.CreateInstance<GameEvent>();
_gameMode.OnGameModeSceneLoadedEventToFire.RegisterListener(() => PrisonScene.Build(_gameMode));

var _loader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
_loader.SetGameMode(_gameMode);
_loader.LoadScene();
Engine.Run(5);

foreach (GameObject _root in SceneManager.GetActiveScene().GetRootGameObjects())
{
    foreach (Actor _actor in _root.GetComponentsInChildren<Actor>())
    {
        System.Console.WriteLine($"{_actor.name}: PlayerId {_actor.PlayerId}, GangId {_actor.GangId}");
    }
}
return 0;
