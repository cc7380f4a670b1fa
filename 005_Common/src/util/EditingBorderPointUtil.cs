/*
 * Adjusts the edit handles on a selection canvas. It keeps the four edge-midpoint handles centred
 * when the canvas changes size, and marks the top-left handle as locked or unlocked.
 */
using Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Common.util
{
    public class EditingBorderPointUtil
    {
        /// <summary>
        /// Every child must be a Border or the cast throws. Only the coordinate along each edge is
        /// set: a canvas 100 high with pointWidth 8 puts the left and right handles at top 46.
        /// </summary>
        public static void updatePointLocation(Canvas canvas, double pointWidth)
        {
            foreach (UIElement uiElement in canvas.Children)
            {
                Border border = (Border)uiElement;

                if (border.Name == "leftCenterBorder")
                {
                    border.SetValue(Canvas.TopProperty, (canvas.Height - pointWidth) / 2);
                }
                if (border.Name == "topCenterBorder")
                {
                    border.SetValue(Canvas.LeftProperty, (canvas.Width - pointWidth) / 2);
                }
                if (border.Name == "rightCenterBorder")
                {
                    border.SetValue(Canvas.TopProperty, (canvas.Height - pointWidth) / 2);
                }
                if (border.Name == "bottomCenterBorder")
                {
                    border.SetValue(Canvas.LeftProperty, (canvas.Width - pointWidth) / 2);
                }
            }
        }

        /// <summary>
        /// Only the Border named leftTopBorder changes: gray with a locked tooltip when locked,
        /// white with an empty tooltip otherwise. Other children are left alone, but they must
        /// still be Borders.
        /// </summary>
        public static void updateIsLocked(Canvas canvas, bool isLocked)
        {
            foreach (UIElement uiElement in canvas.Children)
            {
                Border border = (Border)uiElement;

                if (border.Name == "leftTopBorder")
                {
                    if (isLocked)
                    {
                        border.Background = Brushes.Gray;
                        border.ToolTip = "当前是锁定状态";
                    }
                    else
                    {
                        border.Background = Brushes.White;
                        border.ToolTip = "";
                    }
                }
            }


        }
    }
}
