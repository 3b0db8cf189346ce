using Telravo;
using UnityEngine;

namespace Forestry
{
	/// <summary>
	/// Switches the scene's look ("night", "day", "Red"): every SpriteSwitch that has a sprite
	/// for the key shows it, the others their default, and Switch tells the rest of the scene.
	/// </summary>
	public class SpriteSwitchEvent : MonoBehaviour
	{
		public delegate void Messager(string key);

		public event Messager Switch;

		public void OnSwitch(string key)
		{
			foreach (SpriteSwitch s in FindObjectsOfType<SpriteSwitch>())
			{
				if (s.sprite_collection.ContainsKey(key))
				{
					s.SwichSprite(key);
				}
				else
				{
					s.SwitchToDefault();
				}
			}
			if (Switch != null)
			{
				Switch(key);
			}
		}
	}
}
