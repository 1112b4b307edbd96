/*
 * ScriptableObject asset holding three editable colour arrays: ArchiveColor, EffectColor and
 * UIColor.
 */
using UnityEngine;
using System;

namespace Ixberex
{
    [Serializable]
    public class CustomColorConfig : ScriptableObject
    {
        [SerializeField]
        public Color[] ArchiveColor;
        [SerializeField]
        public Color[] EffectColor;
        [SerializeField]
        public Color[] UIColor;
    }
}
