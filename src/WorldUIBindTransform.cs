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
                GameExtensions.ScreenPosition2UIPosition(TMonoSingleton<GameCamMgr>.S.gameplayCamera,
                    TMonoSingleton<UIMgr>.S.uiRoot.uiCamera, followTransform.position, transform);
            }
        }
    }
}
