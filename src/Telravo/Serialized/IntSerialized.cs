/*
 * String-keyed serializable dictionary of int values, as a concrete non-generic type.
 */
using System;
using UnityEngine;

namespace Telravo.Serialized
{
    [Serializable]
    public class IntSerialized:Serialized.SerializableDictionary<string, int>
    {

    }
}
