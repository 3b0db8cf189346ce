/*
 * Adds no members to AudioAsset and exists as a separate serializable type.
 */
using System;
using UnityEngine;

namespace Telravo.Serialized
{
    [Serializable]
    public class LocalizationAudioAsset : AudioAsset
    {
    }
}
