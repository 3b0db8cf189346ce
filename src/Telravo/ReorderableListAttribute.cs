/*
 * Field attribute that stores an element type, a maximum count and a storage flag exactly as
 * passed; maxCount defaults to int.MaxValue.
 */
using System;

namespace Telravo
{
    [AttributeUsage(AttributeTargets.Field)]
     public class ReorderableListAttribute : Attribute
    {
        public Type AssetType;
        public int maxCount;
        public bool showStorageFlag;

        public ReorderableListAttribute( Type AssetType, int maxCount = int.MaxValue, bool showStorageFlag = false)
        {
            this.AssetType = AssetType;
            this.maxCount = maxCount;
            this.showStorageFlag = showStorageFlag;
        }
    }
}
