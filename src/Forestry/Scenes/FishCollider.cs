/*
 * Relays this object's 2D trigger enter, exit and stay callbacks as events carrying the other
 * collider, so other scripts can react to contacts without their own collider. Contacts with an
 * object named hoopCollider are also written to the log.
 */
using UnityEngine;

namespace Forestry.Scenes
{
#pragma warning disable 0067

    public class FishCollider : MonoBehaviour
    {

        [System.NonSerialized]
        public bool thisFishCollision;

        public delegate void Messager(Collider2D coll);

        public event Messager FishTriggerEnter2D;
        public event Messager FishTriggerExit2D;
        public event Messager FishTriggerStay2D;

        private void OnTriggerEnter2D(Collider2D coll)
        {
            if (coll.gameObject.name == "hoopCollider")
            {
                Debug.Log("Enter");
            }

            // Raised only when at least one handler is attached; with none, the callback just
            // returns.
            if (FishTriggerEnter2D != null)
                FishTriggerEnter2D(coll);
        }

        private void OnTriggerExit2D(Collider2D coll)
        {
            if (coll.gameObject.name == "hoopCollider")
            {
                Debug.Log("Exit");
            }

            if (FishTriggerExit2D != null)
                FishTriggerExit2D(coll);
        }

        private void OnTriggerStay2D(Collider2D coll)
        {
            if (coll.gameObject.name == "hoopCollider")
            {
                Debug.Log("Stay");
            }

            if (FishTriggerStay2D != null)
                FishTriggerStay2D(coll);
        }
    }
}
