using System;
using UnityEngine;
using UnityEngine.UI;

namespace Telravo
{
    /// <summary>
    /// Swaps a sprite for its counterpart in the current language's atlas. The atlas name must
    /// contain '_'; the part after its first '_' picks
    /// Resources/&lt;resourse&gt;/&lt;language&gt;_&lt;that part&gt;.
    /// </summary>
    public class LocalizationSprite : MonoBehaviour
    {
        public string resourse;

        // Use this for initialization
        void Start()
        {
            Repaint();

            LocalizationManager.OnLocationChange += OnLocalizationChange;
        }

        void OnDestroy()
        {
            LocalizationManager.OnLocationChange -= OnLocalizationChange;
        }

        private void OnLocalizationChange()
        {
            Repaint();
        }

        private void Repaint()
        {
            SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                // Replaces the sprite with the result, which can be null. A failed lookup
                // therefore leaves no sprite, and later repaints have nothing to match.
                spriteRenderer.sprite = GetLocalizationSprite(spriteRenderer.sprite);
            }
            Image imageComponent = this.GetComponent<Image>();
            if (imageComponent != null)
            {
                imageComponent.sprite = GetLocalizationSprite(imageComponent.sprite);
                // Localized sprites can differ in size, so the Image is resized to the new sprite.
                imageComponent.SetNativeSize();
            }
        }

        private Sprite GetLocalizationSprite(Sprite sprite)
        {
            SystemLanguage location = LocalizationManager.location;

            if (sprite == null)
            {
                return null;
            }

            string[] folders = sprite.texture.name.Split('_');
            if (folders.Length < 2)
            {
                Debug.LogWarning("Неверный формат имени атласа: " + sprite.texture.name);
                return null;
            }

            string resoursePath = string.IsNullOrEmpty(resourse) == true ? string.Empty : resourse + "/";
            // Example: texture "English_Menu" with language French gives "French_Menu"; only
            // folders[1] is used.
            string path = resoursePath + location + "_" + folders[1];

            Sprite[] allSprites = Resources.LoadAll<Sprite>(path);
            // The key is the name suffix from the last '_', including the '_'. A name without '_'
            // makes LastIndexOf return -1, and Substring throws.
            string key = sprite.name.Substring(sprite.name.LastIndexOf("_"));
            foreach (Sprite canvas_sprite in allSprites)
            {
                if (canvas_sprite.name.Substring(canvas_sprite.name.LastIndexOf("_")) == key)
                {
                    return canvas_sprite;
                }
            }

            return null;
        }
    }
}
