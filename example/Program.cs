using System;
using UnityEngine;

// The start: loads the game scene, or with a Testing* class name that script's scene, then plays
// the commands read from standard input. Saved progress lives in the working folder.
PlayerPrefs.Load("player.prefs");
ScenePlayer player = args.Length > 0 ? ScenePlayer.Testing(args[0]) : ScenePlayer.Game();
for (string line; (line = Console.ReadLine()) != null;) player.Run(line);
PlayerPrefs.Save();
