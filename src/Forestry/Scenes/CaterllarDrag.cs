/*
 * Drives a draggable caterpillar. While it is held it goes to the top sorting layer and is marked
 * as the one being dragged. Once released it falls straight down at the BranchDrag speed to the
 * Ground point, or to the Out point when it is inside the foreground trigger. On landing it
 * re-enables BranchDrag, sorts onto s0 with a raised order, and walks at moveSpeed toward the left
 * or right edge point, depending on which side of x = 0 it landed. At the edge it is destroyed,
 * its color is removed from the night controller and its spawn point is freed for a refill. A
 * finished drag removes the color and destroys it instead.
 */
using UnityEngine;




namespace Forestry.Scenes
{
    public class CaterllarDrag : MonoBehaviour {

        /// <summary>
        /// Цвет машинки гусеницы 
        /// </summary>
        public string color;
        public bool moveInvers;

		/// <summary>
		/// Ссылка на animator гусеницы
		/// </summary>
        public Animator animator;

        /// <summary>
        /// Distance that counts as arrived: the fall compares only y and the edge walk compares
        /// only x.
        /// </summary>
        float threshold = .5f;
        float moveSpeed = 1;

        /// <summary>
        /// Static, so it is shared by all caterpillars and each landing one gets a higher
        /// sortingOrder than the one before. It grows by 10 per landing and wraps to 0 above 32000.
        /// </summary>
        static int orderIncr = 10;
        Transform thisTransform;
        float speed;
        Vector3 target;
        bool fall;
        bool moveEdge;
        Transform groundPoint;
        Transform outPoint;
        Transform leftPoint;
        Transform rightPoint;
        DragEvent drEvent;
        CaterpillerSpawn spawn;
        /// <summary>
        /// The caterpillar currently held, read by the hedgehog each frame. It is set in OnDragStay
        /// and cleared on drag start or drag end.
        /// </summary>
        public static CaterllarDrag currentDragCat;
        /// <summary>
        /// True while inside the trigger named foreground; it makes the fall target Out instead of
        /// Ground.
        /// </summary>
        bool thisOut;
        NightForestController night;
        TouchDispatcher touch;
        AudioClipManager audioClipManager;
        AudioSource audioSourse;

        /// <summary>
        /// Точка спауна по которой гусеница должна сообщить спауну (CaterllarSpawn.points.name)
        /// </summary>
        [System.NonSerialized]
        public string spawnName;

        void Start () {
            touch = GetComponent<TouchDispatcher>();
            night = FindObjectOfType<NightForestController>();
			spawn = FindObjectOfType<CaterpillerSpawn>();
			drEvent = FindObjectOfType<DragEvent>();
            audioClipManager = FindObjectOfType<AudioClipManager>();

			if (color == string.Empty) {
				Debug.LogWarning(name + " не помечена цветом");
			}
            
            drEvent.DragStay += OnDragStay;
            drEvent.DragStart += OnDragStart;
            drEvent.DragEnd += OnDragEnd;
            drEvent.DragEndFinish += OnDragEndFinish;
            touch.Touch += OnTouch;
            groundPoint = GameObject.Find("Ground").transform;
            outPoint = GameObject.Find("Out").transform;
            leftPoint = GameObject.Find("MoveLeft").transform;
            rightPoint = GameObject.Find("MoveRight").transform;
            thisTransform = transform;
            // The fall uses the BranchDrag speed, while the walk to the edge uses moveSpeed.
            speed = GetComponent<BranchDrag>().speed;
            // A separate source plays the fall-start clip so that it can be stopped on landing;
            // the landing sound goes through the clip manager.
            audioSourse = gameObject.AddComponent<AudioSource>();
            audioSourse.volume = audioClipManager.GetAudioClipVolumeByName("caterpilow_fall_start");
            audioSourse.clip = audioClipManager.GetAudioClipByName("caterpilow_fall_start");
        }

        void OnTouch() {
            // A touch sets the Hang pose only in autoplay mode.
            if (!GlobalSettings.autoplay) {
                return;
            }
            animator.SetBool("Hang", true);
        }

