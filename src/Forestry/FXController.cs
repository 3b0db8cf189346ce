using Telravo;
using UnityEngine;

namespace Forestry
{
	/// <summary>
	/// The level's effects, in each level scene.
	/// </summary>
	public class FXController : MonoBehaviour
	{
		/// <summary>
		/// The complete effect (stars, snowflakes).
		/// </summary>
		public GameObject completeFxPrefab;

		public void CreatCompleteFx(Vector3 position)
		{
			if (completeFxPrefab != null)
			{
				Instantiate(completeFxPrefab, position, Quaternion.identity);
			}
		}

		/// <summary>
		/// The end of the level for a player: it is counted done and the level-down overlay opens.
		/// </summary>
		public void CreatLevelDownAnimation()
		{
			Singleton<LevelController>.Instance.IncrimentComplete();
			Singleton<GuiManager>.Instance.GetLevelDown();
		}
	}
}
