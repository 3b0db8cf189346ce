/*
 * String-keyed serializable dictionary of AudioMixerGroup values, as a concrete non-generic type.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
namespace Telravo.Serialized
{
    [Serializable]
    public class AudioMixerSerialized:Serialized.SerializableDictionary<string, AudioMixerGroup>
    {

    }
}
