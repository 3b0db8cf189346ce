/*
 * Each tap toggles day and night through the scene's SpriteSwitchEvent, starting with night since
 * night begins false. The tap is also passed to the bat and fires the oak's Lamp trigger.
 */
namespace Forestry.Scenes
{
    using UnityEngine;

    public class LampController : MonoBehaviour
    {
        public ClickObject Bat;
        public Animator oakAnimator;
        private bool night = false;
        private SpriteSwitchEvent sprSwitchEvent;
        private TouchDispatcher touch;

        private void OnDestroy()
        {
            if (touch != null)
            {
                touch.Touch -= OnTouch;
            }
        }

        private void OnTouch()
        {
            if (night)
            {
                sprSwitchEvent.OnSwitch("day");
            }
            else
            {
                sprSwitchEvent.OnSwitch("night");
            }
            // The flag flips after the switch, so it always names the state just applied.
            night = !night;
            Bat.OnTouch();
            oakAnimator.SetTrigger("Lamp");
        }

        private void Start()
        {
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            sprSwitchEvent = FindObjectOfType<SpriteSwitchEvent>();
        }
    }
}
