/*
 * 2D angle helpers that work in degrees.
 */
using UnityEngine;

namespace Telravo
{
    public static class TelravoMath
    {
        /// <summary>
        /// Gives the angle of the direction from a to b in degrees, between -180 and 180; e.g. a
        /// (0,0) and b (0,1) give 90.
        /// </summary>
        public static float GetAngleBetweenPoint(Vector2 a, Vector2 b)
        {
            return Mathf.Atan2(b.y - a.y, b.x - a.x) * 180 / Mathf.PI;
        }

        /// <summary>
        /// Returns one Slerp step toward facing lookAt. startAngle is subtracted for art not drawn
        /// facing +x. Call it every frame, since the step scales with deltaTime.
        /// </summary>
        public static Quaternion LookAt2D(Transform target, Vector3 lookAt, float speed, int startAngle)
        {
            Vector3 diference = lookAt - target.position;
            float rot_z = Mathf.Atan2(diference.y, diference.x) * Mathf.Rad2Deg;
            rot_z -= startAngle;
            Quaternion toRotation = Quaternion.AngleAxis(rot_z, Vector3.forward);
            return Quaternion.Slerp(target.rotation, toRotation, Time.deltaTime * speed);
        }
    }
}
