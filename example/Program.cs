/*
 * Builds the first scene through Host, then runs eight seconds of frames in 1/60 s steps, during
 * which each new fade-in gets its end event. It then prints the state the run reached: the active
 * scene, the menu GUI, music, language, purchase state and whether the fade-out began.
 */
using Forestry;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Forestry.Example
{
	/// <summary>
	/// Starts the game on the engine stand-in and runs it to the main menu.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			var loader = Host.FirstScene();
			Host.Run(8f);

			var fadeOut = GameObject.Find("FadeOut(Clone)");
			System.Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
			System.Console.WriteLine("Main menu GUI: " + (Object.FindObjectOfType<MainMenuGUIController>() != null));
			System.Console.WriteLine("Music playing: " + AudioController.Instance.mainAudioSource.isPlaying);
			System.Console.WriteLine("Menu language: " + Telravo.LocalizationManager.location);
			System.Console.WriteLine("Full game: " + GameManager.Instance.IsFullGame() + ", price " + GameManager.Instance.GetPriceAndCurrency());
			System.Console.WriteLine("Fade-out started: " + (fadeOut != null && fadeOut.GetComponent<Animator>().GetBool("Show")));
		}
	}
}
