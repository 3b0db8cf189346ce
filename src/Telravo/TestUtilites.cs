/*
 * Reports whether a sprite's bounds, times 100 and floored, equal x and y; a null sprite always
 * passes.
 */
using UnityEngine;

namespace Telravo
{
	public static class TestUtilites
	{
		public static bool TestSpriteForSize(int x, int y, Sprite sprite)
		{
      if (sprite == null)
      {
        return true;
      }
			return (Mathf.FloorToInt(sprite.bounds.size.x * 100) == x && Mathf.FloorToInt(sprite.bounds.size.y * 100) == y);
		}
	}
}
