using UnityEngine;

namespace Forestry
{
	/// <summary>
	/// Turns off the Renderer at start, so the object is visible in the editor only.
	/// </summary>
	public class HideOnPlay : MonoBehaviour
	{
		// Use this for initialization
		void Start () {
			this.GetComponent<Renderer>().enabled = false;
		}
	}

}
