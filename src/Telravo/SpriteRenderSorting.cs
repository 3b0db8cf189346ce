/*
 * Moves a sprite and the sprites beneath it to another sorting layer and back again. Start caches
 * this renderer, all child renderers and the starting layer name, so the public methods depend on
 * Start having run.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Telravo
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class SpriteRenderSorting : MonoBehaviour
    {
        private SpriteRenderer[] child_sprite_renders;
        private SpriteRenderer this_sprite_render;
        private string default_sorting_layer;

        private void Start()
        {
            this_sprite_render = GetComponent<SpriteRenderer>();
            // This array also contains this object's own renderer, and children added after Start
            // are not included.
            child_sprite_renders = GetComponentsInChildren<SpriteRenderer>();

            default_sorting_layer = this_sprite_render.sortingLayerName;
        }

        public void SortToLayer(string layerName)
        {
            this_sprite_render.sortingLayerName = layerName;

            foreach(var child_sprite_render in child_sprite_renders)
            {
                child_sprite_render.sortingLayerName = layerName;
            }
        }

        public void SortToLayerAndOrder(string layerName, int order)
        {
            // Unlike SortToLayer, this changes only this renderer and leaves the children
            // untouched.
            this_sprite_render.sortingLayerName = layerName;
            this_sprite_render.sortingOrder = order;
        }

        public void SortDefault()
        {
            SortToLayer(default_sorting_layer);
        }

    }
}