        // Update is called once per frame
        void Update () {

            if (fall) {
                Vector3 dir = (target - transform.position).normalized;
                transform.Translate(dir * speed * Time.deltaTime);

                // The landing check uses y alone, so the caterpillar must come within 0.5 of the
                // target height.
                if(Mathf.Abs(thisTransform.position.y - target.y) < threshold) {
                    fall = false;
                    GetComponent<BranchDrag>().enabled = true;

					animator.SetBool ("Hang", false );
					animator.SetTrigger("Move");

                    Sorting("s0");
                    IncrimentSortingOrder();

                    Transform dest = null;
                    // The walk direction comes from world x. A landing at x = 2 walks to
                    // MoveRight, while x = -1 or exactly 0 walks to MoveLeft. moveInvers swaps the
                    // x scale sign used for each side.
                    if(thisTransform.position.x > 0) {
                        dest = rightPoint;
                        thisTransform.localScale = new Vector3(moveInvers ? -1 : 1, 1f, 1f);
                    } else {
                        dest = leftPoint;
                         thisTransform.localScale = new Vector3(moveInvers ? 1 : -1, 1f, 1f);
                    }
                    // The walk keeps the landing height and depth and changes only x.
                    target = new Vector3(dest.position.x, thisTransform.position.y, thisTransform.position.z);
                    moveEdge = true;
                    audioSourse.Stop();
                    audioClipManager.PlayAudio("caterpilow_fall_end", 0, false, string.Empty);
				}

            }

            if (moveEdge) {
                Vector3 dir = (target - transform.position).normalized;
                transform.Translate(dir * moveSpeed * Time.deltaTime);

                if (Mathf.Abs(thisTransform.position.x - target.x) < threshold) {
                    Debug.Log(string.Format("{0} Destoy on edge. color {1}", name, color));
                    // Destroy takes effect at the end of the frame, so the calls below still run.
                    // The spawn point is freed before SpawnCat so that the same point can be
                    // refilled.
                    Destroy(gameObject);
                    night.RemoveColor(color);
                    spawn.SetBusyToSpawn(spawnName);
                    spawn.SpawnCat();
                }
            }

        }

        void OnDragEndFinish(GameObject obj) {
            // Drag events are broadcast for every dragged object, so each handler ignores objects
            // other than this caterpillar.
            if (obj != gameObject) {
                return;
            }
            Debug.Log(string.Format("{0}.{1} OnDragEndFinish", transform.name, color));
            night.RemoveColor(color);
            Destroy(gameObject);
        }

        void OnDragStart(GameObject obj) {
            if (obj != gameObject) {
                return;
            }
            // BranchDrag stays off during the fall and is turned back on at landing.
            GetComponent<BranchDrag>().enabled = false;

            Transform dest;
            // Inside the foreground the target is Out and the sorting layer is left unchanged;
            // otherwise the caterpillar falls to Ground on layer s5.
            if (thisOut) {
                dest = outPoint;
            } else {
                dest = groundPoint;
                Sorting("s5");
            }

            if(dest == null ) {
                Debug.LogError("Game Object 'Ground' or 'Out' no found");
            }

            // The target keeps the current x and uses z 0; the fall stops on y alone.
            target = new Vector3(thisTransform.position.x, dest.position.y, 0);
            fall = true;
            audioSourse.Play();
            currentDragCat = null;
        }

        void OnDragEnd(GameObject obj) {
            if (obj != gameObject) {
                return;
            }
			animator.SetBool ("Hang", false );

            Sorting("s3");
            currentDragCat = null;
            // Outside autoplay, the fall-start clip begins when the drag ends.
            if (!GlobalSettings.autoplay) {
                audioSourse.Play();
            }
        }

        void OnDragStay(GameObject obj) {
            if (obj != gameObject) {
                return;
            }
			animator.SetBool ("Hang", true );
            Sorting("Top");
            moveEdge = false;
            // While held, the facing is reset and moveEdge is cleared, so a walk that is under way
            // stops.
            thisTransform.localScale = new Vector3(1, 1f, 1f);
            currentDragCat = this;
        }

        /// <summary>
        /// Сделать так, чтобы одна гусеница всегда была сверху
        /// </summary>
        private void IncrimentSortingOrder()
        {
            // GetComponentsInChildren also returns this object's own renderer, so the loop skips
            // it and raises it once below. For example, with orderIncr at 10, orders 5 and 7
            // become 15 and 17, and the next landing caterpillar adds 20.
            SpriteRenderer[] sprRend = GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer spRend in sprRend) {
                // Its own renderer is bumped below, once.
                if (spRend.gameObject == gameObject)
                    continue;
                spRend.sortingOrder += orderIncr;
            }
            SpriteRenderer spr = GetComponent<SpriteRenderer>();
            spr.sortingOrder += orderIncr;

            orderIncr += 10;
            if (orderIncr > 32000)
            {
                orderIncr = 0;
            }


        }


        /// <summary>
        /// Назначает сортинг по переданному string на патенты и на себя (на все sprite_renderer)
        /// </summary>
        /// <param name="layer">Layer.</param>
        public void Sorting(string layer)
        {
            // This also covers the object's own renderer, so the line after the loop sets that
            // renderer to the same layer again.
            SpriteRenderer[] rendParent = GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer rend in rendParent)
            {
                rend.sortingLayerName = layer;
            }

            GetComponent<SpriteRenderer>().sortingLayerName = layer;
        }

        void OnTriggerEnter2D(Collider2D coll) {
            // Only a collider on an object named foreground toggles thisOut.
            if (coll.gameObject.name == "foreground")
            {
                thisOut = true;
            }
        }

        void OnTriggerExit2D(Collider2D coll)
        {
            if (coll.gameObject.name == "foreground")
            {
                thisOut = false;
            }
        }

        void OnDestroy() {
            // Removes the four handlers from the shared DragEvent so that a destroyed caterpillar
            // is no longer called.
            if (drEvent != null) {
                drEvent.DragStay -= OnDragStay;
                drEvent.DragStart -= OnDragStart;
                drEvent.DragEnd -= OnDragEnd;
                drEvent.DragEndFinish -= OnDragEndFinish;
            }
        }
    }
}
