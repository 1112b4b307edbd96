// Stand-in for the EasyTouch input library (HedgehogTeam.EasyTouch): one finger. The host or a test
// puts a touch in with Press, Move and Release (not part of the real library); the events are raised
// from the frame driver before the behaviours' Update: on the frame after Press On_TouchStart then
// On_TouchDown, on every following frame while held On_TouchDown, on the frame after Release
// On_TouchUp. Positions are screen pixels.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class BaseFinger
    {
        public Vector2 position;
        public bool isOverGui;
    }

    public class Gesture : BaseFinger
    {
        public bool IsOverUIElement() { return isOverGui; }
    }

    public static class EasyTouch
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchDownHandler On_TouchDown;
        public static event TouchUpHandler On_TouchUp;

        static bool s_Touching, s_Pressed, s_Released;
        static Vector2 s_Position;
        static bool s_OverGui;

        static EasyTouch() { FrameDriver.BeforeUpdate += Raise; }

        /// <summary>The finger goes down at a screen position; overGui: on a UI element.</summary>
        public static void Press(Vector2 screenPosition, bool overGui = false)
        {
            s_Touching = s_Pressed = true;
            s_Released = false;
            s_Position = screenPosition;
            s_OverGui = overGui;
        }

        /// <summary>The held finger moves.</summary>
        public static void Move(Vector2 screenPosition)
        {
            if (s_Touching) s_Position = screenPosition;
        }

        /// <summary>The finger goes up.</summary>
        public static void Release()
        {
            if (s_Touching) s_Released = true;
        }

        static void Raise()
        {
            if (!s_Touching) return;
            var gesture = new Gesture { position = s_Position, isOverGui = s_OverGui };
            if (s_Pressed)
            {
                s_Pressed = false;
                Invoke(On_TouchStart, gesture);
                Invoke(On_TouchDown, gesture);
            }
            else if (!s_Released) Invoke(On_TouchDown, gesture);
            if (s_Released)
            {
                s_Touching = s_Released = false;
                Invoke(On_TouchUp, gesture);
            }
        }

        /// <summary>A handler that throws is logged and the others still run.</summary>
        static void Invoke(Delegate handlers, Gesture gesture)
        {
            if (handlers == null) return;
            foreach (var h in handlers.GetInvocationList())
            {
                try { h.DynamicInvoke(gesture); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }
}
