using UnityEngine;

namespace Telravo
{
	/// <summary>
	/// A behaviour that TouchController reaches when a touch begins or ends on its collider.
	/// </summary>
	public interface ITouch2D
	{
		void OnTouchBegin(Vector2 inputPos);
		void OnTouchEnded(Vector2 inputPos);
		GameObject GetObject();
	}

	/// <summary>
	/// A behaviour that TouchController drags from a touch begun on its collider to the release.
	/// </summary>
	public interface IDrag2D
	{
		void OnDrag(Vector2 inputPos);
		void OnDragEnded(Vector2 inputPos);
		GameObject GetObject();
	}
}
