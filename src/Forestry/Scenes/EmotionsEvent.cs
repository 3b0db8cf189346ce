/*
 * Relays an emotion name to all Emotions subscribers. Calling OnEmotions with no subscribers does
 * nothing.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class EmotionsEvent : MonoBehaviour
    {

        public delegate void Messager(string type);
        public event Messager Emotions;

        public void OnEmotions(string type)
        {
            if (Emotions != null)
            {
                Emotions(type);
            }
        }
    }
}
