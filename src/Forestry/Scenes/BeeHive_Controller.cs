/*
 * Spawns the bee swarm and counts the honey blobs that land. CreatBee raises the static attack
 * flag shared by all bees and starts a chain of coroutines that adds one bee per interval until
 * numberBee exist, then lowers the flag. Because bees only start an attack while the flag is
 * false, none attacks during spawning. OnBlob is called by each landed blob: it raises blobEnd
 * and, once blobNumber blobs have landed, tells the bear to rejoice.
 */
using UnityEngine;
using System.Collections;

namespace Forestry.Scenes
{
	public class BeeHive_Controller : MonoBehaviour
	{
		public delegate void Messager();
		public event Messager blobEnd;

		public GameObject bee;
		public Transform spawnPoint;
		public Transform completeTarget;
		public int numberBee = 5;
		public float timeCreatBee = .35f;
		public int blobNumber = 13;
		
		/// <summary>
		/// Counts spawned bees; it is never reset, so a second CreatBee call adds no more bees and
		/// only toggles the attack flag.
		/// </summary>
		private int beeCount;
		private FXController fx;
		private Bear_BeeHiveController bear;
		private int blobTotal;

		void Start ()
		{
			bear = FindObjectOfType<Bear_BeeHiveController>();
			fx = FindObjectOfType<FXController>();
		}

		public void CreatBee()
		{
			StartCoroutine(CreatBeeTime());
			RandomBezierController.attack = true;
		}

		IEnumerator CreatBeeTime()
		{
			// Each run waits and then starts the next run. With the defaults (5 bees, 0.35 s),
			// bees appear at 0.35 s to 1.75 s, and the sixth wait ends at 2.1 s and lowers the
			// flag.
			yield return new WaitForSeconds(timeCreatBee);
			if (beeCount < numberBee)
			{
				GameObject newBee = Instantiate(bee, spawnPoint.position, Quaternion.identity);
				// Each bee gets its own sorting layer, "s0", "s1" and so on, so those layers must
				// exist in the project.
				newBee.GetComponent<RandomBezierController>().Sorting("s" + beeCount);
				newBee.name += beeCount;
				beeCount++;
				StartCoroutine(CreatBeeTime());
			}
			else
			{
				RandomBezierController.attack = false;
			}
		}

		public void OnBlob()
		{
			if (blobEnd != null)
			{
				blobEnd();
			}

			blobTotal++;
			// The test uses >=, so bear.Joy runs again for every blob after the threshold.
			if (blobTotal >= blobNumber)
			{
				bear.Joy();
			}
			
			if (fx)
				fx.CreatCompleteFx(completeTarget.position);
		}
	}
}
