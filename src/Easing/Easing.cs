/*
 * Static easing curves map elapsed time t in [0, d] to a value that starts at b and moves by c, so
 * t = 0 gives b and t = d gives b + c except where noted. Each class groups the EaseIn, EaseOut
 * and EaseInOut forms of one curve shape. In starts slow, Out ends slow, and InOut applies the In
 * shape over the first half and the Out shape over the second. Several methods reassign the
 * parameter t inside the expression (t /= d), relying on C#'s left-to-right evaluation so later
 * uses of t see the normalized value. The methods are stateless and share nothing; d must be
 * non-zero, since double division by zero yields infinity or NaN rather than throwing.
 */
namespace Easing
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Back curves overshoot, and s = 1.70158 sets how far. EaseIn first dips below b: with b = 0,
    /// c = 1, d = 1 and t = 0.5 it gives 0.25·(2.70158·0.5 - 1.70158) = 0.25·(-0.35079), about
    /// -0.0877.
    /// </summary>
    internal class Back : Ease
    {
        public static double EaseIn(double t, double b, double c, double d)
        {
            double s = 1.70158;
            return (((c * (t /= d)) * t) * (((s + 1.0) * t) - s)) + b;
        }

        public static double EaseInOut(double t, double b, double c, double d)
        {
            double s = 1.70158;
            // t is rescaled so the first half runs 0..1 and the second 1..2. s *= 1.525 enlarges
            // the overshoot for the two-sided curve to about 2.595.
            if ((t /= d / 2.0) < 1.0)
            {
                return (((c / 2.0) * ((t * t) * ((((s *= 1.525) + 1.0) * t) - s))) + b);
            }
            // t -= 2 shifts the second half to -1..0, so at t = d the bracket is 0 + 2 and the
            // result is c + b.
            return (((c / 2.0) * ((((t -= 2.0) * t) * ((((s *= 1.525) + 1.0) * t) + s)) + 2.0)) + b);
        }

        public static double EaseOut(double t, double b, double c, double d)
        {
            double s = 1.70158;
            // t becomes t/d - 1 and runs from -1 to 0. At t = d the inner product is 0 and the
            // result is c + b, while mid-way the value overshoots past b + c.
            return ((c * ((((t = (t / d) - 1.0) * t) * (((s + 1.0) * t) + s)) + 1.0)) + b);
        }

        /// <summary>
        /// The overloads that take s let the caller set the overshoot. With s = 0, EaseIn becomes
        /// the plain cubic c·u³ + b.
        /// </summary>
        public static double EaseIn(double t, double b, double c, double d, double s)
        {
            return (((c * (t /= d)) * t) * (((s + 1.0) * t) - s)) + b;
        }

        public static double EaseInOut(double t, double b, double c, double d, double s)
        {
            if ((t /= d / 2.0) < 1.0)
            {
                return (((c / 2.0) * ((t * t) * ((((s *= 1.525) + 1.0) * t) - s))) + b);
            }
            return (((c / 2.0) * ((((t -= 2.0) * t) * ((((s *= 1.525) + 1.0) * t) + s)) + 2.0)) + b);
        }

        public static double EaseOut(double t, double b, double c, double d, double s)
        {
            return ((c * ((((t = (t / d) - 1.0) * t) * (((s + 1.0) * t) + s)) + 1.0)) + b);
        }
    }

    /// <summary>
    /// Bounce builds EaseIn and EaseInOut from EaseOut. EaseIn runs EaseOut backwards in time and
    /// reflects it as c - EaseOut(d - t).
    /// </summary>
    internal class Bounce : Ease
    {
        public static double EaseIn(double t, double b, double c, double d)
        {
            return ((c - EaseOut(d - t, 0.0, c, d)) + b);
        }

        public static double EaseInOut(double t, double b, double c, double d)
        {
            // For the first half, time is doubled to span a full EaseIn and the result is halved.
            // The second half runs EaseOut on 2t - d and adds c/2, so both halves meet at b + c/2.
            if (t < (d / 2.0))
            {
                return ((EaseIn(t * 2.0, 0.0, c, d) * 0.5) + b);
            }
            return (((EaseOut((t * 2.0) - d, 0.0, c, d) * 0.5) + (c * 0.5)) + b);
        }

        public static double EaseOut(double t, double b, double c, double d)
        {
            // Normalized time falls into four parabolic segments. The first climbs from 0 to
            // exactly 1 at its upper break, where 7.5625 times its square is 1. Each later segment
            // dips and returns to 1, bottoming out at 0.75, 0.9375 and 0.984375. For example, t/d
            // = 0.25 gives 7.5625·0.0625, about 0.473 of c.
            if ((t /= d) < 0.36363636363636365)
            {
                return ((c * (7.5625 * t)) * t) + b;
            }
            if (t < 0.7272727272727273)
            {
                return ((c * ((7.5625 * ((t -= 0.5454545454545454) * t)) + 0.75)) + b);
            }
            if (t < 0.9090909090909091)
            {
                return ((c * ((7.5625 * ((t -= 0.8181818181818182) * t)) + 0.9375)) + b);
            }
            return ((c * ((7.5625 * ((t -= 0.9545454545454546) * t)) + 0.984375)) + b);
        }
    }

    /// <summary>
    /// Circ follows a quarter circle: EaseIn is c·(1 - √(1 - u²)) + b with u = t/d. A t outside [0,
    /// d] makes the square-root argument negative, and Math.Sqrt then returns NaN.
    /// </summary>
    internal class Circ : Ease
    {
        public static double EaseIn(double t, double b, double c, double d)
        {
            return ((-c * (Math.Sqrt(1.0 - ((t /= d) * t)) - 1.0)) + b);
        }

        public static double EaseInOut(double t, double b, double c, double d)
        {
            if ((t /= d / 2.0) < 1.0)
            {
                return ((((-c / 2.0) * (Math.Sqrt(1.0 - (t * t)) - 1.0)) + b));
            }
            // In the second half t -= 2 maps 1..2 to -1..0, so at t = d the root is 1 and the
            // value is c + b.
            return (((c / 2.0) * (Math.Sqrt(1.0 - ((t -= 2.0) * t)) + 1.0)) + b);
        }

        public static double EaseOut(double t, double b, double c, double d)
        {
            return ((c * Math.Sqrt(1.0 - ((t = (t / d) - 1.0) * t))) + b);
        }
    }

    internal class Cubic : Ease
    {
        public static double EaseIn(double t, double b, double c, double d)
        {
            return ((((c * (t /= d)) * t) * t) + b);
        }

        public static double EaseInOut(double t, double b, double c, double d)
        {
            if ((t /= d / 2.0) < 1.0)
            {
                return ((((c / 2.0) * t) * t) * t) + b;
            }
            return (((c / 2.0) * ((((t -= 2.0) * t) * t) + 2.0)) + b);
        }

        public static double EaseOut(double t, double b, double c, double d)
        {
            // u = t/d - 1 runs from -1 to 0, so c·(u³ + 1) + b rises fast and flattens out; t =
            // d/2 gives 0.875·c + b.
            return ((c * ((((t = (t / d) - 1.0) * t) * t) + 1.0)) + b);
        }
    }

    /// <summary>
    /// Elastic curves oscillate around the target inside an exponential envelope. p is the
    /// oscillation period in time units (0.3·d by default for In and Out), and s shifts the phase.
    /// </summary>
    internal class Elastic : Ease
    {
        public static double EaseIn(double t, double b, double c, double d)
        {
            double s;
            double a = 0.0;
            double p = d * 0.3;
            // The endpoints are returned exactly because the formula only approaches them. t = 0
            // is tested before normalization and t = d after t /= d.
            if (t == 0.0)
            {
                return b;
            }
            if ((t /= d) == 1.0)
            {
                return b + c;
            }
            // Since a starts at 0, this branch is taken, so the amplitude becomes c and the phase
            // shift p/4.
            if (a <= Math.Abs(c))
            {
                a = c;
                s = p / 4.0;
            }
            else
            {
                s = (p / TWO_PI) * Math.Asin(c / a);
            }
            // t -= 1 makes the envelope 2^(10(u-1)) grow from about 1/1024 at the start to 1 at
            // the end; at u = 0.5 it is 1/32.
            return (-(a * Math.Pow(2.0, 10.0 * (t -= 1)) * Math.Sin((((t * d) - s) * TWO_PI) / p)) + b);
        }

        public static double EaseInOut(double t, double b, double c, double d)
        {
            double s;
            double a = 0.0;
            // The two-sided version uses a longer default period of about 0.45·d.
            double p = d * 0.44999999999999996;
            if (t == 0.0)
            {
                return b;
            }
            // After t /= d/2 time runs 0..2, so comparing with 2.0 detects t = d.
            if ((t /= d / 2.0) == 2.0)
            {
                return b + c;
            }
            if (a <= Math.Abs(c))
            {
                a = c;
                s = p / 4.0;
            }
            else
            {
                s = (p / TWO_PI) * Math.Asin(c / a);
            }
            // The first half uses the growing envelope at half weight. The second half uses the
            // decaying 2^(-10(t-1)) envelope, also halved, and adds c.
            if (t < 1.0)
            {
                return (-0.5 * (a * Math.Pow(2.0, 10.0 * (t -= 1)) * Math.Sin((((t * d) - s) * TWO_PI) / p)) + b);
            }
            return ((((a * Math.Pow(2.0, -10.0 * (t -= 1.0)) * Math.Sin((((t * d) - s) * TWO_PI) / p)) * 0.5) + c) + b);
        }

        public static double EaseOut(double t, double b, double c, double d)
        {
            double s;
            double a = 0.0;
            double p = d * 0.3;
            if (t == 0.0)
            {
                return b;
            }
            if ((t /= d) == 1.0)
            {
                return b + c;
            }
            if (a <= Math.Abs(c))
            {
                a = c;
                s = p / 4.0;
            }
            else
            {
                s = (p / TWO_PI) * Math.Asin(c / a);
            }
            // The decaying envelope 2^(-10u) shrinks the swing as u approaches 1, so the value
            // settles on b + c.
            return ((((a * Math.Pow(2.0, -10.0 * t) * Math.Sin((((t * d) - s) * TWO_PI) / p)) + c) + b));
        }

        /// <summary>
        /// The caller sets amplitude a and period p. p=0 selects the default period, and an a no
        /// larger than |c| is replaced by c.
        /// </summary>
        public static double EaseIn(double t, double b, double c, double d, double a, double p)
        {
            if (t == 0.0)
            {
                return b;
            }
            if ((t /= d) == 1.0)
            {
                return b + c;
            }
            // The default period is set only after the endpoint checks return, so the period never
            // affects the values at t = 0 or t = d.
            if (p == 0.0)
            {
                p = d * 0.3;
            }
            double s;
            // A caller amplitude larger than |c| is kept. The phase shift then becomes (p /
            // 2π)·asin(c/a), and c/a stays inside asin's domain.
            if (a <= Math.Abs(c))
            {
                a = c;
                s = p / 4.0;
            }
            else
            {
                s = ((p / TWO_PI) * Math.Asin(c / a));
            }
            return (-(a * Math.Pow(2.0, 10.0 * (t -= 1)) * Math.Sin((((t * d) - s) * TWO_PI) / p)) + b);
        }

        public static double EaseInOut(double t, double b, double c, double d, double a, double p)
        {
            double s;
            if (t == 0.0)
            {
                return b;
            }
            if ((t /= d / 2.0) == 2.0)
            {
                return b + c;
            }
            if (p == 0.0)
            {
                p = d * 0.44999999999999996;
            }
            if (a <= Math.Abs(c))
            {
                a = c;
                s = p / 4.0;
            }
            else
            {
                s = ((p / TWO_PI) * Math.Asin(c / a));
            }
            if (t < 1.0)
            {
                return (-0.5 * (a * Math.Pow(2.0, 10.0 * (t -= 1)) * Math.Sin((((t * d) - s) * TWO_PI) / p)) + b);
            }
            return (((((a * Math.Pow(2.0, -10.0 * (t -= 1)) * Math.Sin((((t * d) - s) * TWO_PI) / p)) * 0.5) + c) + b));
        }

        public static double EaseOut(double t, double b, double c, double d, double a, double p)
        {
            double s;
            if (t == 0.0)
            {
                return b;
            }
            if ((t /= d) == 1.0)
            {
                return b + c;
            }
            if (p == 0.0)
            {
                p = d * 0.3;
            }
            if (a <= Math.Abs(c))
            {
                a = c;
                s = p / 4.0;
            }
            else
            {
                s = ((p / TWO_PI) * Math.Asin(c / a));
            }
            return ((((a * Math.Pow(2.0, -10.0 * t) * Math.Sin((((t * d) - s) * TWO_PI) / p)) + c) + b));
        }
    }

    internal class Expo : Ease
    {
        public static double EaseIn(double t, double b, double c, double d)
        {
            // t = 0 returns b exactly. Otherwise 2^(10(u-1)) is about 1/1024 near the start, and
            // subtracting c·0.001 offsets it, so the value begins near b and reaches b + 0.999·c
            // at t = d.
            return ((t == 0.0) ? b : (((c * Math.Pow(2.0, 10.0 * ((t / d) - 1.0))) + b) - (c * 0.001)));
        }

        public static double EaseInOut(double t, double b, double c, double d)
        {
            if (t == 0.0)
            {
                return b;
            }
            // Both endpoints are returned exactly before t is rescaled to 0..2.
            if (t == d)
            {
                return b + c;
            }
            if ((t /= d / 2.0) < 1.0)
            {
                return ((c / 2.0) * Math.Pow(2.0, 10.0 * (t - 1.0))) + b;
            }
            // The second half mirrors the first: t - 1 runs 0..1, and -2^(-10(t-1)) + 2 climbs
            // from 1 to about 2 before being scaled by c/2.
            return ((((c / 2.0) * ((-Math.Pow(2.0, -10.0 * (t = t - 1.0)) + 2.0))) + b));
        }

        public static double EaseOut(double t, double b, double c, double d)
        {
            // Only t = d is special-cased; at t = 0 the power is 1 and the result is already b.
            return ((t == d) ? (b + c) : (((c * (-Math.Pow(2.0, (-10.0 * t) / d) + 1.0)) + b)));
        }
    }

    /// <summary>
    /// Linear ignores the In/Out distinction: every method, EaseNone included, returns c·t/d + b.
    /// For example, t = 3, d = 4, c = 8, b = 1 gives 7.
    /// </summary>
    internal class Linear : Ease
    {
        public static double EaseIn(double t, double b, double c, double d)
        {
            return (((c * t) / d) + b);
        }

        public static double EaseInOut(double t, double b, double c, double d)
        {
            return (((c * t) / d) + b);
        }

        public static double EaseNone(double t, double b, double c, double d)
        {
            return (((c * t) / d) + b);
        }

        public static double EaseOut(double t, double b, double c, double d)
        {
            return (((c * t) / d) + b);
        }
    }

    internal class Quad : Ease
    {
        public static double EaseIn(double t, double b, double c, double d)
        {
            return (((c * (t /= d)) * t) + b);
        }

        public static double EaseInOut(double t, double b, double c, double d)
        {
            if ((t /= d / 2.0) < 1.0)
            {
                return ((((c / 2.0) * t) * t) + b);
            }
            // After t -= 1 the second half evaluates -c/2·(t(t-2) - 1). At the end t = 1, which
            // gives -c/2·(-2) = c, plus b.
            return (((-c / 2.0) * (((t -= 1.0) * (t - 2.0)) - 1.0)) + b);
        }

        public static double EaseOut(double t, double b, double c, double d)
        {
            // -c·u·(u - 2) is 0 at u = 0 and c at u = 1; u = 0.5 gives 0.75·c.
            return (((-c * (t /= d)) * (t - 2.0)) + b);
        }
    }

    internal class Quart : Ease
    {
        public static double EaseIn(double t, double b, double c, double d)
        {
            return (((((c * (t /= d)) * t) * t) * t) + b);
        }

        public static double EaseInOut(double t, double b, double c, double d)
        {
            if ((t /= d / 2.0) < 1.0)
            {
                return ((((((c / 2.0) * t) * t) * t) * t) + b);
            }
            return (((-c / 2.0) * (((((t -= 2.0) * t) * t) * t) - 2.0)) + b);
        }

        public static double EaseOut(double t, double b, double c, double d)
        {
            // The subtraction of 1 applies after u⁴, so the result is -c·(u⁴ - 1) + b with u = t/d
            // - 1, reaching b + c at t = d.
            return ((-c * ((((t = (t / d) - 1.0) * t) * t) * t - 1.0)) + b);
        }
    }

    internal class Quint : Ease
    {
        public static double EaseIn(double t, double b, double c, double d)
        {
            return ((((((c * (t /= d)) * t) * t) * t) * t) + b);
        }

        public static double EaseInOut(double t, double b, double c, double d)
        {
            if ((t /= d / 2.0) < 1.0)
            {
                return (((((((c / 2.0) * t) * t) * t) * t) * t) + b);
            }
            return (((c / 2.0) * ((((((t -= 2.0) * t) * t) * t) * t) + 2.0)) + b);
        }

        public static double EaseOut(double t, double b, double c, double d)
        {
            return ((c * ((((((t = (t / d) - 1.0) * t) * t) * t) * t) + 1.0)) + b);
        }
    }

    internal class Sine : Ease
    {
        public static double EaseIn(double t, double b, double c, double d)
        {
            // EaseIn is c·(1 - cos(u·π/2)) + b. EaseInOut uses a full half-cycle of cosine over d,
            // so it is symmetric around t = d/2.
            return ((((-c * Math.Cos((t / d) * HALF_PI)) + c) + b));
        }

        public static double EaseInOut(double t, double b, double c, double d)
        {
            return ((((-c / 2.0) * (Math.Cos((Math.PI * t) / d) - 1.0)) + b));
        }

        public static double EaseOut(double t, double b, double c, double d)
        {
            return (((c * Math.Sin((t / d) * HALF_PI)) + b));
        }
    }

    /// <summary>
    /// Strong has the same fifth-power formulas as Quint, so both classes produce identical values.
    /// </summary>
    internal class Strong : Ease
    {
        public static double EaseIn(double t, double b, double c, double d)
        {
            return ((((((c * (t /= d)) * t) * t) * t) * t) + b);
        }

        public static double EaseInOut(double t, double b, double c, double d)
        {
            if ((t /= d / 2.0) < 1.0)
            {
                return (((((((c / 2.0) * t) * t) * t) * t) * t) + b);
            }
            return (((c / 2.0) * ((((((t -= 2.0) * t) * t) * t) * t) + 2.0)) + b);
        }

        public static double EaseOut(double t, double b, double c, double d)
        {
            return ((c * ((((((t = (t / d) - 1.0) * t) * t) * t) * t) + 1.0)) + b);
        }
    }
}
