/*
 * Reports whether an animator layer is currently playing a clip with the given name, by scanning
 * that layer's current clip infos and stopping at the first match.
 */
using UnityEngine;

namespace Forestry
{
	public static class AnimationController
	{
		public static bool CurrentAnimation(Animator animator, string nameAnimation, int layer = 0)
		{
			bool result = false;
			AnimatorClipInfo[] clips = animator.GetCurrentAnimatorClipInfo(layer);
			foreach (AnimatorClipInfo c in clips)
			{
				if (c.clip.name == nameAnimation)
				{
					result = true;
					break;
				}
			}
			return result;
		}
	}
}
