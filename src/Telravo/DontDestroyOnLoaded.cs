/*
 * Keeps the attached game object alive across scene loads.
 */
using UnityEngine;

namespace Telravo
{
	public class DontDestroyOnLoaded : MonoBehaviour
	{
		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
