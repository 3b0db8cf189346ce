/*
 * Rating dialog whose button opens the game's store page.
 */
using UnityEngine;
using Telravo;

namespace Forestry
{
		public class RateUpController : DialogWindowsController
		{
				public void RateUpButton ()
				{
						Application.OpenURL ("https://play.google.com/store/apps/details?id=com.ingamestudio.forestry");
				}
		}
}
