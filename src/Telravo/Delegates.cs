/*
 * Groups generic delegate types for callbacks taking zero to three typed arguments.
 */
using UnityEngine;

namespace Telravo
{
    public class Delegates : MonoBehaviour
    {
        public delegate void Action();

        public delegate void ActionT1<T>(T t);

        public delegate void ActionT2<T, D>(T t, D d);

        public delegate void ActionT3<T, D, K>(T t, D d, K k);
    }
}
