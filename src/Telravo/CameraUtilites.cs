using UnityEngine;

namespace Telravo
{
    public static class CameraUtilites
    {
        public static float GetCameraWoldSpaceWidth(Camera camera)
        {
            var a = camera.ScreenToWorldPoint(Vector3.zero);
            var b = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, 0, 0));

            return b.x - a.x;
        }
    }
}
