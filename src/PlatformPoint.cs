using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes node of the platform trail. Also defines the bezier points between other nodes. 
/// </summary>
[System.Serializable]
public class PlatformPoint : MonoBehaviour
{
    [HideInInspector]
    [SerializeField]
    public int pointID;
    [HideInInspector]
    [SerializeField]
    public bool IsBezier;
    [HideInInspector]
    [SerializeField]
    public BezierHandle Handle;
    [HideInInspector]
    [SerializeField]
    public bool IsLast;
    [HideInInspector]
    [SerializeField]
    public bool IsFirst;

    [System.Serializable]
    public class BezierHandle
    {
        [SerializeField]
        public int ID;
        [SerializeField]
        public Transform startTangent;
        [SerializeField]
        public Transform endTangent;
        [SerializeField]
        public Vector3 start;
        [SerializeField]
        public Vector3 end;
        [SerializeField]
        public int Smoothness;

        void OnDrawGizmos()
        {
            if (startTangent != null)
            {
                Gizmos.DrawIcon(startTangent.position, "StartHandle_" + ID);
                start = startTangent.localPosition;
            }

            if (endTangent != null)
            {
                Gizmos.DrawIcon(endTangent.position, "EndHandle_" + ID);
                end = endTangent.localPosition;
            }
        }
    }

    /// <summary>
    /// Runs on every editor repaint, copying the dragged tangents' local positions into start/end.
    /// LoadHandles can then rebuild handles at the same spot.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawIcon(this.transform.position, this.transform.name, true);
		
        var handle = GetHandle();

        if (handle.startTangent != null)
            handle.start = handle.startTangent.localPosition;

