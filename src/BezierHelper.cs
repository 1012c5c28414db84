using UnityEngine;

/// <summary>
/// Marks a tangent handle object with the ID of its <see cref="PlatformPoint.BezierHandle"/>.
/// </summary>
public class BezierHelper : MonoBehaviour
{
    public int ID;
}
