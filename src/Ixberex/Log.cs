/*
 * Routes messages to the Unity console at three levels: i to Debug.Log, w to Debug.LogWarning and
 * e to Debug.LogError, plus an e overload that hands an exception to Debug.LogException. The
 * format overloads build the text with string.Format first.
 */
using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Logging: i for information, w for warnings, e for errors.
    /// </summary>
    public static class Log
    {
        public static void i(object msg)
        {
            Debug.Log(msg);
        }

        public static void i(string msg)
        {
            Debug.Log(msg);
        }

        /// <summary>
        /// One string argument alone binds to the string overload, so its braces are logged as
        /// written; with args, "{1}" given one argument throws FormatException here.
        /// </summary>
        public static void i(string format, params object[] args)
        {
            Debug.Log(string.Format(format, args));
        }

        public static void w(object msg)
        {
            Debug.LogWarning(msg);
        }

        public static void w(string msg)
        {
            Debug.LogWarning(msg);
        }

        public static void w(string format, params object[] args)
        {
            Debug.LogWarning(string.Format(format, args));
        }

        public static void e(object msg)
        {
            Debug.LogError(msg);
        }

        public static void e(string msg)
        {
            Debug.LogError(msg);
        }

        public static void e(string format, params object[] args)
        {
            Debug.LogError(string.Format(format, args));
        }

        public static void e(Exception ex)
        {
            Debug.LogException(ex);
        }
    }
}