        if (handle.endTangent != null)
            handle.end = handle.endTangent.localPosition;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.DrawIcon(this.transform.position, this.transform.name, true);
    }

    /// <summary>
    /// Creates new game object
    /// </summary>
    /// <param name="pointID">ID of newly created object</param>
    /// <param name="parent">Parent of newly created object</param>
    /// <returns></returns>
    public static GameObject CreatePoint(int pointID, Transform parent)
    {
        var currPoint = new GameObject();

        var platformPoint = currPoint.AddComponent<PlatformPoint>();
        platformPoint.pointID = pointID;

        currPoint.transform.parent = parent;

        return currPoint;
    }

    /// <summary>
    /// Get corresponding handle of a point
    /// </summary>
    /// <returns>Returns the handle</returns>
    public BezierHandle GetHandle()
    {
        // Created on first use. Smoothness 20 means GetBezierPoints samples 20 points per curve.
        // ID is copied from pointID only here, so later pointID changes don't reach the handle.
        if (Handle == null)
        {
            Handle = new BezierHandle();
            Handle.ID = pointID;
            Handle.Smoothness = 20;
        }

        return Handle;
    }

    /// <summary>
    /// Loads handle information. Start tangent for  current point and end tanget for the next point
    /// </summary>
    /// <param name="isNextPoint">Whether previous object was a <see cref="PlatformPoint"/> or <see cref="PlatformBezier"/></param>
    public void LoadHandles(bool isNextPoint)
    {
        var handle = GetHandle();

        // Bezier points get a start tangent. Plain points get only an end tangent, and only when
        // they follow another point.
        if (IsBezier)
        {
            AddStartHandle(handle.start);
        }
        else if (isNextPoint)
        {
            AddEndHandle(handle.end);
        }
    }

    /// <summary>
    /// Loads handle infrmation for given tangents
    /// </summary>
    public void LoadStartHandle()
    {
        var handle = GetHandle();
        AddStartHandle(handle.start);
    }

    /// <summary>
    /// Loads handle infrmation for given tangents
    /// </summary>
    public void LoadEndHandle()
    {
        var handle = GetHandle();
        AddEndHandle(handle.end);
    }

    /// <summary>
    /// Draws a gizmo object for a start tangent
    /// </summary>
    /// <param name="pos">position of the start tanget</param>
    public void AddStartHandle(Vector3 pos)
    {
        var handle = GetHandle();

        if (handle.startTangent == null)
        {
            // The last point never gets a start tangent, since no curve leaves it.
            if (!IsLast)
            {
                var currPoint = new GameObject("StartHandle_" + this.name);
                currPoint.transform.parent = this.transform;

                var helper = currPoint.AddComponent<BezierHelper>();
                helper.ID = handle.ID;

                handle.startTangent = currPoint.transform;

                // A zero position means nothing is stored, so the default offset (1, 5, 0) is
                // used. A tangent saved exactly at the node origin is therefore also moved.
                if (pos == Vector3.zero)
                {
                    handle.startTangent.localPosition = Vector3.up * 5 + Vector3.right * 1;
                }
                else
                {
                    handle.startTangent.localPosition = pos;
                }

                handle.start = handle.startTangent.localPosition;
            }
        }
    }

    /// <summary>
    /// Draws a gizmo object for an end tangent
    /// </summary>
    /// <param name="pos">position of the end tanget</param>
    public void AddEndHandle(Vector3 pos)
    {
        var handle = GetHandle();
        if (handle.endTangent == null)
        {
            // The first point never gets an end tangent, since no curve arrives at it.
            if (!IsFirst)
            {
                var currPoint = new GameObject("EndHandle_" + this.name);
                currPoint.transform.parent = this.transform;

                var helper = currPoint.AddComponent<BezierHelper>();
                helper.ID = handle.ID;

                handle.endTangent = currPoint.transform;

                if (pos == Vector3.zero)
                {
                    // Default mirrors the start handle: (-1, 5, 0).
                    handle.endTangent.localPosition = Vector3.up * 5 - Vector3.right * 1;
                }
                else
                {
                    handle.endTangent.localPosition = pos;
                }

                handle.end = handle.endTangent.localPosition;
            }
        }
    }

    /// <summary>
    /// Removes start tangent of the bezier
    /// </summary>
    public void RemoveStartHandle()
    {
        var handle = GetHandle();
        if (handle.startTangent)
        {
            // DestroyImmediate works in edit mode. The field then compares equal to null, so
            // AddStartHandle can recreate it, and start keeps the last position.
            DestroyImmediate(handle.startTangent.gameObject);
        }
    }

    /// <summary>
    /// Removes end tangent of the bezier
    /// </summary>
    public void RemoveEndHandle()
    {
        var handle = GetHandle();
        if (handle.endTangent)
        {
            DestroyImmediate(handle.endTangent.gameObject);
        }
    }

    /// <summary>
    /// Calculates bezier curve points using <see cref="https://en.wikipedia.org/wiki/B%C3%A9zier_curve"/>
    /// </summary>
    /// <param name="endPoint">End point of the curve</param>
    /// <param name="endHandle">End tangent of the curve</param>
    /// <returns>Returns bezier curve points </returns>
    public Vector3[] GetBezierPoints(Vector3 endPoint, Vector3 endHandle)
    {
        var handle = GetHandle();

        // With Smoothness 0 or below the loop never runs and an empty array is returned.
        var smothFactor = 1f / handle.Smoothness;

        // Sampling starts at t = 1/Smoothness, not 0, so the node itself is not included. With 20:
        // t = 0.05, 0.10, … 1.0, giving 20 points ending at endPoint.
        var t = smothFactor;

        Vector3 currentPoint;
        List<Vector3> bezierPoints = new List<Vector3>();

        for (int i = handle.Smoothness; i > 0; i--)
        {
            // Cubic Bezier: P0 this node, P1 start tangent in world space, P2 endHandle, P3
            // endPoint. startTangent must exist here.
            currentPoint = Pow((1 - t), 3) * this.transform.position +
                        3 * Pow((1 - t), 2) * t * handle.startTangent.position +
                        3 * (1 - t) * Pow(t, 2) * endHandle +
                        Pow(t, 3) * endPoint;

            bezierPoints.Add(currentPoint);

            t += smothFactor;
        }

        return bezierPoints.ToArray();
    }

    /// <summary>
    /// Draw the bezier curve
    /// </summary>
    /// <param name="bezierPoints">Array of bezier curve</param>
    public static void DrawBezier(Vector3[] bezierPoints)
    {
        if (bezierPoints != null)
        {
            for (int j = 0; j < bezierPoints.Length; j++)
            {
                // n points give n-1 segments; the last point has no successor.
                if (j != bezierPoints.Length - 1)
                {
                    Gizmos.color = Color.red;
                    Gizmos.DrawLine(bezierPoints[j], bezierPoints[j + 1]);
                }
            }
        }
    }

    /// <summary>
    /// Checks for first or last block from the trail
    /// </summary>
    public void CheckForFirstOrLast()
    {
        // Both checks need a PlatformBuilder on the transform GetRootTransform returns.
        IsFirstPoint();
        IsLastPoint();
    }

    /// <summary>
    /// Exponential method
    /// </summary>
    /// <param name="a">value</param>
    /// <param name="b">exponent</param>
    /// <returns></returns>
    private float Pow(float a, float b)
    {
        // Handles whole exponents of 1 or more only. Pow(0.5, 3) = 0.125, while any b ≤ 1 returns
        // a unchanged.
        var returnValue = a;
        for (int i = 1; i < b; i++)
        {
            returnValue *= a;
        }

        return returnValue;
    }

    /// <summary>
    /// Checks if current point is the last point in the trail
    /// </summary>
    private void IsLastPoint()
    {
        var builder = GetRootTransform().GetComponent<PlatformBuilder>();
        
		var points = builder.GetIndividualPoints();

        // Returns -1 if this point is not in the builder's list, and the indexing below then
        // throws.
        var thisIndex = points.IndexOf(this.gameObject);

        IsLast = points[thisIndex] == points[points.Count - 1];
    }

    /// <summary>
    /// Checks if current point is the first point in the trail
    /// </summary>
    private void IsFirstPoint()
    {
        var builder = GetRootTransform().GetComponent<PlatformBuilder>();  
		var points = builder.GetIndividualPoints();

        var thisIndex = points.IndexOf(this.gameObject);

        IsFirst = thisIndex == 0;
    }

    /// <summary>
    /// Gets the root component of the current component
    /// </summary>
    /// <returns></returns>
    public Transform GetRootTransform()
    {
        // Starts at the parent, so a point with no parent fails here. Stops at the first ancestor
        // holding a PlatformBuilder, else returns the scene root.
        var t = this.transform.parent;

        while (t != this.transform.root)
        {
            if (t.GetComponent<PlatformBuilder>() != null) break;
            t = t.parent;
        }

        return t;
    }
}
