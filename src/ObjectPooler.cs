using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of the obstacle, diamond and score point prefabs. A request takes a free copy,
/// and the pool grows by one when every copy is in use.
/// </summary>
public class ObjectPooler : MonoBehaviour {
    public List<GameObject> prefabs = new List<GameObject> ();
    public int amountToPool = 5;
    List<GameObject> pooledObjects = new List<GameObject> ();

    void Awake () {
        foreach (GameObject prefab in prefabs) {
            for (int i = 0; i < amountToPool; i++) {
                AddToPool (prefab);
            }
        }
    }

    GameObject AddToPool (GameObject prefab) {
        GameObject go = Instantiate (prefab);
        go.SetActive (false);
        go.transform.parent = transform;
        pooledObjects.Add (go);
        return go;
    }

    GameObject GetFree (System.Predicate<GameObject> fits) {
        GameObject go = pooledObjects.Find (pooled => !pooled.activeSelf && fits (pooled));
        if (go == null) {
            GameObject prefab = prefabs.Find (fits);
            if (prefab != null) {
                go = AddToPool (prefab);
            }
        }
        return go;
    }

    public GameObject GetPooledObject (string tag) {
        return GetFree (go => go.tag == tag);
    }

    /// <summary>
    /// A free obstacle of the given Obstacle.Type; type 0 stands for no obstacle and gives null.
    /// </summary>
    public Obstacle GetObstacle (int type) {
        if (type == 0) {
            return null;
        }
        GameObject go = GetFree (pooled => pooled.GetComponent<Obstacle> () != null && (int)pooled.GetComponent<Obstacle> ().type == type);
        return go == null ? null : go.GetComponent<Obstacle> ();
    }
}
