using UnityEngine;

namespace BeautifyEffect 
{
    public class CameraAnimator : MonoBehaviour 
    {

        // Update is called once per frame
        void Update() 
        {
            // Scaled by deltaTime, so it rolls 10 degrees per second at any frame rate.
            transform.Rotate(new Vector3(0, 0, 10 * Time.deltaTime));
        }


    }
}
