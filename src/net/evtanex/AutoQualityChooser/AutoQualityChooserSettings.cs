/*
 * Holds serializable tuning values for the automatic quality chooser; ParticleAmountIncreaser
 * reads minAcceptableFramerate to decide when particles may grow.
 */
using net.evtanex.Singleton;

namespace net.evtanex.AutoQualityChooser 
{

    [System.Serializable]
    public class AutoQualityChooserSettings 
    {
        public bool forceBestQualityOnStart = true;
        public bool disableAfterManualQualityChange = true;
        public int timeBeforeQualityDowngrade = 5;
        public float minAcceptableFramerate = 20;
    }

}
