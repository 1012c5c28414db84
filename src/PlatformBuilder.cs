using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of a platform trail. Its points may stand below it at any depth.
/// </summary>
public class PlatformBuilder : MonoBehaviour
{
    /// <summary>
    /// Gets the points of the trail
    /// </summary>
    /// <returns>Game objects of the points, in hierarchy order</returns>
    public List<GameObject> GetIndividualPoints()
    {
        var points = new List<GameObject>();
        foreach (var point in GetComponentsInChildren<PlatformPoint>())
        {
            points.Add(point.gameObject);
        }

        return points;
    }
}
