/*
 * Lets a touch on this object fire the Bear's Basket trigger, but only while the Bear's basket
 * layer is in its idle state. The object's own collider starts disabled.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class BasketController : MonoBehaviour
    {

        Animator animator;
        TouchDispatcher touch;
        void Start()
        {
            GetComponent<Collider2D>().enabled = false;
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            animator = GameObject.Find("Bear").GetComponent<Animator>();
        }

        void OnTouch()
        {
            // Checking layer 2's idle state keeps repeated taps from firing the trigger again
            // while the basket animation is already playing.
            if (animator.GetCurrentAnimatorStateInfo(2).IsName("Basket.New State"))
            {
                animator.SetTrigger("Basket");
            }
        }
        void OnDestroy()
        {
            if (touch != null)
            {
                touch.Touch -= OnTouch;
            }
        }
    }
}
