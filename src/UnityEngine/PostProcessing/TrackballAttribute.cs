/*
 * Attribute holding a method name string, read-only after construction, for a property drawer.
 */
using UnityEngine;

namespace UnityEngine.PostProcessing
{
    public sealed class TrackballAttribute : PropertyAttribute
    {
        public readonly string method;

        public TrackballAttribute(string method)
        {
            this.method = method;
        }
    }
}
