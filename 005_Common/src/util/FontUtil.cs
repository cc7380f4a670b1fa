/*
 * Converts stored font settings to WPF values, falling back to a caller-supplied default when a
 * value is unset, and also when it is invalid for colors, weights and alignment.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Common.util
{
    /// <summary>
    /// 字体设置：未设置（0或空）时用默认值
    /// </summary>
    public class FontUtil
    {
        public static double getFontSize(int size, double defaultSize)
        {
            // Zero and negative values both count as unset: size 0 with a default of 14 gives 14.
            return size > 0 ? size : defaultSize;
        }

        public static double getFontLineHeight(int lineHeight, double defaultLineHeight)
        {
            return lineHeight > 0 ? lineHeight : defaultLineHeight;
        }

        public static FontFamily getFontFamily(string name, string defaultName)
        {
            return new FontFamily(string.IsNullOrWhiteSpace(name) ? defaultName : name);
        }

        /// <summary>
        /// 不带#的16进制颜色，6位RGB或8位ARGB；无效时用默认颜色
        /// </summary>
        public static SolidColorBrush getFontColor(string hex, string defaultHex)
        {
            Color color;
            // If the value is invalid, the default is parsed. If that also fails, the Black set in
            // tryParseColor remains. For example, "FF0000" gives red, and "zz" with a default of
            // "00FF00" gives green.
            if (!tryParseColor(hex, out color)) tryParseColor(defaultHex, out color);
            return new SolidColorBrush(color);
        }

        private static bool tryParseColor(string hex, out Color color)
        {
            color = Colors.Black;
            if (string.IsNullOrWhiteSpace(hex)) return false;
            try
            {
                // Surrounding spaces and any leading '#' are stripped before a single '#' is
                // added, so "#ff0000" and "ff0000" parse alike.
                color = (Color)ColorConverter.ConvertFromString("#" + hex.Trim().TrimStart('#'));
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// 如 "Bold"、"Normal"，无效时为Normal
        /// </summary>
        public static FontWeight getFontWeight(string weight)
        {
            try
            {
                // Blank input returns Normal without calling the converter, and a FormatException
                // from the converter is mapped to Normal.
                return string.IsNullOrWhiteSpace(weight) ? FontWeights.Normal : (FontWeight)new FontWeightConverter().ConvertFromString(weight);
            }
            catch (FormatException)
            {
                return FontWeights.Normal;
            }
        }

        /// <summary>
        /// 如 "Left"、"Center"、"Right"，无效时为Left
        /// </summary>
        public static TextAlignment getFontTextAlignment(string alignment)
        {
            TextAlignment result;
            // Matching ignores case, so "center" gives Center. Null fails TryParse and gives Left.
            return Enum.TryParse(alignment, true, out result) ? result : TextAlignment.Left;
        }
    }
}
