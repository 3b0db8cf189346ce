/*
 * Field attribute carrying two integers, x and y, stored exactly as passed.
 */
using System;

namespace Telravo
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpriteDrawerAttribute : Attribute
    {
        public int x;
        public int y;
        public SpriteDrawerAttribute( int x, int y )
        {
            this.x = x;
            this.y = y;
        }
    }
}
