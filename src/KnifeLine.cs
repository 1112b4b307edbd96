/*
 * Follows a single-finger drag from EasyTouch and moves the knife trail node with it. A touch that
 * starts over the GUI or a UI element never starts drawing. Otherwise, touch-down events put the
 * node at the touch's world point with z fixed at -20, and touch-up stops drawing. Update passes
 * the drawing flag to the node every frame, which shows or hides its trail and particles.
 */
using Ixberex;
using UnityEngine;
using HedgehogTeam.EasyTouch;

namespace SydaTia.Game
{
    public class KnifeLine : MonoBehaviour
    {
        [SerializeField]
        KnifeNood m_Nood;

        bool m_isDrawing;

        public KnifeNood Nood
        {
            get
            {
                return m_Nood;
            }
        }

        public bool IsDraw
        {
            get
            {
                return m_isDrawing;
            }
        }

        void Awake()
        {
            // With multi-touch off, only one finger drives the line.
            Input.multiTouchEnabled = false;
        }

        void Start()
        {
            EasyTouch.On_TouchStart += OnTouchStart;
            EasyTouch.On_TouchDown += OnTouchDown;
            EasyTouch.On_TouchUp += OnTouchUp;
        }

        void OnDestroy()
        {
            // EasyTouch's events are static, so the handlers are removed here to stop calls into a
            // destroyed object.
            EasyTouch.On_TouchStart -= OnTouchStart;
            EasyTouch.On_TouchDown -= OnTouchDown;
            EasyTouch.On_TouchUp -= OnTouchUp;
        }

        void OnTouchStart(Gesture gesture)
        {
            if (gesture.isOverGui || gesture.IsOverUIElement())
                return;

            m_isDrawing = true;
        }

        void OnTouchDown(Gesture gesture)
        {
            if (m_isDrawing)
            {
                // Uses Camera.main to convert the touch's screen position to a world point.
                Vector3 newpos = Camera.main.ScreenToWorldPoint(gesture.position);
                newpos = new Vector3(newpos.x, newpos.y, -20);
                m_Nood.transform.position = newpos;
            }
        }

        void OnTouchUp(Gesture gesture)
        {
            // Any touch-up ends drawing, including one that never started it.
            m_isDrawing = false;
        }
        
        void Update()
        {
            m_Nood.SetDraw(m_isDrawing);
        }
    }
}
