/*
 * Reads the colour settings text asset once, at singleton init, into a CustomColorConfig made at
 * runtime, then returns its two colour arrays by index. Colours keep their file order within a
 * list, so index 2 of UIColor is the third UIColor line.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Colours of the CustomColorConfig asset by list and index. The lists ship as the settings
    /// file Bin/Config/CustomColorConfig.txt: one "List: r,g,b,a" line a colour.
    /// </summary>
    public class ColorModule : TSingleton<ColorModule>
    {
        private const string CONFIG_PATH = "Bin/Config/CustomColorConfig";

        private CustomColorConfig m_Config;

        public override void OnSingletonInit()
        {
            Dictionary<string, List<Color>> lists = new Dictionary<string, List<Color>>();
            TextAsset asset = Resources.Load<TextAsset>(CONFIG_PATH);
            // Each line that is not blank and not a '#' comment must hold a colon and at least
            // four comma-separated numbers, read with invariant culture; e.g. "UIColor: 1,0.5,0,1"
            // adds Color(1, 0.5, 0, 1) to UIColor.
            foreach (string line in asset.text.Split('\n'))
            {
                string text = line.Trim();
                if (text.Length == 0 || text.StartsWith("#"))
                {
                    continue;
                }
                int colon = text.IndexOf(':');
                string listName = text.Substring(0, colon).Trim();
                List<float> rgba = text.Substring(colon + 1).String2ListFloat(",");
                if (!lists.ContainsKey(listName))
                {
                    lists.Add(listName, new List<Color>());
                }
                lists[listName].Add(new Color(rgba[0], rgba[1], rgba[2], rgba[3]));
            }

            m_Config = ScriptableObject.CreateInstance<CustomColorConfig>();
            // Both lists must appear in the file, or the dictionary lookup throws.
            m_Config.EffectColor = lists["EffectColor"].ToArray();
            m_Config.UIColor = lists["UIColor"].ToArray();
        }

        public Color GetEffectColorByIndex(int index)
        {
            // The index must lie within the list's length.
            return m_Config.EffectColor[index];
        }

        public Color GetUIColorByIndex(int index)
        {
            return m_Config.UIColor[index];
        }
    }
}
