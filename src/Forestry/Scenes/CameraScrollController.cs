/*
 * Scrolls the camera sideways by finger drag. Touch moves shift a target, and the camera eases
 * toward that target each frame. After the finger lifts, the last drag step keeps moving the
 * target while it shrinks. The target and the camera are each clamped to their own horizontal
 * limit. The camera's x is stored in a static field on disable and restored in Start, so it
 * carries over between scenes.
 */
using UnityEngine;
using Telravo;

namespace Forestry.Scenes
{
#pragma warning disable 0067

    public class CameraScrollController : MonoBehaviour
    {
        public Transform target;
        public float speed = 10;
        public float damping_fade = 0.1f;
        public float border = 1;
        public float dragBorder = 1;

        [Header("Editor")]
        public float dragEditor = 900;
        [Header("IOS")]
        public float dragIOS = 900;
        [Header("Android")]
        public float dragAndroid = 900;

        /// <summary>
        /// Запоминает положение по X между сценами
        /// </summary>
        public static float CameraX = 0;

        /// <summary>
        /// Returns dragAndroid whatever the platform.
        /// </summary>
        private float drag_coef
        {
            get
            {
                return dragAndroid;
            }
        }

        private Vector2 oldTouchPosition;
        private Vector3 endPos;
        private Transform this_transform;

        void Awake()
        {
            if (!target) Debug.LogError("Target должен быть назначен в CameraScrollController");
            this_transform = transform;
        }

        void Start()
        {
            target.position = new Vector3(CameraX, target.position.y, target.position.z);
            this_transform.position = target.position;
        }

        void OnEnable()
        {
            // Подписываемся на события нажатия/отпускания/перемещения пальца
            TouchController.OnTouchDown += OnTouchDownHandler;
            TouchController.OnTouchUp += OnTouchUpHandler;
            TouchController.OnTouchMove += OnTouchMoveHandler;
        }

        void OnDisable()
        {
            // Отписываемся от событий нажатия/отпускания/перемещения пальца
            TouchController.OnTouchDown -= OnTouchDownHandler;
            TouchController.OnTouchUp -= OnTouchUpHandler;
            TouchController.OnTouchMove -= OnTouchMoveHandler;

            // Запоминаем координату по Х
            CameraX = this_transform.position.x;
        }

        private bool damping;

        void OnTouchDownHandler(Vector2 input)
        {
            oldTouchPosition = input;
            damping = false;
        }

        void OnTouchUpHandler(Vector2 input)
        {
            damping = true;
        }

        private float deltaPosition;

        void OnTouchMoveHandler(Vector2 input)
        {
            // A rightward finger move gives a negative step, so the target moves opposite to the
            // drag. For example, a 2 pixel move with unitInPixel 0.01 and a coefficient of 900
            // moves the target by -18.
            deltaPosition = -(input.x - oldTouchPosition.x) * Singleton<ResolutionManager>.Instance.unitInPixel * drag_coef;
            MoveTarget(deltaPosition);
            oldTouchPosition = input;
        }

        void MoveTarget(float deltaPosition)
        {
            target.Translate(new Vector3(deltaPosition, 0, 0));
        }


        void Update()
        {
            // Each frame the camera covers a fraction of the remaining gap equal to deltaTime
            // times speed.
            this_transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * speed);
            if (damping)
            {
                // Each frame after release, the step is scaled by damping_fade before it is used.
                // With 0.1, a step of 18 becomes 1.8, then 0.18, so the glide dies out quickly.
                MoveTarget(deltaPosition *= damping_fade);
            }

            // Заграничить движение Target
            if (Mathf.Abs(target.position.x) > border)
            {
                // Zeroing the step stops any remaining glide from pushing the target past the edge
                // again; the target is then snapped to plus or minus border.
                deltaPosition = 0;
                target.position = new Vector3((target.position.x > 0 ? 1 : -1) * border, target.position.y, target.position.z);
            }

            // Занграничить камеру
            if (Mathf.Abs(this_transform.position.x) > dragBorder)
            {
                // The camera has its own limit, dragBorder, applied after the easing step.
                this_transform.position = new Vector3((this_transform.position.x > 0 ? 1 : -1) * dragBorder,
                    this_transform.position.y, this_transform.position.z);
            }
        }

    }
}
