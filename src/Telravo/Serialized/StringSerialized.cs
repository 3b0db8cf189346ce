/*
 * String-keyed serializable dictionary of string values, as a concrete non-generic type.
 */
using System;
using UnityEngine;
namespace Telravo.Serialized
{
    [Serializable]
    public class StringSerialized : Serialized.SerializableDictionary<string, string>
    {

    }
}
