/*
 * Swaps the SpriteRenderer's sprite by string key. Awake copies the serialized key/sprite array
 * into a dictionary, and Start remembers the starting sprite so SwitchToDefault can restore it.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Telravo
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class SpriteSwitch : MonoBehaviour
    {
        public SpriteDictionaty[] collection;
        public Dictionary<string, Sprite> sprite_collection = new Dictionary<string, Sprite>();

        private SpriteRenderer this_sprite_render;
        private Sprite default_sprite;

        private void Awake()
        {
            if(collection != null)
            {
                foreach(var entry in collection)
                {
                    // Dictionary.Add throws on a repeated key, so keys in the array must be
                    // unique.
                    sprite_collection.Add(entry.key, entry.sprite);
                }
            }
        }

        void Start()
        {
            this_sprite_render = GetComponent<SpriteRenderer>();

            default_sprite = this_sprite_render.sprite;
        }

        public void SwichSprite(string key)
        {
            // An unknown key throws KeyNotFoundException.
            this_sprite_render.sprite = sprite_collection[key];
        }

        public void SwitchToDefault()
        {
            this_sprite_render.sprite = default_sprite;
        }

        [System.Serializable]
        public struct SpriteDictionaty
        {
            public string key;
            public Sprite sprite;
        }
    }
}
