using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// A UI element kept over a moving object of the game world.
    /// </summary>
    public class WorldUIBindTransform : MonoBehaviour
    {
        public Transform followTransform;

        private void LateUpdate()
        {
            if (followTransform != null)
            {
                Camera cam = TMonoSingleton<GameCamMgr>.S.gameplayCamera;
                GameExtensions.ScreenPosition2UIPosition(cam, TMonoSingleton<UIMgr>.S.uiRoot.uiCamera, cam.WorldToScreenPoint(followTransform.position), transform);
            }
        }
    }
}
