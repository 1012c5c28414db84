/*
 * Attribute holding a float lower bound, fixed when it is constructed.
 */
using UnityEngine;

namespace UnityEngine.PostProcessing
{
    public sealed class MinAttribute : PropertyAttribute
    {
        public readonly float min;

        public MinAttribute(float min)
        {
            this.min = min;
        }
    }
}
