/*
 * Makes an animated object react to taps. It hooks into a TouchDispatcher, adding one if none is
 * present. On each tap that arrives while the base animator layer is in an idle Stay state, it
 * fires the Action trigger, optionally plays the first configured sound, plays a particle effect
 * and raises the Action event for listeners. Action2 is a separate entry point that only fires in
 * the Stay state.
 */
namespace Forestry
{
    using Telravo;
    using UnityEngine;

    [AddComponentMenu("RALRALIX/ClickObject")]
    public class ClickObject : MonoBehaviour
    {
        /// <summary>
        /// One sound option: when link is set, the clip is played by name through the scene's
        /// AudioClipManager using linkValue; otherwise audioClip is played directly as a 2D
        /// one-shot.
        /// </summary>
        [System.Serializable]
        public class ClickObjectAudio
        {
            public AudioClip audioClip;
            public bool link;
            public string linkValue = string.Empty;
            public bool overrideVolume;
            public float volume = 1f;
        }

        public ClickObjectAudio[] audios;
        public bool playOnTouch;

        //Particle
        public ParticleSystem particle; // Particle preb
        public Transform particleTarget; // Target creation (empty - current object)
        public bool particleEnd; // Turn off in animation
        private ParticleSystem particleInstance; // Instance particle
        public bool toStay; // Relax (need idle I Stay animation)
        public bool useStay2; // Use two idle animation

        private Animator animator;
        private AudioClipManager audioManager;
        private TouchDispatcher touch;

        public delegate void Messager();

        public event Messager Action;

        private void Start()
        {
            audioManager = FindObjectOfType<AudioClipManager>();
            animator = GetComponent<Animator>();
            touch = GetComponent<TouchDispatcher>();
            // Adding a dispatcher here gives the component a touch source to subscribe to even
            // when the object was set up without one.
            if (touch == null)
            {
                touch = gameObject.AddComponent<TouchDispatcher>();
            }
            touch.Touch += OnTouch;

            // These bools let the animator controller reach its idle Stay or Stay2 states; taps
            // are ignored until it is in one of them.
            if (toStay)
            {
                animator.SetBool("ToStayBool", true);
            }
            if (useStay2)
            {
                animator.SetBool("ToStay2Bool", true);
            }
        }
        internal void OnTouch()
        {
            // Taps during any other state, such as mid-Action, are dropped, so repeated taps
            // cannot restart the animation.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base.Stay") ||
                animator.GetCurrentAnimatorStateInfo(0).IsName("Base.Stay2")) { }
            else
            {
                return;
            }
            animator.SetTrigger("Action");
            if (playOnTouch)
            {
                PlayAudio();
            }

            //Particle create and Play
            if (particle != null)
            {
                // The particle instance is created once, lazily, and only when particleEnd is set;
                // it spawns at particleTarget or at this object and is reused on later taps.
                if (particleInstance == null && particleEnd)
                {
                    particleInstance = Instantiate(particle, particleTarget == null ? transform.position : particleTarget.position, Quaternion.identity);
                }
                if (particleEnd && particleInstance != null)
                {
                    particleInstance.Play(true);
                }
            }
            if (Action != null)
            {
                Action();
            }
        }

        //For Scenario function
        internal void Action2()
        {
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base.Stay"))
                {
            animator.SetTrigger("Action2");
                }
        }
        
        /// <summary>
        /// OnTouch only ever plays index 0; an empty array or an index past the end logs a warning
        /// and plays nothing.
        /// </summary>
        private void PlayAudio(int audioIndex = 0)
        {
            if (audios.Length == 0)
            {
                Debug.LogWarning("На объект " + name + " не добавленно ни одного аудиоклипа");
                return;
            }
            if (audioIndex > audios.Length - 1)
            {
                Debug.LogWarning(audioIndex + " аудио клип не найден в обьекте " + name);
                return;
            }
            if (audios[audioIndex].link)
            {
                // A linked clip with no AudioClipManager in the scene is skipped silently.
                if (audioManager == null)
                {
                    return;
                }
                audioManager.PlayAudio(audios[audioIndex].linkValue, audios[audioIndex].volume,
                    audios[audioIndex].overrideVolume, name);
            }
            else
            {
                AudioUtils.PlayOneShotAudio2D(audios[audioIndex].audioClip, audios[audioIndex].volume, false);
            }
        }
        private void OnDestroy()
        {
            if (touch != null)
            {
                touch.Touch -= OnTouch;
            }

        }
    }
}
