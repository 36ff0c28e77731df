// Starts the game as the engine's player would: registers the scene, loads it, runs its first frame,
// then reads host commands from standard input until it ends.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

Scene.Register();
SceneManager.LoadScene("game");
Host.Frame();
for (string line; (line = Console.ReadLine()) != null;) Shell.Run(line);
