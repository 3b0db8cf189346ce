/*
 * A tappable root. HideRoot disables its collider so it takes no more taps, then deactivates its
 * visual.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class Root : MonoBehaviour
    {
        // ReSharper disable once InconsistentNaming
        public GameObject root;
        public void HideRoot()
        {

            GetComponent<Collider2D>().enabled = false;

            root.SetActive(false);
        }
    }
}
