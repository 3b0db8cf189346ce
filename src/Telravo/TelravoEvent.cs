/*
 * Wraps UnityEvent for zero to four argument types under one name, adding no members.
 */
using UnityEngine.Events;

namespace Telravo
{
	public class TelravoEvent : UnityEvent
	{ }
	public class TelravoEvent<T> : UnityEvent<T>
	{ }
	public class TelravoEvent<T, K> : UnityEvent<T, K>
	{ }
	public class TelravoEvent<T, K, D> : UnityEvent<T, K, D>
	{ }
	public class TelravoEvent<T, K, D, E> : UnityEvent<T, K, D, E>
	{ }
}
