// Stand-in for iTween: PointOnPath gives the point at a fraction of the way along a path of points.
using UnityEngine;

public class iTween
{
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        float total = 0;
        for (int i = 1; i < path.Length; i++) total += (path[i] - path[i - 1]).magnitude;
        float left = Mathf.Clamp01(percent) * total;
        for (int i = 1; i < path.Length; i++)
        {
            float length = (path[i] - path[i - 1]).magnitude;
            if (left <= length && length > 0) return Vector3.Lerp(path[i - 1], path[i], left / length);
            left -= length;
        }
        return path[path.Length - 1];
    }
}
