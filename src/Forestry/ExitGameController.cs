/*
 * Exit confirmation dialog whose button quits the application.
 */
using UnityEngine;
using Telravo;

namespace Forestry
{
		public class ExitGameController : DialogWindowsController
		{
				public void ExitGameButton ()
				{
						Application.Quit ();
				}

		}
}
