// Stand-in for the Standard Assets camera script (UnityStandardAssets.Utility.SmoothFollow): only the
// target it follows; there is no camera to move.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
    }
}
