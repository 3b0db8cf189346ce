/*
 * Fills the honey jar in stages. Each blobEnd from the hive shows the next stage sprite and moves
 * the splash object to the matching posY height, keeping its starting x. posY must have at least
 * as many entries as stageSprite.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class HoneyJar : MonoBehaviour
	{
		[System.Serializable]
		public class Vsplesk
		{
			public GameObject obj;
			public float[] posY;
			/// <summary>
			/// Filled in Start from the splash object's starting local position. It is not saved
			/// with the scene.
			/// </summary>
			[System.NonSerialized] public Vector3 cPos;
		}

		public Sprite[] stageSprite;
		public Vsplesk vsplesk;
		private int spriteIndex;
		private SpriteRenderer sprite;
		private BeeHive_Controller beehive;
		
		void Start ()
		{
			beehive = FindObjectOfType<BeeHive_Controller>();
			beehive.blobEnd += OnBlobEnd;
			sprite = GetComponent<SpriteRenderer>();
			vsplesk.cPos = vsplesk.obj.transform.localPosition;
		}
		
		void OnBlobEnd()
		{
			sprite.sprite = stageSprite[spriteIndex];
			vsplesk.obj.transform.localPosition = 
				new Vector3(vsplesk.cPos.x, vsplesk.posY[spriteIndex], 0);
			spriteIndex++;
			// The index stops at the last stage, so later blobs keep showing the final sprite and
			// height.
			if (spriteIndex > stageSprite.Length-1)
			{
				spriteIndex = stageSprite.Length-1;
			}
		}

		void OnDestroy()
		{
			if (beehive != null)
			{
				beehive.blobEnd -= OnBlobEnd;
			}
		}
	}
}
