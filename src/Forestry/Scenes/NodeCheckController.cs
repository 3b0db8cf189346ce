/*
 * Shows the check child only when the game manager reports the level named after this object as
 * complete, and hides it otherwise.
 */
using UnityEngine;
using Telravo;

namespace Forestry.Scenes
{

    public class NodeCheckController : MonoBehaviour
    {

        // ReSharper disable once InconsistentNaming
        public GameObject check;

        void Start()
        {
            if (GameManager.Instance.CheckLevelIsComplete(name))
                check.SetActive(true);
            else
                check.SetActive(false);
        }
    }
}
