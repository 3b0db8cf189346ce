/*
 * Measures the camera's view width in world units by projecting both ends of the bottom screen
 * edge; with z at 0 this matches the visible width for an orthographic camera.
 */
using UnityEngine;

namespace Telravo
{
    public static class CameraUtilites
    {
        public static float GetCameraWoldSpaceWidth(Camera camera)
        {
            var left = camera.ScreenToWorldPoint(Vector3.zero);
            var right = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, 0, 0));

            return right.x - left.x;
        }
    }
}
