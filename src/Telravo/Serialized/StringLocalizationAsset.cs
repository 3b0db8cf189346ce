/*
 * Localized string reference; value is the key part of the tag that GetTextByTag builds from the
 * setting asset.
 */
using System;
using UnityEngine;
namespace Telravo.Serialized
{
    [Serializable]
    public class StringLocalizationAsset : FiledSettingBase
    {
        public string value;

    }
}
