// The start: it does the engine host's part and no more. It builds the three scenes in code, loads
// "splash" and runs the typed commands from standard input until the input ends or the game quits.
using System;
using System.Globalization;
using UnityEngine;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
PlayerPrefs.Open(Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt");
Scenes.Register();
Application.LoadLevel("splash");
Engine.Frame();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
    Commands.Run(line);
