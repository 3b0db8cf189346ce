/*
 * Manages the sorting layer of a sprite and its child sprites during drags. A touch moves them all
 * to Top, and a drag start restores the layer recorded in Start. If sortingEnd is set, the first
 * drag end moves them to a numbered layer sN, where N grows with every such drop across all
 * instances. The shared counter resets when a level loads.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class SortingDrag : MonoBehaviour
    {

        DragEvent dragEvent;

        public static int layerSortingIndex = 0;

        public int offset = 0;
        public bool sortingEnd;

        string currentSortingLayer;
        TouchDispatcher touch;

        void Start()
        {
            dragEvent = GameObject.FindObjectOfType<DragEvent>();
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            if (sortingEnd)
            {
                dragEvent.DragEnd += OnDragEnd;
            }
            dragEvent.DragStart += OnDragStart;
            currentSortingLayer = GetComponent<SpriteRenderer>().sortingLayerName;
        }

        void OnTouch()
        {
            Debug.Log("Sorting");
            Sorting("Top");
        }

        void OnDragEnd(GameObject obj)
        {
            if (obj.name == name)
            {
                dragEvent.DragEnd -= OnDragEnd;
                layerSortingIndex++;
                // Each drop takes the next layer: with offset 0 the first drop goes to s1 and the
                // second to s2, while offset 3 gives s4 and s5. Unsubscribing first means only
                // this object's first drop is counted.
                Sorting("s" + (layerSortingIndex + offset));
            }
        }

        void OnDragStart(GameObject obj)
        {
            if (obj.name == name)
                Sorting(currentSortingLayer);
        }

        public void Sorting(string layer)
        {
            SpriteRenderer[] sprs = GetComponentsInChildren<SpriteRenderer>();
            foreach (var el in sprs)
            {
                el.sortingLayerName = layer;
            }
            GetComponent<SpriteRenderer>().sortingLayerName = layer;
        }
        
        /// <summary>
        /// Unity sends this message after a level loads. Without the reset, layer numbers would
        /// keep climbing from the previous level.
        /// </summary>
        void OnLevelWasLoaded()
        {
            layerSortingIndex = 0;
        }

        void OnDestroy()
        {
            if (dragEvent != null)
            {
                dragEvent.DragEnd -= OnDragEnd;
                dragEvent.DragStart -= OnDragStart;
            }
            if (touch != null)
            {
                touch.Touch -= OnTouch;
            }
        }
    }
}
