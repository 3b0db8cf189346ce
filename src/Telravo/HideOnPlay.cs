/*
 * In Awake, turns off the Renderer on this object and, when applyToChild is set, on its
 * descendants; the objects stay active and only drawing stops.
 */
using UnityEngine;

namespace Telravo
{
    public class HideOnPlay : MonoBehaviour
    {
        public bool applyToChild = false;

        void Awake()
        {

            var r = GetComponent<Renderer>();
            if(r != null)
                r.enabled = false;

            if (applyToChild)
            {

                // The list includes this object itself and, by default, only active descendants.
                var trs = GetComponentsInChildren<Transform>();
                foreach (var t in trs)
                {
                    r = t.GetComponent<Renderer>();
                    if (r != null)
                        r.enabled = false;
                }
            }
        }
    }
}
