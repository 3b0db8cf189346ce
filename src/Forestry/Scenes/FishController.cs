/*
 * Runs one fish in the river scene. It swims a looping track offset by its index, speeds up
 * briefly and bubbles when tapped, and jumps at SetJumpFish animation events. A static Jump event
 * pauses the jumps of the other fish. When its trigger meets the hoop collider, the fish hides and
 * hands itself to the bear. The bear's later FishPut event makes it play Put, whose PutInBucket
 * event reports the catch to StartRiver and destroys the fish.
 */
using System.Collections;
using UnityEngine;

namespace Forestry.Scenes
{
    public class FishController : MonoBehaviour
    {
        public int index;

        public ParticleSystem bubl;

        public Transform bublTransform;

        private string sortingLayer;

        private bool touching;

        private bool forward;
        private StartRiver river;
        private ParticleSystem bublInstance;
        private Animator animator;
        private Sorting sort;
        private ObjectController objCrt;
        private Transform tr;
        private BeerControllerRiver bear;
        private TouchDispatcher touch;
        private AudioClipManager audioManager;

        public delegate void Messager();
        /// <summary>
        /// Static, so one fish raising it reaches every fish subscribed at that moment, including
        /// itself.
        /// </summary>
        public static event Messager Jump;

        private bool jump = true;

        private float forwardReduction = 0.1f;

        void Start()
        {
            // Looks the bear up by its GameObject name, so the scene must contain an object named
            // Bear_river.
            bear = GameObject.Find("Bear_river").GetComponent<BeerControllerRiver>();
            touch = GetComponent<TouchDispatcher>();
            audioManager = FindObjectOfType<AudioClipManager>();
            river = FindObjectOfType<StartRiver>();
            animator = GetComponent<Animator>();
            sort = GetComponent<Sorting>();
            objCrt = GetComponent<ObjectController>();
            tr = transform;
            sort.SortingOverride("s" + index, true);
            // Starts layer 1 at a normalized time of 0.1 per index, so fish 3 begins 30 percent
            // into swimTrack and the fish do not move in step.
            animator.Play("swimTrack", 1, 0.1f * index);
            objCrt.AnimationEvent += OnAnimationEvent;
            bublInstance = Instantiate(bubl, bublTransform.position, bublTransform.rotation);
            bublInstance.transform.parent = bublTransform;
            bublInstance.emissionRate = 0;
            Jump += OnJump;
            touch.Touch += OnTouch;
            touching = true;
        }

        void OnJump()
        {
            StartCoroutine(JumpDelay());
        }

        void OnAnimationEvent(string param)
        {
            if (param.StartsWith("SetJumpFish"))
            {
                // Jumps are skipped while this flag is false, which lasts 3 seconds after any fish
                // jumps.
                if (jump)
                {
                    animator.SetTrigger("Jump");
                    // Taps are ignored until the next SwimTrackStart event.
                    touching = false;

                    if (Jump != null)
                        Jump();
                }

                return;
            }

            if (param.StartsWith("Splash"))
            {//"Splash0"
                // The id is the text after the six-letter prefix: Splash0 gives 0.
                var splashId = int.Parse(param.Substring(6));

                if (!gameObject.GetComponent<Renderer>().enabled) return;
                river.Splash1Creat(tr.position, splashId);
                return;
            }

            if (param == "BublStart")
            {
                if (!gameObject.GetComponent<Renderer>().enabled) return;
                bublInstance.emissionRate = 60;
                return;
            }


            if (param == "BublEnd")
            {
                bublInstance.emissionRate = 0;
                return;
            }

            if (param == "PutInBucket")
            {
                river.waveBucket.GetComponent<Animator>().SetTrigger("Play");
                river.CaughtFish();
                // Destroying the fish runs OnDestroy, which removes it from the static Jump event.
                Destroy(gameObject);
                return;
            }

            if (param == "SwimTrackStart")
            {
                touching = true;
                return;
            }

            if (param == "BearHead")
            {
                bear.HeadAdditivAnimation();
                return;
            }

            Debug.LogWarning(param + " не поддерживаеться");
        }

        IEnumerator JumpDelay()
        {
            jump = false;
            yield return new WaitForSeconds(3);
            jump = true;
        }

        /// <summary>
        /// 2D trigger callback, as FishCollider gets: the hoop catches the fish.
        /// </summary>
        void OnTriggerEnter2D(Collider2D coll)
        {
            if (coll.name == "hoopCollider")
            {
                bear.Action2Start(this);
                // The collider is disabled so the hoop catches this fish only once.
                objCrt.ShowHideThisAndChild(0);
                GetComponent<Collider2D>().enabled = false;
            }
        }

        void OnTouch()
        {
            if (!touching)
                return;

            // A tap plays the fish at triple speed. Half a second later, Update lowers the speed
            // by forwardReduction each frame, so going from 3 back to 1 takes about 20 frames, and
            // the bubbles stop at that point.
            animator.speed = 3;
            StartCoroutine(AnimatorSpeed(1));
            animator.SetTrigger("Action");
            bublInstance.emissionRate = 30;

            if (audioManager != null)
                audioManager.PlayAudio("tap_fish");
        }

        void Update()
        {
            if (forward)
            {
                animator.speed -= forwardReduction;
                if (animator.speed <= 1)
                {
                    animator.speed = 1;
                    forward = false;
                    bublInstance.emissionRate = 0;
                }
            }
        }

        IEnumerator AnimatorSpeed(float speed)
        {
            yield return new WaitForSeconds(0.5f);
            forward = true;
        }

        public void SetPut()
        {
            animator.SetTrigger("Put");
        }

        void OnDestroy()
        {
            if (objCrt != null) objCrt.AnimationEvent -= OnAnimationEvent;
            Jump -= OnJump;
            if (touch != null) touch.Touch -= OnTouch;
        }
    }
}
