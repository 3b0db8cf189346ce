using System.Collections.Generic;
using UnityEngine;

namespace Telravo
{
	public class MonoBehaviourExtend : MonoBehaviour
    {
        /// <summary>
        /// ACESS to Interface Component
        /// </summary>
        public I GetInterfaceComponent<I>() where I : class
        {
            return GetComponent(typeof(I)) as I;
        }

        /// <summary>
        /// ACESS to Interface Components
        /// </summary>
        public List<I> GetInterfaceComponents<I>() where I : class
        {
            MonoBehaviour[] monoBehaviours = GetComponents<MonoBehaviour>();

            return GetInterfaceMonoBehaviourArray<I>(monoBehaviours);
        }

        /// <summary>
        /// ACESS to Interface ComponentInChildren
        /// </summary>
        public I GetInterfaceComponentInChildren<I>() where I : class
        {
            return GetComponentInChildren(typeof(I)) as I;
        }

        /// <summary>
        /// ACESS to Interface ComponentsInChildren
        /// </summary>
        public List<I> GetInterfaceComponentsInChildren<I>() where I : class
        {
            // The array includes this object's own components as well as its children's, and by
            // default skips inactive children.
            MonoBehaviour[] monoBehaviours = GetComponentsInChildren<MonoBehaviour>();

            return GetInterfaceMonoBehaviourArray<I>(monoBehaviours);
        }

        /// <summary>
        /// ACESS to Interface FindObjectsOfTypeAll
        /// </summary>
        public static List<I> FindObjectsOfInterface<I>() where I : class
        {
            // FindObjectsOfType returns only active objects, so components on inactive objects are
            // not searched.
            MonoBehaviour[] monoBehaviours = FindObjectsOfType<MonoBehaviour>();

            return GetInterfaceMonoBehaviourArray<I>(monoBehaviours);
        }

        private static List<I> GetInterfaceMonoBehaviourArray<I>(MonoBehaviour[] monoBehaviours) where I : class
        {
            var list = new List<I>();

            foreach(MonoBehaviour monoBehaviour in monoBehaviours)
            {
                // The result keeps the order of the input array; an empty input gives an empty
                // list, never null.
                if(monoBehaviour is I)
                {
                    list.Add(monoBehaviour as I);
                }
            }

            return list;
        }
    }
}
