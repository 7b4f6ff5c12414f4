// Stand-in for EasyTouch: the touch events and the gesture, fed by the host.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 position;
        public bool isOverGui;
        /// <summary>True when the host put a UI object under the finger.</summary>
        public bool IsOverUIElement() => UnityEngine.EventSystems.EventSystem.current.pointerTargets.Count > 0;
    }

    public class EasyTouch
    {
        public delegate void TouchHandler(Gesture gesture);
        public static event TouchHandler On_TouchStart, On_TouchDown, On_TouchUp, On_DoubleTap;

        static EasyTouch()
        {
            Engine.onReset += () => { On_TouchStart = null; On_TouchDown = null; On_TouchUp = null; On_DoubleTap = null; };
        }

        public static void TouchStart(Gesture g) => On_TouchStart?.Invoke(g);
        public static void TouchDown(Gesture g) => On_TouchDown?.Invoke(g);
        public static void TouchUp(Gesture g) => On_TouchUp?.Invoke(g);
        public static void DoubleTap(Gesture g) => On_DoubleTap?.Invoke(g);
    }
}
