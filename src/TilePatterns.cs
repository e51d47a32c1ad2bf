using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The endless sequence that lays out the tiles, read in pairs: an obstacle type (0 for none), then
/// its placement pattern (0 to 32, see Obstacle.SetPattern). One player gets a random sequence; with
/// loadFromFile both racers read the same sequence from Resources/TilePatterns.
/// </summary>
public class TilePatterns : MonoBehaviour {
    public bool loadFromFile;
    // The obstacle types that the pool holds.
    public int obstacleTypes = 6;

    List<int> patterns = new List<int> ();
    int next;
    bool startingSet;

    public void SetNewPattern (bool starting) {
        startingSet = starting;
        next = 0;
        patterns.Clear ();
        if (loadFromFile) {
            foreach (string value in Resources.Load<TextAsset> ("TilePatterns").text.Split ((char[])null, System.StringSplitOptions.RemoveEmptyEntries)) {
                patterns.Add (int.Parse (value));
            }
        }
    }

    public int GetNextTilePattern () {
        int index = next++;
        if (loadFromFile) {
            return patterns [index % patterns.Count];
        }
        if (index % 2 == 0) {
            return Random.Range (0, obstacleTypes + 1);
        }
        // The starting set only uses the fixed placements off the centre line (patterns 3 to 8), so
        // a runner who keeps to the middle gets through while the help is shown.
        return startingSet ? Random.Range (3, 9) : Random.Range (0, 33);
    }
}
