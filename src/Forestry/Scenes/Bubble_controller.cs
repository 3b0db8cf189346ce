using UnityEngine;

namespace Forestry.Scenes
{
    public class Bubble_controller : MonoBehaviour
    {
        void Start()
        {
            // Clamp, not remap: Random.value is at most 1, so scales run 0.75 to 1, with 0.75 for
            // about three quarters of bubbles.
            var side = Mathf.Clamp(Random.value, 0.75f, 1.25f);

            transform.localScale = new Vector3(side, side, 1);
        }
    }
}
