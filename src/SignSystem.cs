using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The weekly sign-in.
    /// </summary>
    public class SignSystem : TSingleton<SignSystem>
    {
        public WeekSignState weekSignState = new WeekSignState();
    }

    /// <summary>
    /// Seven sign-in days in turn, one a calendar day. The last signed day and its date are kept
    /// in the player preferences.
    /// </summary>
    public class WeekSignState
    {
        private const int WEEK_DAYS = 7;
        private const string LAST_INDEX_KEY = "SignLastIndex";
        private const string LAST_DATE_KEY = "SignLastDate";

        private static string Today
        {
            get { return DateTime.Now.ToString("yyyyMMdd"); }
        }

        /// <summary>
        /// Today has not been signed yet.
        /// </summary>
        public bool isSignAble
        {
            get { return PlayerPrefs.GetString(LAST_DATE_KEY, "") != Today; }
        }

        /// <summary>
        /// The day signed last (0 to 6), -1 before the first.
        /// </summary>
        public int lastSignIndex
        {
            get { return PlayerPrefs.GetInt(LAST_INDEX_KEY, -1); }
        }

        /// <summary>
        /// The day that signing today takes; -1 once today is signed.
        /// </summary>
        public int signAbleIndex
        {
            get { return isSignAble ? (lastSignIndex + 1) % WEEK_DAYS : -1; }
        }

        public void Sign()
        {
            if (!isSignAble)
            {
                return;
            }
            PlayerPrefs.SetInt(LAST_INDEX_KEY, signAbleIndex);
            PlayerPrefs.SetString(LAST_DATE_KEY, Today);
        }
    }
}
