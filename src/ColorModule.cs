using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Text colours of the grade panel: 0 below the target, 1 the target, 2 reached.
    /// </summary>
    public class ColorModule : TSingleton<ColorModule>
    {
        private Color[] m_GradeColors = { Helper.String2ColorHex("A35A5AFF"), Helper.String2ColorHex("FFFFFFFF"), Helper.String2ColorHex("5AA35AFF") };

        public Color GetGradeColor(int index)
        {
            return m_GradeColors[index];
        }
    }
}
