using UnityEngine;

namespace UnityEngine.PostProcessing
{
    // This attribute goes in pair with TrackballAttribute, it's used to gather all trackball
    // properties under the same group in the UI rather than displaying them one by one
    public sealed class TrackballGroupAttribute : PropertyAttribute
    {}
}
