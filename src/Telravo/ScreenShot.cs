/*
 * Copies the main camera's pixels into a texture once the frame has rendered, then invokes the
 * callback passed to CreatScreenShot; the result stays in screenshot.
 */
using UnityEngine;
using System.Collections;

namespace Telravo
{
	public class ScreenShot : Singleton<ScreenShot>
	{
    public delegate void Callback();

		private Callback callback;

		public Texture2D screenshot { get; private set; }

		public ScreenShot()
		{
		}

		public void CreatScreenShot(Callback callback)
		{
			this.callback = callback;
			StartCoroutine(WaitForEndOfFrameDelay());
    }

    private IEnumerator WaitForEndOfFrameDelay()
    {
      yield return new WaitForEndOfFrame();

			screenshot = new Texture2D(Camera.main.pixelWidth, Camera.main.pixelHeight, TextureFormat.RGB24, false);
			// Centres the read rectangle: a 1920-wide screen with an 1800-pixel camera reads from
			// x = 60.
			screenshot.ReadPixels(new Rect((Screen.width - Camera.main.pixelWidth) / 2, (Screen.height - Camera.main.pixelHeight) / 2,  Camera.main.pixelWidth, Camera.main.pixelHeight), 0, 0);
			screenshot.Apply();

			Console.Log("Creat ScreenShot");
			callback();

		}
  }
}
