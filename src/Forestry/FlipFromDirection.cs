/*
 * Mirrors a sprite toward the way it is moving by easing its local X and Y scale between -1 and 1
 * each frame. When it stands still, it turns X to face a named target object instead. Scale is
 * read back from the transform every frame, so a turn continues from wherever it last stopped.
 */
namespace Forestry
{
    using UnityEngine;

    public class FlipFromDirection : MonoBehaviour
    {
        public bool flipX = true;
        public bool flipY = true;
        public bool lookAt = true;
        public float smooth = 0.1f;
        Vector3 oldPos;
        float scaleX, scaleY;
        Transform target;
        public bool XInvert, YInvert;
        public string lookAtTargetName;

        private void Start()
        {
            if (lookAt)
            {
                // The target is looked up by name once, so lookAt needs an object called
                // lookAtTargetName in the scene at Start.
                target = GameObject.Find(lookAtTargetName).transform;
            }

            oldPos = transform.position;
        }


        private void Update()
        {
            // With both flips off the method returns early, so lookAt facing is skipped too.
            if (!flipX && !flipY)
            {
                return;
            }

            scaleX = transform.localScale.x;
            scaleY = transform.localScale.y;
            if (oldPos != transform.position)
            {
                if (flipX)
                {
                    // Moving right drives scale toward -1 and moving left toward +1, by smooth *
                    // deltaTime per frame: with smooth 0.1 and 0.02 s frames that is 0.002, so a
                    // full turn from 1 to -1 takes 1000 frames, about 20 s.
                    if (oldPos.x < transform.position.x)
                    {
                        scaleX -= (smooth*Time.deltaTime);
                        scaleX = scaleX > -1 ? scaleX : -1;
                    }
                    else
                    {
                        scaleX += (smooth*Time.deltaTime);
                        scaleX = scaleX < 1 ? scaleX : 1;
                    }
                }
                if (flipY)
                {
                    if (oldPos.y < transform.position.y)
                    {
                        scaleY -= (smooth*Time.deltaTime);
                        scaleY = scaleY > -1 ? scaleY : -1;
                    }
                    else
                    {
                        scaleY += (smooth*Time.deltaTime);
                        scaleY = scaleY < 1 ? scaleY : 1;
                    }
                }
                // oldPos only updates on frames that moved, so standing still falls through to the
                // lookAt branch.
                oldPos = transform.position;
            }
            else
            {
                if (lookAt)
                {
                    if (transform.position.x < target.position.x)
                    {
                        scaleX -= (smooth*Time.deltaTime);
                        scaleX = scaleX > -1 ? scaleX : -1;
                    }
                    else
                    {
                        scaleX += (smooth*Time.deltaTime);
                        scaleX = scaleX < 1 ? scaleX : 1;
                    }
                }
            }

            transform.localScale = new Vector3(scaleX, scaleY, 1);
        }
    }
}
