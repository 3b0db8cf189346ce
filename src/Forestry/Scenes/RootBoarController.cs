/*
 * Counts AddRoot calls and calls boar.Joy once, when the count reaches exactly five.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class RootBoarController:MonoBehaviour
	{
		public BoarRootController boar;
		private int currentRootCount;
		private int rootCount = 5;
		internal void AddRoot ()
		{
			currentRootCount ++;
			if( currentRootCount == rootCount )
			{
				boar.Joy ();
			}
		}
	}
}
