/*
 * Moves a transform along a quadratic Bezier curve over successive frames. StartTween stores the
 * three control points and resets progress, and each later StepTween call advances the normalized
 * time, passes it through the supplied easing function and places the target on the curve.
 */
using UnityEngine;

namespace Forestry
{
	public class BezierTween
	{

		public delegate double Ease(double a, double b, double c, double d);

		Vector3 p0;
		Vector3 p1;
		Vector3 p2;
		Transform target;
		float time;
		bool _loop;
		float _speed = 1;
		Ease _ease;

		public BezierTween(Transform t, Ease ease)
		{
			target = t;
			_ease = ease;
		}

		public void StartTween(Vector3 t0, Vector3 t1, Vector3 t2, float speed = 1, bool loop = false)
		{
			p0 = t0;
			p1 = t1;
			p2 = t2;
			float distance = Vector3.Distance(p0, p1) + Vector3.Distance(p1, p2);
			// Progress is scaled by the length of the control polygon so the travel speed stays
			// roughly even: points 4 and 6 units apart with speed 1 give 0.1 per second, so about
			// 10 seconds.
			_speed = (1 / distance) * speed;
			_loop = loop;
			time = 0;
		}

		/// <summary>
		/// Выполняет функцию
		/// </summary>
		/// <returns><c>true</c>, если закончил, <c>false</c> - продолжает работу.</returns>
		public bool StepTween(bool enable = true)
		{
			if (!enable)
			{
				return false;
			}
			time += Time.deltaTime * _speed;
			time = Mathf.Clamp01(time);
			// The easing function is called with start 0, change 1 and duration 1, so it maps
			// clamped time to an eased fraction.
			float easTime = (float)_ease(time, 0, 1, 1);
			target.position = GetQuadBezierPoint(p0, p1, p2, easTime);
			if (time >= 1 && _loop)
			{
				time = 0;
			}
			return time >= 1 && !_loop;
		}

		Vector3 GetQuadBezierPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t)
		{
			float rt = 1 - t;
			return rt * rt * p0 + 2 * rt * t * p1 + t * t * p2;
		}
	}
}
