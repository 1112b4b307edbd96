using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// A UI element put over a point of the game world when the point is set.
    /// </summary>
    public class WorldUIBindPos : MonoBehaviour
    {
        private Vector3 m_FollowPosition;

        public Vector3 followPosition
        {
            get { return m_FollowPosition; }
            set
            {
                m_FollowPosition = value;
                Camera cam = TMonoSingleton<GameCamMgr>.S.gameplayCamera;
                GameExtensions.ScreenPosition2UIPosition(cam, TMonoSingleton<UIMgr>.S.uiRoot.uiCamera, cam.WorldToScreenPoint(value), transform);
            }
        }
    }
}
