/*
 * A MonoBehaviour whose Start and Update both do nothing.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class SwampController:MonoBehaviour
	{
		private void Start ()
		{
		}

		private void Update ()
		{
		}
	}
}
