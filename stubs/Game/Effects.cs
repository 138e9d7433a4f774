// Stand-ins of the renderer's image effects (SunShafts, vignette, double vision, motion blur, Beautify): nothing is
// rendered here, so each is a plain component whose `enabled` the scripts switch.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class SunShafts : MonoBehaviour { }
}

namespace UnityStandardAssets.CrossPlatformInput { }

namespace DitzelGames.FastIK { }

public class CC_FastVignette : MonoBehaviour { }

public class CC_DoubleVision : MonoBehaviour { }

public class AmplifyMotionEffect : MonoBehaviour { }

namespace BeautifyEffect
{
    public class Beautify : MonoBehaviour
    {
        static Beautify current;
        /// <summary>The scene's Beautify component.</summary>
        public static Beautify instance => current != null ? current : current = FindObjectOfType<Beautify>();
        void Awake() { current = this; }
    }
}
