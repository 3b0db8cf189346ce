/*
 * Keeps a set of spawn points, each with caterpillar prefabs and a busy flag. SpawnCat is skipped
 * in autoplay. Otherwise it marks every free point busy, picks one of the first three prefabs at
 * random and registers its color with the night controller at once. After a delay of 0.7 to 1
 * times spawnDelay, the prefab is instantiated and receives endPos and the point's name.
 * SetBusyToSpawn frees a point by name. The bot path spawns a chosen prefab at a chosen point
 * without changing busy or colors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Forestry.Scenes {
    public class CaterpillerSpawn : MonoBehaviour, IBot {

        [System.Serializable]
        public class CaterpillerSpawnPoint {

            public CaterllarDrag[] cat;
            /// <summary>
            /// Имя точки спауна
            /// </summary>
            public string name;

            internal bool busy;
        }
        public CaterpillerSpawnPoint[] points;
        ///Конечные координаты на которые будет передвигаться гусениц
        public Transform endPos;
        NightForestController night;
        public int caterpillerCount = 3;
        public float spawnDelay = 1.3f;


		void Start () {
			night = FindObjectOfType<NightForestController>();
		}

        /// <summary>
        /// Если куда-то ушла гусеница то создает новую на пустое место (растоновка)
        /// </summary>
        public void SpawnCat() {
            if (GlobalSettings.autoplay) {
                return;
            }
            foreach(CaterpillerSpawnPoint point in points) {
                if (!point.busy) {
                    point.busy = true;
                    // The int overload excludes its upper bound, so only indices 0 to 2 are
                    // picked, and cat needs at least three entries.
                    int rand = Random.Range(0, 3);
                    StartCoroutine(DelayToCreatCat(point, rand));
                    night.AddColor(point.cat[rand].color);
                }
            }
        }

        public void SpawnCatBot(int point, int cat) {
            StartCoroutine(DelayToCreatCat(points[point], cat));
        }

        public void Delegate(string[] args) {
            SpawnCatBot(int.Parse(args[0]), int.Parse(args[1]));
        }

        IEnumerator DelayToCreatCat(CaterpillerSpawnPoint spawn, int id) {
            // With spawnDelay at 1.3, the wait falls between 0.91 and 1.3 seconds.
            yield return new WaitForSeconds(Random.Range(0.7f, 1f) * spawnDelay);
            GameObject caterpillar = Instantiate(spawn.cat[id].gameObject);
            caterpillar.GetComponent<BranchDrag>().endPos = endPos;
            caterpillar.GetComponent<CaterllarDrag>().spawnName = spawn.name;
        }

        public void SetBusyToSpawn(string name) {
            foreach (CaterpillerSpawnPoint point in points)
            {
                if (point.name == name) {
                    point.busy = false;
                }
            }
        }
    }
}
