using System;
using System.Windows;

namespace Common.util
{
    /// <summary>
    /// 数学工具类
    /// </summary>
    public class MathUtil
    {
        /// <summary>
        /// 获取sin值
        /// </summary>
        /// <param name="vector">方向向量</param>
        /// <returns>向量正弦值(-1~1)</returns>
        public static double getSinVal(Vector vector)
        {
            // A zero-length vector gives NaN, because it divides 0 by 0.
            return vector.Y / vector.Length;
        }

        /// <summary>
        /// 获取cos值
        /// </summary>
        /// <param name="vector">方向向量</param>
        /// <returns>向量余弦值(-1~1)</returns>
        public static double getCosVal(Vector vector)
        {
            return vector.X / vector.Length;
        }

        /// <summary>
        /// 获取sin值
        /// </summary>
        /// <param name="angle">角度</param>
        /// <returns>向量正弦值</returns>
        public static double getSinVal(double angle)
        {
            // The angle is in degrees. For example, 30 becomes π/6, and its sine is 0.5.
            double tArc = Math.PI * angle / 180.0;//计算弧度

            double xy = Math.Sin(tArc);//正弦
            return xy;
        }

        /// <summary>
        /// 获取cos值
        /// </summary>
        /// <param name="angle">角度</param>
        /// <returns>余弦值</returns>
        public static double getCosVal(double angle)
        {
            double tArc = Math.PI * angle / 180.0;//计算弧度

            double xy = Math.Cos(tArc);//余弦
            return xy;
        }
    }
}
