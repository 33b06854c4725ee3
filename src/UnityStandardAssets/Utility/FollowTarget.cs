/*
 * Keeps this object at the target's position plus an offset and copies its rotation, running after
 * all Update calls each frame. Because the position follows the target, it changes only when the
 * target moves or the offset changes. A boy plays Walk while moving and Idle while still.
 * Otherwise the Animation component plays the "mixamo.com" clip while moving and is disabled while
 * still, which freezes the pose.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class FollowTarget : MonoBehaviour
    {
        public bool boy;
        public Vector3 offset = new Vector3(0f, 7.5f, 0f);
        public Transform              target;
        private Vector3 previousPosition;

        // Update is called once per frame
        private void LateUpdate()
        {
            // Compute position and rotation of the desired transform
            transform.position = target.position + offset;
            transform.rotation = target.rotation;
            if (previousPosition != transform.position)
            {
                // The stored position is updated only on frames with movement, so the next still
                // frame compares equal and takes the idle branch.
                previousPosition = transform.position;
                if (boy)
                {
                    GetComponent<Animation>().CrossFade("Walk");
                }
                else
                {
                    GetComponent<Animation>().enabled = true;
                    GetComponent<Animation>().CrossFade("mixamo.com");
                }
            }
            else
            {
                if (boy)
                {
                    GetComponent<Animation>().CrossFade("Idle");
                }
                else
                {
                    GetComponent<Animation>().enabled = false;
                }
            }
        }
    }
}
