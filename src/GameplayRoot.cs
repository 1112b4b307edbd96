/*
 * A MonoBehaviour with no behaviour of its own: it declares one private flag and no methods.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public class GameplayRoot : MonoBehaviour
	{
        #region field variable
        private bool m_IsGame;

        #endregion

        #region Mono attribute


        #endregion

        #region Mono method

        #endregion

        #region private method

        #endregion
    }
}
