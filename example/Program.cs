// Starts the game: scene 0, then one typed command a line (tap NAME, frames N, hit, show).
using UnityEngine;

var scene = new Scene();
string line;
while (!scene.Ended && (line = System.Console.ReadLine()) != null)
    scene.Command(line);
PlayerPrefs.Save();
