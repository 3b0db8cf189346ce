/*
 * When this object's own drag finishes, reparents it under the scene object named
 * BerriesLinkParent. Drags of other objects are skipped by a reference comparison.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class ParentLilng : MonoBehaviour
    {
        DragEvent drEvent;

        void Start()
        {
            drEvent = GameObject.FindObjectOfType<DragEvent>();
            drEvent.DragEndFinish += OnDragEndFinish;
        }

        void OnDragEndFinish(GameObject obj)
        {
            if (obj == gameObject)
                transform.parent = GameObject.Find("BerriesLinkParent").transform;
        }

        void OnDestroy()
        {
            if (drEvent != null)
            {
                drEvent.DragEndFinish -= OnDragEndFinish;
            }
        }
    }
}
