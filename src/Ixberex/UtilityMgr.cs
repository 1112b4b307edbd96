/*
 * Exposes device vibration as a singleton by calling Unity's Handheld.Vibrate.
 */
using UnityEngine;


namespace Ixberex
{
	public class UtilityMgr : TSingleton<UtilityMgr>
	{
		public void Vibrate()
		{
            Handheld.Vibrate();
        }
	}

}
