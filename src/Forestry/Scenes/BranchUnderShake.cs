/*
 * Plays this object's Shake trigger together with the Anim trigger on the assigned bush's
 * Animator. The Animator is cached in Start, so Shake only works after Start has run.
 */
using UnityEngine;


namespace Forestry.Scenes
{
    public class BranchUnderShake : MonoBehaviour {

        public GameObject bush;
        Animator animator;

        // Use this for initialization
        void Start () {
            animator = GetComponent<Animator>();
        }
	
	    /// <summary>
        /// Анимирует (раскачивает) куст
        /// </summary>
        public void Shake() {
            animator.SetTrigger("Shake");
            bush.GetComponent<Animator>().SetTrigger("Anim");
        }
    }
}
