/*
 * Supports page navigation and screen fitting for WPF views. RemoveBackEntry drops the newest
 * back-history entry of a Frame when one exists. Both getMaxPercent overloads compare the screen
 * size with a fixed design size on each axis and keep the smaller ratio, so the whole design fits
 * on screen. The int overload reads the primary screen and caps the result at 100, while the
 * double overload reads a ScreenCfg and has no cap. The private helpers read a window's DPI
 * through GDI+ and map common DPI values to scaling percentages.
 */
using Model;
using System;
using System.Windows.Controls;

namespace Common.util
{
    /// <summary>
    /// 框架工具类
    /// </summary>
    public class FrameUtil
    {
        /// <summary>
        /// 移除后退历史记录
        /// </summary>
        /// <param name="frame"></param>
        /// <returns></returns>
        public static bool RemoveBackEntry(System.Windows.Controls.Frame frame)
        {
            // Stays false when the frame has no back history, so callers can tell whether an entry
            // was removed.
            bool ret = false;

            //是否有后退历史记录
            if (frame.CanGoBack)
            {
                //移除历史记录
                frame.RemoveBackEntry();
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// 获取页面设计尺寸自动适应分辨率缩放百分比,取比例最小的值
        /// </summary>
        /// <param name="cfgWidth"></param>
        /// <param name="cfgHeight"></param>
        /// <returns></returns>
        public static int getMaxPercent(double cfgWidth, double cfgHeight)
        {
            // SystemParameters gives the primary screen size in WPF device-independent units.
            double scWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
            double scHeight = System.Windows.SystemParameters.PrimaryScreenHeight;

            double curWidthPercent = scWidth / cfgWidth;
            double curHeightPercent = scHeight / cfgHeight;

            int retPercent = 100;

            // Example: a 1920x1080 screen and a 1920x1200 design give ratios 1.0 and 0.9, so the
            // height branch yields floor(90.0) = 90. Equal ratios take the else branch, which
            // gives the same value.
            if (curWidthPercent < curHeightPercent)
            {
                retPercent = (int)Math.Floor(curWidthPercent * 100);
            }
            else
            {
                retPercent = (int)Math.Floor(curHeightPercent * 100);
            }

            // Never scales up: a 3840x2160 screen with a 1920x1080 design gives 200, which is
            // returned as 100.
            if (retPercent > 100) retPercent = 100;

            return retPercent;
        }

        /// <summary>
        /// 获取页面设计尺寸自动适应分辨率缩放百分比,取比例最小的值
        /// </summary>
        /// <param name="cfgWidth"></param>
        /// <param name="cfgHeight"></param>
        /// <returns></returns>
        public static double getMaxPercent(double cfgWidth, double cfgHeight, ScreenCfg screenCfg)
        {
            double scWidth = screenCfg.wpfScreenWidth;
            double scHeight = screenCfg.wpfScreenHeight;

            double curWidthPercent = scWidth / cfgWidth;
            double curHeightPercent = scHeight / cfgHeight;

            double retPercent = 100;

            if (curWidthPercent < curHeightPercent)
            {
                retPercent = curWidthPercent * 100;
            }
            else
            {
                retPercent = curHeightPercent * 100;
            }

            // Unlike the int overload, the percentage is neither floored nor capped, so a screen
            // with 1.5 times the design size returns 150.0.
            return retPercent;
        }


        /// <summary>
        /// 获取当前分辨率对应的系统缩放
        /// </summary>
        /// <param name="wpfHwnd">wpf窗体句柄</param>
        private static void getCurrScreenPercent(IntPtr wpfHwnd)
        {
            int x, y;
            SystemDpi(out x, out y, wpfHwnd);

            Console.WriteLine(x.ToString());
        }

        /// <summary>
        /// 获取当前分辨率对应的系统缩放大小
        /// </summary>
        /// <param name="x">水平百分比</param>
        /// <param name="y">竖直百分比</param>
        /// <param name="wpfHwnd">wpf窗体句柄</param>
        private static void SystemDpi(out int x, out int y, IntPtr wpfHwnd)
        {
            // DpiX and DpiY come from the GDI+ surface of the given window handle and are
            // truncated to whole numbers.
            using (System.Drawing.Graphics currentGraphics = System.Drawing.Graphics.FromHwnd(wpfHwnd))
            {
                x = (int)currentGraphics.DpiX;
                y = (int)currentGraphics.DpiY;
                currentGraphics.Dispose();
            }
        }


        /// <summary>
        /// 多种情况
        /// </summary>
        /// <param name="DpiIndex"></param>
        /// <returns></returns>
        private static double Scaling(int DpiIndex)
        {
            // 96 DPI is 100%, and each further 24 DPI adds 25%, so 120 gives 125. Any unlisted
            // value falls back to 100.
            switch (DpiIndex)
            {
                case 96:
                    //100% 
                    return 100.0;
                case 120:
                    //125%
                    return 125;
                case 144:
                    //150%
                    return 150;
                case 168:
                    //175%
                    return 175;
                case 192:
                    //200%
                    return 200;
            }
            return 100;
        }
    }
}
