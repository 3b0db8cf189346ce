using UnityEngine;

namespace Telravo
{
	/// <summary>
	/// <para>Singleton of MonoBehaviourComponent.</para>
	/// <para>No need to add manually to scene. It is created automatically when the singleton is called the first time.</para>
	/// <para>It will find itself from scene first. If it does not exist, a new GameObject with the component is created.</para>
	/// </summary>
	/// <typeparam name="T">Frome T of MonoBehaviour</typeparam>
	[AddComponentMenu("")]
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		public static bool applicationIsQuitting = false;
    public static bool onScene = false;

    private static T _instance = null;
    public static T Instance
    {
      get
      {
        // Once quitting has started no new instance is searched for or created, so the getter may
        // return null during shutdown.
        if (_instance == null && !applicationIsQuitting)
        {
            // A component already in the scene is preferred over creating one; onScene records
            // that case.
            _instance = FindObjectOfType (typeof(T)) as T;
            if (_instance == null)
            {
              var singleton = new GameObject();
              _instance = singleton.AddComponent<T>();
              singleton.name = "(singleton) "+ typeof(T).ToString();
            }
						else
							onScene = true;
        }
        return _instance;
      }
    }

    /// <summary>
    /// Set on quit so objects destroyed afterwards do not recreate the singleton through Instance.
    /// </summary>
    void OnApplicationQuit()
		{
			applicationIsQuitting = true;
    }
  }
}
