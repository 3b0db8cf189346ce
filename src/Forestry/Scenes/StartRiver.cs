/*
 * Tracks the river fishing round. Each caught fish decrements fishCount and spawns the completion
 * effect when an FXController exists. The last fish plays the bear's joy and sets end, which
 * switches the bear's taps to reactions. Splash1Creat spawns the splash prefab with the given id
 * at the fish's x, keeping the prefab's own y and a z of zero, and logs an error for a bad id.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class StartRiver : MonoBehaviour
    {

        [HideInInspector]
        public bool end;

        public FishController[] fishes;

        [HideInInspector]
        public int fishCount = 6;
        public BeerControllerRiver beer;
        public GameObject[] splash1;
        public GameObject waveBucket;
        public Transform completeTarget;

        private FXController fx;

        // Use this for initialization
        void Start()
        {
            fx = FindObjectOfType<FXController>();
        }


        public void CaughtFish()
        {
            fishCount--;
            if (fishCount == 0)
            {
                beer.PlayJoy();
                end = true;
            }

            if (fx)
            {
                fx.CreatCompleteFx(completeTarget.position);
            }
        }

        public void Splash1Creat(Vector3 pos, int id)
        {
            try
            {
                Instantiate(splash1[id],
                new Vector3(pos.x, splash1[id].transform.position.y, 0), Quaternion.identity);
            }
            catch
            {
                Debug.LogError("Splash with ID:" + id + " not found");
            }
        }
    }
}
