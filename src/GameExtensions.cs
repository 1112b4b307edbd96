using System;
using System.Collections;
using System.Globalization;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The game's helpers: delayed calls, day and time stamps, handlers made by class name,
    /// sprites, colours and world-to-UI positions.
    /// </summary>
    public static class GameExtensions
    {
        private const string LAST_DAY_KEY = "GameExtensions_LastDay";

        #region Delay

        /// <summary>
        /// Calls action after seconds of game (scaled) time, while owner stays active.
        /// </summary>
        public static void CallWithDelay(this MonoBehaviour owner, Action action, float seconds)
        {
            owner.StartCoroutine(DelayCall(action, seconds));
        }

        private static IEnumerator DelayCall(Action action, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        #endregion

        #region Time

        /// <summary>
        /// True on the first call of each calendar day (local time); the day is kept in PlayerPrefs.
        /// </summary>
        public static bool CheckIsNewDay()
        {
            string today = DateTime.Now.ToString("yyyyMMdd");
            if (PlayerPrefs.GetString(LAST_DAY_KEY) == today)
            {
                return false;
            }
            PlayerPrefs.SetString(LAST_DAY_KEY, today);
            return true;
        }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC.
        /// </summary>
        public static long CurrentTimeMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// CurrentTimeMillis as a string.
        /// </summary>
        public static string GetTimeStamp()
        {
            return CurrentTimeMillis().ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The stamp (epoch milliseconds) moved on by seconds.
        /// </summary>
        public static string GetTimeStampAfterSec(string stamp, int seconds)
        {
            return (long.Parse(stamp) + seconds * 1000L).ToString(CultureInfo.InvariantCulture);
        }

        #endregion

        #region Handlers and sprites

        /// <summary>
        /// A new T of the class with this full name, or null when there is none.
        /// </summary>
        public static T CreateHandler<T>(string className) where T : class
        {
            Type type = string.IsNullOrEmpty(className) ? null : Type.GetType(className);
            if (type == null)
            {
                Log.e("Not find handler class: " + className);
                return null;
            }
            return Activator.CreateInstance(type, true) as T;
        }

        public static Sprite FindSprite(ResLoader loader, string atlasName, string spriteName)
        {
            return loader.FindSprite(atlasName, spriteName);
        }

        #endregion

        #region Colour and UI position

        /// <summary>
        /// "RRGGBB" or "RRGGBBAA"; with hasSharp the text starts with a '#', which is skipped.
        /// </summary>
        public static Color HexToColor(this string hex, bool hasSharp = false)
        {
            if (hasSharp)
            {
                hex = hex.Substring(1);
            }
            float alpha = hex.Length >= 8 ? HexByte(hex, 6) : 1f;
            return new Color(HexByte(hex, 0), HexByte(hex, 2), HexByte(hex, 4), alpha);
        }

        private static float HexByte(string hex, int start)
        {
            return int.Parse(hex.Substring(start, 2), NumberStyles.HexNumber) / 255f;
        }

        /// <summary>
        /// Puts uiTrans on the UI point at screenPos, a screen point of worldCam (WorldToScreenPoint
        /// gives it for a world point); uiTrans keeps its depth.
        /// </summary>
        public static void ScreenPosition2UIPosition(Camera worldCam, Camera uiCam, Vector3 screenPos, Transform uiTrans)
        {
            Vector3 uiPos = uiCam.ScreenToWorldPoint(screenPos);
            uiTrans.position = new Vector3(uiPos.x, uiPos.y, uiTrans.position.z);
        }

        #endregion
    }
}
