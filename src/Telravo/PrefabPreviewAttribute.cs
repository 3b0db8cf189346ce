/*
 * Marker attribute for fields that carries no data beyond its presence.
 */
using System;

namespace Telravo
{
    [AttributeUsage(AttributeTargets.Field)]
        public class PrefabPreviewAttribute : Attribute
        {
            public PrefabPreviewAttribute()
            {
            }
        }
}
