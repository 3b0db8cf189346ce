/*
 * Placeholder component; its Start and Update do nothing.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class HedgehogDenController : MonoBehaviour
    {
        void Start()
        {
        }

        void Update()
        {
        }
    }
}
