/*
 * Builds WPF clipping geometry from configuration values. Path markup is parsed with
 * Geometry.Parse. Without markup, a positive radius gives a rounded rectangle of the element's
 * size; otherwise the result is null.
 */
using System;
using System.Windows.Media;

namespace Common.util
{
    /// <summary>
    /// 几何类工具类
    /// </summary>
    public class GeometryUtil
    {
        /// <summary>
        /// 字符串转换几何类
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Geometry string2Geometry(string str)
        {
            if (string.IsNullOrWhiteSpace(str)) return null;

            // Malformed markup returns null instead of throwing.
            try
            {
                Geometry gm = System.Windows.Media.Geometry.Parse(str);
                return gm;
            }
            catch(Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取裁切元素
        /// </summary>
        /// <param name="clip"></param>
        /// <returns></returns>
        public static Geometry getClip(string clip,int radius,int width,int height)
        {
            Geometry geo = null;
            //优先取裁切
            if (!string.IsNullOrWhiteSpace(clip))
            {
                // A clip string that fails to parse yields null, and the radius is not used as a
                // fallback.
                geo = string2Geometry(clip);
            }
            //次选其次取圆角
            else if (radius > 0)
            {
                // Example: width 200, height 100 and radius 8 give a 200x100 rectangle at 0,0 with
                // 8-unit corners.
                geo = new System.Windows.Media.RectangleGeometry(new System.Windows.Rect(0, 0, width, height), radius, radius);
            }
            else
            {
                ///取默认值
                geo = null;
            }

            return geo;
        }
    }
}
