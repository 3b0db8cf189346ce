/*
 * Swaps the sprite of a SpriteRenderer or UI Image for the version that matches the current
 * language, on start and on every OnLocationChange. The texture name supplies an atlas name, its
 * second '_' segment. Together with the language and the optional resourse folder, that name gives
 * a Resources path. The replacement is the loaded sprite whose name ends in the same suffix.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Telravo
{
    public class LocalizationSprite : MonoBehaviour
    {
        /// <summary>
        /// Optional Resources folder put before the atlas path; empty means the Resources root.
        /// </summary>
        public string resourse;

        // Use this for initialization
        void Start()
        {
            Repaint();

            LocalizationManager.OnLocationChange += OnLocalizationChange;
        }

        void OnDestroy()
        {
            // The event is static, so without unsubscribing it would keep calling into a destroyed
            // component.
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
                // A failed lookup keeps the current sprite, so later repaints can still match it.
                spriteRenderer.sprite = GetLocalizationSprite(spriteRenderer.sprite) ?? spriteRenderer.sprite;
            }
            Image imageComponent = this.GetComponent<Image>();
            if (imageComponent != null)
            {
                imageComponent.sprite = GetLocalizationSprite(imageComponent.sprite) ?? imageComponent.sprite;
                // Resizes the Image to the new sprite's pixel size after each swap.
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
            // E.g. texture "English_Menu", language German and resourse "UI" give
            // "UI/German_Menu"; only the second segment is used, so "English_Menu_Big" also yields
            // "Menu".
            string path = resoursePath + location + "_" + folders[1];

            Sprite[] allSprites = Resources.LoadAll<Sprite>(path);
            // The key is the name suffix after the last '_'; a name without '_' is its own key.
            string key = sprite.name.Substring(sprite.name.LastIndexOf("_") + 1);
            // Returns the first sprite with a matching suffix, or null when nothing loads or
            // nothing matches.
            foreach (Sprite canvas_sprite in allSprites)
            {
                if (canvas_sprite.name.Substring(canvas_sprite.name.LastIndexOf("_") + 1) == key)
                {
                    return canvas_sprite;
                }
            }

            return null;
        }
    }
}
