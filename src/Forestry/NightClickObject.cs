/*
 * Drives the Animator's Night float from the scene's SpriteSwitchEvent: it sets 1 on "night" and 0
 * on "day", and any other switch name leaves it unchanged.
 */
using UnityEngine;

namespace Forestry
{
	public class NightClickObject : MonoBehaviour
	{
		private SpriteSwitchEvent sprSwitchEvent;

		// Use this for initialization
		void Start () {
			sprSwitchEvent = FindObjectOfType<SpriteSwitchEvent> ();
			sprSwitchEvent.Switch += OnSwitch;

		}
		
		void OnSwitch (string name)
		{
			if (name == "night") {
				GetComponent<Animator> ().SetFloat ("Night", 1);
			}
			if (name == "day")
				GetComponent<Animator>().SetFloat("Night",0);
		}

		void OnDestroy ()
		{
			if (sprSwitchEvent != null) {
				sprSwitchEvent.Switch -= OnSwitch;
			}
		}
	}

}
