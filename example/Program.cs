// The start: builds the GamePlay scene and plays it, reading the player's input from standard input.
// The first argument is the data folder (PlayerPrefs, cached promotion images, remote-config.txt).
using System;
using System.IO;
using UnityEngine;

string folder = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "..", "runner-data");
Commands.Start(Path.GetFullPath(folder));
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim().Length > 0) Commands.Run(line);
}
// Unity writes PlayerPrefs when the app quits.
PlayerPrefs.Save();
