/*
 * A falling honey blob. When its animation raises "EndFall" it reports to the hive, stops
 * animating and destroys itself. The events come from the ObjectController on the animator's
 * object, which need not be this object.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class Blob : MonoBehaviour 
	{
		public Animator animator;
		private BeeHive_Controller beehive;

		
		void Start () 
		{
			beehive = FindObjectOfType<BeeHive_Controller>();
			animator.GetComponent<ObjectController> ().AnimationEvent += OnAnimationEvent;
		}

		void OnAnimationEvent(string param)
		{
			if (param == "EndFall")
			{
				beehive.OnBlob();
				// The animator is disabled before destruction so that no further events reach
				// OnBlob from this blob.
				animator.enabled = false;
				Destroy(gameObject);
				return; 
			}
			Debug.LogWarning(param + " не поддерживается");
		}

		void OnDestroy()
		{
			if (animator != null)
			{
				animator.GetComponent<ObjectController> ().AnimationEvent -= OnAnimationEvent;
			}
		}
	}
}
