using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One 32-unit piece of track of a theme, with the pooled obstacles, diamonds and score points placed
/// on it while it is active.
/// </summary>
public class WorldTile : MonoBehaviour {
    public enum Type {
        type1 = 1,
        type2,
        type3,
        type4,
        type5,
        typeWater
    }

    public Type type = Type.type1;
    public List<Obstacle> obstacles = new List<Obstacle> ();
    public List<GameObject> modaks = new List<GameObject> ();
    public List<GameObject> scorePoints = new List<GameObject> ();
}
