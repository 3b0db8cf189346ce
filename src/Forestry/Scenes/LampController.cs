namespace Forestry.Scenes
{
    using UnityEngine;

    public class LampController : MonoBehaviour
    {
        // Fields
        public ClickObject Bat;
        public Animator oakAnimator;
        private bool night = false;
        private SpriteSwitchEvent sprSwitchEvent;
        private TouchDispatcher touch;

        // Methods
        private void OnDestroy()
        {
            if (touch != null)
            {
                touch.Touch -= new TouchDispatcher.Messager(OnTouch);
            }
        }

        private void OnTouch()
        {
            // The switch happens before night flips, so a false night sends "night".
            if (night)
            {
                sprSwitchEvent.OnSwitch("day");
            }
            else
            {
                sprSwitchEvent.OnSwitch("night");
            }
            night = !night;
            // The bat and the oak's Lamp trigger react on every toggle, in both directions.
            Bat.OnTouch();
            oakAnimator.SetTrigger("Lamp");
        }

        private void Start()
        {
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += new TouchDispatcher.Messager(OnTouch);
            sprSwitchEvent = FindObjectOfType<SpriteSwitchEvent>();
        }
    }
}
