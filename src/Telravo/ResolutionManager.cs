using UnityEngine;

namespace Telravo
{
	public class ResolutionManager : Singleton<ResolutionManager>
	{
		/// <summary>
		/// World units per screen pixel of the main camera.
		/// </summary>
		public float unitInPixel
		{
			get
			{
				Camera camera = Camera.main;
				return camera.orthographicSize * 2 / camera.pixelHeight;
			}
		}
	}
}
