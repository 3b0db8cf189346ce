/*
 * Binds a serialized value to a field name on a FieldSettingAsset, and subclasses use that pair to
 * look up extra settings.
 */
using System;
using UnityEngine;

namespace Telravo.Serialized
{
    [Serializable]
    public class FiledSettingBase
    {
        public string filedName;
        [SerializeField]
        private FieldSettingAsset setting;
        public FieldSettingAsset GetSettingAsset()
        {
            return this.setting;
        }

        /// <summary>
        /// Sets the asset and the field name together, so both always describe the same binding.
        /// </summary>
        public void SetSettingAsset(FieldSettingAsset setting, string fieldName)
        {
            this.setting = setting;
            this.filedName = fieldName;
        }
    }
}
