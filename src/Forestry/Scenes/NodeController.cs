/*
 * Handles one level node on the map. In a limited game, nodes not marked free have all their child
 * buttons disabled. Selecting an animal on the map shows the node whose object name matches it and
 * hides the rest.
 */
using UnityEngine;
using UnityEngine.UI;
using Telravo;

namespace Forestry.Scenes
{
    public class NodeController : MonoBehaviour
    {
        public bool free;

        void Start()
        {
            GameEventManager.Instance.AddListener<SelectAnimalsOnMap>(SelectAnimalsOnMapHandler, gameObject);

            if (!GameManager.Instance.IsFullGame() && !free)
            {
                Button[] btns = GetComponentsInChildren<Button>();
                foreach (Button btn in btns)
                    btn.interactable = false;
            }
        }

        void SelectAnimalsOnMapHandler(SelectAnimalsOnMap e)
        {
            // The matching node plays Show. Any other node plays Hide unless it already rests in
            // Hide.S, so hidden nodes are not hidden again.
            if (e.animalsName == name)
                GetComponent<Animator>()
                  .SetTrigger("Show");
            else
                if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Hide.S"))
                GetComponent<Animator>()
                    .SetTrigger("Hide");

        }

        public void PlayGame(string gameName)
        {
            GameManager.Instance.StartLevel(gameName);
        }

        public void PlayClickAudio()
        {
            GUIAudioController.Instance.PlayAudio(GUIAudioController.Instance.clickAudioClip);
        }

    }
}
