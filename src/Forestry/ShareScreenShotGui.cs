/*
 * Dialog that captures a screenshot while the main camera renders only the chosen layers, then
 * shows the capture in an image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Forestry
{
	public class ShareScreenShotGui : DialogWindowsController
	{
		public Image scrennContent;
		public LayerMask cullingMaskForScreen;
		LayerMask cameraCullingMask;

		protected override void Start()
		{
			// The camera's mask is saved here and restored in the callback, so only the capture
			// uses the reduced layers.
			cameraCullingMask = Camera.main.cullingMask;
			Camera.main.cullingMask = cullingMaskForScreen;
			base.Start();
			Telravo.Singleton<Telravo.ScreenShot>.Instance.CreatScreenShot(CallbackScreenShot);
		}

		public void CallbackScreenShot()
		{
			Texture2D tex = Telravo.Singleton<Telravo.ScreenShot>.Instance.screenshot;
			Camera.main.cullingMask = cameraCullingMask;
			scrennContent.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(.5f, .5f), 100);
			// Height is fixed at 300 and width keeps the aspect ratio in integer math: a 1920 by
			// 1080 capture gives 1920*300/1080 = 533.
			scrennContent.rectTransform.sizeDelta = new Vector2((tex.width * 300 / tex.height), 300);
		}

		public void ShareScreenShotButton()
		{
		}

		public void SaveScreenShotButton()
		{
		}
	}
}
