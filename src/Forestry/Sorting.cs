/*
 * Lets sprites move to another sorting layer and back. Awake remembers the SpriteRenderer's
 * starting layer, adding a renderer if there is none. SortingOverride either applies a given layer
 * or, with an empty name, restores the remembered one, optionally to every child SpriteRenderer as
 * well.
 */
using UnityEngine;

namespace Forestry
{
    public class Sorting : MonoBehaviour
    {
        /// <summary>
        /// Kept out of serialization, so it holds the layer read in Awake rather than a saved
        /// value.
        /// </summary>
        [System.NonSerialized]
        public string sortingLayer;
        public SpriteRenderer spriteRender;
        public string overrideSortingLayerName = "Top";

        private bool sorting;

        void Awake()
        {
            spriteRender = GetComponent<SpriteRenderer>();
            if (spriteRender == null)
            {
                spriteRender = gameObject.AddComponent<SpriteRenderer>();
            }
            sortingLayer = spriteRender.sortingLayerName;
        }

        public void SortingOverride(string layer = "", bool child = false)
        {
            if (layer != string.Empty)
            {
                spriteRender.sortingLayerName = layer == string.Empty ? overrideSortingLayerName : layer;

                if (child)
                {
                    // GetComponentsInChildren also returns this object's own renderer, so that
                    // renderer is set twice.
                    SpriteRenderer[] sprClilds = GetComponentsInChildren<SpriteRenderer>();

                    foreach (SpriteRenderer childRenderer in sprClilds)
                    {
                        childRenderer.sortingLayerName = layer == string.Empty ? overrideSortingLayerName : layer;
                    }
                }
            }
            else
            {
                spriteRender.sortingLayerName = sortingLayer;

                if (child)
                {
                    SpriteRenderer[] sprClilds = GetComponentsInChildren<SpriteRenderer>();

                    foreach (SpriteRenderer childRenderer in sprClilds)
                    {
                        childRenderer.sortingLayerName = sortingLayer;
                    }
                }
            }
        }

        /// <summary>
        /// Changes only this renderer's layer, never the children's, then sets its order.
        /// </summary>
        public void SortingOverride(string layer, int sortingOrder)
        {
            SortingOverride(layer);
            spriteRender.sortingOrder = sortingOrder;
        }
    }
}
