/*
 * Base for dialog windows: Start binds the device back button to BackButton, which plays the
 * Animator's Hide trigger.
 */
using UnityEngine;
using Telravo;

namespace Forestry
{
		[RequireComponent(typeof (Animator))]
		public class DialogWindowsController : MonoBehaviour
		{
				protected virtual void Start ()
				{
						Singleton<BackButtonController>.Instance.DeterminateButton (BackButton, gameObject, false);
				}
				
				public virtual void BackButton ()
				{
						GetComponent <Animator> ().SetTrigger ("Hide");
				}
		}
}
