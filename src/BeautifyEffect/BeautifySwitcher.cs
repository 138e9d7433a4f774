/*
 * Flips the shared Beautify instance between enabled and disabled on each call.
 */
namespace BeautifyEffect
{
	using UnityEngine;
	
	public class BeautifySwitcher : MonoBehaviour
	{
        public void switch_On_Off()
        {
			Beautify.instance.enabled = !Beautify.instance.enabled;
        }
    }
}
