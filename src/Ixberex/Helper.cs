using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Reads lists, vectors and enum names out of table and argument strings. Lists are split
    /// on "#" unless told otherwise; an empty or missing string gives an empty list.
    /// </summary>
    public static class Helper
    {
        public static List<int> String2ListInt(this string s, string separator = "#")
        {
            return Split(s, separator).ConvertAll(int.Parse);
        }

        public static List<float> String2ListFloat(this string s, string separator = "#")
        {
            return Split(s, separator).ConvertAll(ParseFloat);
        }

        public static List<string> String2ListString(this string s, string separator = "#")
        {
            return Split(s, separator);
        }

        public static Vector2 String2Vector2(this string s, char separator)
        {
            List<float> values = String2ListFloat(s, separator.ToString());
            return new Vector2(values[0], values[1]);
        }

        public static Vector3 String2Vector3(this string s, char separator)
        {
            List<float> values = String2ListFloat(s, separator.ToString());
            return new Vector3(values[0], values[1], values[2]);
        }

        /// <summary>
        /// The value of enum T with this name.
        /// </summary>
        public static T GetStringEnum<T>(this string s) where T : struct
        {
            return (T)Enum.Parse(typeof(T), s);
        }

        private static List<string> Split(string s, string separator)
        {
            return string.IsNullOrEmpty(s) ? new List<string>() : new List<string>(s.Split(separator));
        }

        private static float ParseFloat(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Countdown texts.
    /// </summary>
    public static class DateFormatHelper
    {
        /// <summary>
        /// "hh:mm:ss", hours counted on past 24: 3725 gives "01:02:05".
        /// </summary>
        public static string FormatRemainTime(long seconds)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }
    }

    /// <summary>
    /// Shader.Find with the shaders found kept by name.
    /// </summary>
    public static class ShaderFinder
    {
        private static Dictionary<string, Shader> m_Shaders = new Dictionary<string, Shader>();

        public static Shader FindShader(string name)
        {
            Shader shader;
            if (!m_Shaders.TryGetValue(name, out shader))
            {
                shader = Shader.Find(name);
                m_Shaders.Add(name, shader);
            }
            return shader;
        }
    }

    /// <summary>
    /// Extensions of engine objects.
    /// </summary>
    public static class UnityExtensions
    {
        /// <summary>
        /// The object's component T, added when it has none.
        /// </summary>
        public static T AddMissingComponent<T>(this GameObject obj) where T : Component
        {
            T com = obj.GetComponent<T>();
            return com != null ? com : obj.AddComponent<T>();
        }

        /// <summary>
        /// The direct children, in order.
        /// </summary>
        public static List<Transform> GetChildTrsList(this Transform trs)
        {
            List<Transform> children = new List<Transform>();
            for (int i = 0; i < trs.childCount; i++)
            {
                children.Add(trs.GetChild(i));
            }
            return children;
        }

        public static void SetLocalX(this Transform trs, float x)
        {
            Vector3 pos = trs.localPosition;
            pos.x = x;
            trs.localPosition = pos;
        }
    }
}
