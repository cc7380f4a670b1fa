/*
 * Computes where a dialog's close button goes, from the position code in
 * cfgBigScreen.dialogCloseBtnPosition measured against pageCfg's screen size. Each code picks a
 * corner or an edge midpoint, offset 25 outside the area by default. When the parent page is not
 * larger than the configured screen, the point is pulled back inside, using the parent page's own
 * size for the far edges.
 */
using Model;
using System.Windows;

namespace Common.util
{
    public class CloseButtonUtil
    {
        /// <summary>
        /// Code 1 is near the top-left corner, 2 top centre, 3 bottom-left, 4 bottom centre, 5
        /// bottom-right, 6 left middle and 7 right middle. Any other value, including 0 or
        /// negatives, gives the top-right corner; no argument is checked for null.
        /// </summary>
        public static Point getCloseButtonPosition(Cfg pageCfg, int parentPageWidth, int parentPageHeight, CfgBigScreen cfgBigScreen)
        {
            Point p = new Point(0, 0);

            if (cfgBigScreen.dialogCloseBtnPosition == 1)
            {
                p.X = -25;
                p.Y = -25;

                // The test uses OR, so a parent smaller in just one dimension already switches to
                // the inside placement: a 1920 by 1000 parent against a 1920 by 1080 screen does,
                // since 1920 <= 1920.
                if (parentPageWidth <= pageCfg.screenWidth || parentPageHeight <= pageCfg.screenHeight)
                {
                    p.X = 0;
                    p.Y = 0;
                }
            }
            else if (cfgBigScreen.dialogCloseBtnPosition == 2)
            {
                // Centred on the screen width after taking 50 off: a screenWidth of 800 gives X =
                // 375.
                p.X =  (pageCfg.screenWidth - 50) / 2;
                p.Y = -25;

                if (parentPageWidth <= pageCfg.screenWidth || parentPageHeight <= pageCfg.screenHeight)
                {
                    p.Y = 0;
                }
            }
            else if (cfgBigScreen.dialogCloseBtnPosition == 3)
            {
                p.X = -25;
                p.Y = pageCfg.screenHeight - 25;

                if (parentPageWidth <= pageCfg.screenWidth || parentPageHeight <= pageCfg.screenHeight)
                {
                    p.X = 0;
                    // The inside placement anchors to the parent page's bottom edge rather than to
                    // the configured screen height.
                    p.Y = parentPageHeight - 50;
                }
            }
            else if (cfgBigScreen.dialogCloseBtnPosition == 4)
            {
                p.X = (pageCfg.screenWidth - 50) / 2;
                p.Y = pageCfg.screenHeight - 25;

                if (parentPageWidth <= pageCfg.screenWidth || parentPageHeight <= pageCfg.screenHeight)
                {
                    p.Y = parentPageHeight - 50;
                }
            }
            else if (cfgBigScreen.dialogCloseBtnPosition == 5)
            {
                p.X = pageCfg.screenWidth - 25;
                p.Y = pageCfg.screenHeight - 25;

                if (parentPageWidth <= pageCfg.screenWidth || parentPageHeight <= pageCfg.screenHeight)
                {
                    p.X = parentPageWidth - 50;
                    p.Y = parentPageHeight - 50;
                }
            }
            else if (cfgBigScreen.dialogCloseBtnPosition == 6)
            {
                p.X = -25;
                p.Y = (pageCfg.screenHeight - 50) / 2;

                if (parentPageWidth <= pageCfg.screenWidth || parentPageHeight <= pageCfg.screenHeight)
                {
                    p.X = 0;
                }
            }
            else if (cfgBigScreen.dialogCloseBtnPosition == 7)
            {
                p.X = pageCfg.screenWidth - 25;
                p.Y = (pageCfg.screenHeight - 50) / 2;

                if (parentPageWidth <= pageCfg.screenWidth || parentPageHeight <= pageCfg.screenHeight)
                {
                    p.X = parentPageWidth - 50;
                }
            }
            else
            {
                // Fallback for unlisted codes: the right edge of the configured screen, half above
                // the top.
                p.X = pageCfg.screenWidth - 25;
                p.Y = -25;

                if (parentPageWidth <= pageCfg.screenWidth || parentPageHeight <= pageCfg.screenHeight)
                {
                    p.X = parentPageWidth - 50;
                    p.Y = 0;
                }
            }

            return p;
        }
    }
}
