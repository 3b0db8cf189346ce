/*
 * Gives each bubble a random uniform size between 0.75 and 1.25 when it spawns.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class Bubble_controller : MonoBehaviour
    {
        void Start()
        {
            var side = Random.Range(0.75f, 1.25f);

            transform.localScale = new Vector3(side, side, 1);
        }
    }
}
