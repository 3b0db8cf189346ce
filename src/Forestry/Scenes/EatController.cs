/*
 * Marks a food item as edible or not and fades it away. AlphaOut starts a fade in Update that
 * deactivates the object at the end. OnBusy and OnFreed, reached through SendMessage, turn its
 * collider off and on.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class EatController : MonoBehaviour
    {

        public bool eatable = true;

        bool alphaUpdate;
        float time;
        float speed = 5;
        SpriteRenderer sp;
        Color fadeColor = new Color(1, 1, 1, 0);

        void Start()
        {
            sp = GetComponent<SpriteRenderer>();
        }

        void OnBusy()
        {
            GetComponent<Collider2D>().enabled = false;
        }

        void OnFreed()
        {
            GetComponent<Collider2D>().enabled = true;
        }

        public void AlphaOut()
        {

            alphaUpdate = true;
        }

        void Update()
        {
            if (alphaUpdate)
            {
                // With speed 5 the fade takes about 0.2 s; at 60 fps, time gains about 0.083 per
                // frame and reaches 1 after 12 frames. Clamping makes time exactly 1 so the
                // equality check can end the fade. Cubic easing at time 0.5 gives alpha 0.5.
                time += Time.deltaTime * speed;
                time = Mathf.Clamp01(time);
                float fade = (float)Easing.Cubic.EaseInOut(time, 0, 1, 1);
                fadeColor.a = 1 - fade;
                sp.material.color = fadeColor;
                if (time == 1)
                {
                    alphaUpdate = false;
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
