/*
 * Broadcasts the Empty emotion through the scene's EmotionsEvent whenever this object is touched,
 * so listeners such as the bear controllers fire their Empty trigger.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class Emotions : MonoBehaviour
    {

        EmotionsEvent emotions;
        TouchDispatcher touch;
        void Start()
        {
            emotions = GameObject.FindObjectOfType<EmotionsEvent>();
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
        }

        void OnTouch()
        {
            emotions.OnEmotions("Empty");
        }

        void OnDestroy()
        {
            if (touch != null)
            {
                touch.Touch -= OnTouch;
            }
        }
    }
}
