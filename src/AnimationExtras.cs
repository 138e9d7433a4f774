/*
 * Each frame, adds 0.1 to the private xPos field until it exceeds 533.2552; Start caches the
 * transform.
 */
using UnityEngine;

public class AnimationExtras : MonoBehaviour
{
    void Start()
    {
        myTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (this.xPos <= 533.2552)
        {
            this.xPos += 0.1f;
        }
    }
    private Transform myTransform;
    private float xPos;
}
