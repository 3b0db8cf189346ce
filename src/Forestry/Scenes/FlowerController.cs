/*
 * Forwards touches on this flower to the ClickObject on the butt object, so tapping either one
 * gives the same response. The handler is removed on destroy.
 */
using UnityEngine;
using Forestry;




namespace Forestry.Scenes
{
    public class FlowerController : MonoBehaviour {

        public GameObject butt;
        TouchDispatcher touch;
    

        // Use this for initialization
        void Start () {
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;

        }
	
        void OnTouch() {
            butt.GetComponent<ClickObject>().OnTouch();
        }

        void OnDestroy() {
            if (touch != null) {
                touch.Touch -= OnTouch;
            }
        }

    }

}	
