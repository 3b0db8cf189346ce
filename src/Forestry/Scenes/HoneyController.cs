/*
 * Grows a honey drop each time AddHoney is called, in this scene from the bear's animation events,
 * and releases it as a blob when it is full. After each release the drop returns to 0.1 scale and
 * becomes fully transparent again.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class HoneyController : MonoBehaviour 
	{
		public GameObject blob;
		public float scaleSpeed = 0.1f;
		public float alphaSpeed = 0.1f;
		private SpriteRenderer sprite;
		
		private void Start () 
		{
			sprite = GetComponent<SpriteRenderer>();
			StartHoney();
		}

		private void Update () 
		{

		}

		public void StartHoney()
		{
			transform.localScale = new Vector3(0.1f, 0.1f, 1f);
			sprite.color = new Color(1, 1, 1, 0);
		}

		public void AddHoney()
		{
			transform.localScale += new Vector3(scaleSpeed, scaleSpeed, 0);
			sprite.color = new Color(1, 1, 1, sprite.color.a + alphaSpeed);
		
			// With the defaults, scale starts at 0.1 and rises 0.1 per call, so it reaches 1 after
			// about nine calls. At that point a blob is spawned at the drop's position and the
			// drop resets.
			if (transform.localScale.x >= 1)
			{
				Instantiate(blob,transform.position,Quaternion.identity);
				StartHoney();
			}
		}
	}
}
