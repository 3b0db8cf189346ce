namespace Easing
{
    using System;

    /// <summary>
    /// Base of the easing curves: the angles they share.
    /// </summary>
    internal class Ease
    {
        protected const double TWO_PI = Math.PI * 2.0;
        protected const double HALF_PI = Math.PI / 2.0;
    }
}
