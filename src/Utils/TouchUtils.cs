using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class TouchUtils
    {
        public struct TouchDetails
        {
            public bool IsSet;
            public Touch TouchObj;
            public Vector2 TouchPos;
        }

        /// <summary>
        /// The first touch of this frame, with its position in the world; IsSet is false when there
        /// is none.
        /// </summary>
        public static TouchDetails GetTouchThisFrame()
        {
            if (Input.touchCount == 0)
            {
                return new TouchDetails();
            }

            var touch = Input.GetTouch(0);
            return new TouchDetails
            {
                IsSet = true,
                TouchObj = touch,
                TouchPos = Camera.main.ScreenToWorldPoint(touch.position)
            };
        }

        public static bool WasTouchPressedOn(Collider2D collider)
        {
            var touch = GetTouchThisFrame();
            return touch.IsSet && touch.TouchObj.phase == TouchPhase.Began && collider.bounds.Contains(touch.TouchPos);
        }
    }
}
