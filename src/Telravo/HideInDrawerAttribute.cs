/*
 * Marker attribute for fields with no data; only its presence can be checked.
 */
using System;

namespace Telravo
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInDrawerAttribute : Attribute
    {
        public HideInDrawerAttribute()
        {
            
        }
    }
}
