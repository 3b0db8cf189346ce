/*
 * Coordinates a beaver, bucket, gutter, water and fish through one animation-event handler. Each
 * of their ObjectControllers is subscribed in Start and unsubscribed in OnDestroy, and events are
 * told apart by their string name. The events chain the scene: VederkoEndSpill and WaterEnd start
 * the gutter, WaterEnd also shows the waves and jumping fish, and BeaverJoy fills the water bucket
 * step by step. Touching the bucket clears the hint and stops the beaver's extra idle, and the end
 * of the bucket's action registers the Bucket hint and enables that idle again.
 */
namespace Forestry.Scenes
{
    using System;
    using UnityEngine;

    public class BarrageDenController : MonoBehaviour
    {
        public GameObject gutter;
        public GameObject vederko;
        public GameObject beaver;
        public GameObject waterBucket;
        public GameObject waves;
        public GameObject blob;
        public Transform completeTarget;
        /// <summary>
        /// The chance, from 0 to 1, that an IdleRandome event plays the beaver's Idle2 animation
        /// while beaverIdle2 is set.
        /// </summary>
        public float BeaverIdle2Randome = 0.3f;
        [NonSerialized]
        public bool beaverIdle2;
        private ObjectController _beaver;
        private ObjectController _vederko;
        private ObjectController _gutter;

        public GameObject fish_jump1;
        public GameObject water;

        private ObjectController _water;
        private ObjectController _fish_jump1;
        /// <summary>
        /// Counts BeaverJoy events starting at 1 and picks the waterBucket trigger w1, w2 or w3 in
        /// turn.
        /// </summary>
        private int w = 1;
        private Help help;

        private void OnAnimationEvent(string param)
        {
            if (param == "IdleRandome")
            {
                if (beaverIdle2)
                {
                    // Random.value lies in [0, 1], so with the default 0.3 about three idles in
                    // ten play Idle2. Each of those also spawns a copy of the blob prefab.
                    if (UnityEngine.Random.value < BeaverIdle2Randome)
                    {
                        beaver.GetComponent<Animator>().SetTrigger("Idle2");
                        Instantiate(blob);
                    }
                }

            }
            else if (param == "VederkoAction")
            {
                vederko.GetComponent<Animator>().SetTrigger("Action");
            }
            else if (param == "BeaverJoy")
            {
                // The first two fills replay the bucket animation. The third plays Joy and
                // disables touching the bucket, which ends the filling.
                if (w == 1 || w == 2)
                {
                    beaver.GetComponent<Animator>().SetTrigger("Bucket1");
                }
                if (w == 3)
                {
                    beaver.GetComponent<Animator>().SetTrigger("Joy");
                    vederko.GetComponent<VederkoTouch>().touchEnb = false;

                }
                waterBucket.GetComponent<Animator>().SetTrigger("w" + w);
                w++;
            }
            else if (param == "VederkoEndSpill")
            {
                gutter.GetComponent<Animator>().SetTrigger("Action");
            }
            else if (param == "BeaverStart")
            {
                beaver.GetComponent<Animator>().SetTrigger("Start");

            }
            else if (param == "WaterEnd")
            {
                gutter.GetComponent<Animator>().SetTrigger("Action");
                waves.SetActive(true);
                fish_jump1.gameObject.SetActive(true);
            }
            else if (param == "VederkoTouch")
            {
                // Touching the bucket clears the current hint; the Bucket hint is registered again
                // only when the bucket's action ends.
                help.Break(string.Empty);
                beaverIdle2 = false;
            }
            else if (param == "VederkoActionEnd")
            {

                help.RegisterHelp("Bucket", true, false, false);
                beaverIdle2 = true;
            }
            else if (param == "FishPlayJump")
            {
                // Roughly 40 percent of FishPlayJump events make the fish jump.
                if (UnityEngine.Random.value < 0.4)
                {
                    fish_jump1.GetComponent<Animator>().SetTrigger("Jump");
                }
            }
            else
            {
                Debug.LogWarning(param + " не поддерживается");
            }
        }

        private void OnDestroy()
        {
            if (_beaver != null)
            {
                _beaver.AnimationEvent -= OnAnimationEvent;
            }
            if (_vederko != null)
            {
                _vederko.AnimationEvent -= OnAnimationEvent;
            }
            if (_gutter != null)
            {
                _gutter.AnimationEvent -= OnAnimationEvent;
            }
            if (_water != null)
            {
                _water.AnimationEvent -= OnAnimationEvent;
            }
            if (_fish_jump1 != null)
            {
                _fish_jump1.AnimationEvent -= OnAnimationEvent;
            }
        }

        private void Start()
        {
            help = FindObjectOfType<Help>();
            _beaver = beaver.GetComponent<ObjectController>();
            _beaver.AnimationEvent += OnAnimationEvent;
            _vederko = vederko.GetComponent<ObjectController>();
            _vederko.AnimationEvent += OnAnimationEvent;
            _gutter = gutter.GetComponent<ObjectController>();
            _gutter.AnimationEvent += OnAnimationEvent;

            _water = water.GetComponent<ObjectController>();
            _water.AnimationEvent += OnAnimationEvent;
            _fish_jump1 = fish_jump1.GetComponent<ObjectController>();
            _fish_jump1.AnimationEvent += OnAnimationEvent;
        }
    }
}
