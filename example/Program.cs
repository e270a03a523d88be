// The host: boots the game, then turns each input line into a tap or a key and runs the frames
// that follow, until the input ends or the game quits.
using System;
using UnityEngine;

Scene.Boot();
Scene.Settle();
string line;
while (!Runtime.quit && (line = Console.ReadLine()) != null)
{
    if (line.Trim().Length == 0) continue;
    Console.WriteLine("> " + line);
    Scene.Input(line);
    Scene.Settle();
}
// The player writes PlayerPrefs when the app quits.
PlayerPrefs.Save();
