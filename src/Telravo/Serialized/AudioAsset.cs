/*
 * Serializable audio clip bound to a setting field through FiledSettingBase.
 */
using System;
using UnityEngine;

namespace Telravo.Serialized
{
    [Serializable]
    public class AudioAsset : FiledSettingBase
    {
        public AudioClip clip;
    }
}
