using System;

using UnityEngine;

namespace Telravo
{
    public static class SpriteUtils
    {
        /// <summary>
        /// Copies the sprite's pixels into a new texture of the size they take in the atlas;
        /// rect values are truncated to whole pixels.
        /// </summary>
        public static Texture2D CreatTextureFromSprite(Sprite sprite)
        {
            if(sprite == null)
            {
                throw new ArgumentNullException("sprite");
            }

            var texture = new Texture2D((int)sprite.textureRect.width, (int)sprite.textureRect.height);
            var pixels = sprite.texture.GetPixels((int)sprite.textureRect.x,
                                                  (int)sprite.textureRect.y,
                                                  (int)sprite.textureRect.width,
                                                  (int)sprite.textureRect.height);
            texture.SetPixels(pixels);
            // Apply uploads the pixels; without it the new texture would not show them.
            texture.Apply();

            return texture;
        }
    }
}
