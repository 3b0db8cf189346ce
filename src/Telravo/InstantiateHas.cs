/*
 * Plain data holder grouping a prefab, its instance, a target Vector3, a Hashtable, a name and a
 * GameObject callback.
 */
using System.Collections;

using UnityEngine;

namespace Telravo
{
	public class InstantiateHas
    {
        public Vector3 target;

        public GameObject prefab;
        public GameObject instace;

        public Hashtable has;

        public string name;

        public Delegates.ActionT1<GameObject> onCreatCallback;
    }
}
