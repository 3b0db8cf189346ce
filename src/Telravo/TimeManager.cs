using UnityEngine;

namespace Telravo
{
	/// <summary>
	/// Game time and the screen's sleep for the whole game; it outlives scene loads.
	/// </summary>
	public class TimeManager : Singleton<TimeManager>
	{
		private float timeScale = 1;

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		/// <summary>
		/// A pause stops game time; the end of a pause brings back the scale it stopped.
		/// </summary>
		public void Pause(bool pause)
		{
			if (pause)
			{
				if (Time.timeScale != 0)
				{
					timeScale = Time.timeScale;
				}
				Time.timeScale = 0;
			}
			else
			{
				Time.timeScale = timeScale;
			}
		}

		/// <summary>
		/// SleepTimeout.NeverSleep (-1) keeps the screen on; SleepTimeout.SystemSetting gives it back
		/// to the device.
		/// </summary>
		public void SetSleepTimeOut(int timeout)
		{
			Screen.sleepTimeout = timeout;
		}
	}
}
