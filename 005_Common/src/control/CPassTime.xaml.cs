/*
 * Shows how many whole days have passed since a configured start day, counted as days since
 * 1970-01-01. The constructor stores the control and page settings, builds the XAML and runs init,
 * which styles the text block, shows the first count and starts a one-minute timer that recomputes
 * it. updateElement swaps in new settings and restyles. updateElementAttr sizes and places the
 * control on the screen. When the control is unloaded, the timer is stopped and the handlers are
 * detached.
 */
using Common.util;
using Model;
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Common.control
{
    /// <summary>
    /// CPassTime.xaml 的交互逻辑
    /// </summary>
    public partial class CPassTime : UserControl
    {
        /// <summary>
        /// The timer is already enabled by its initializer. The count refreshes once a minute, so a
        /// new day appears within a minute after midnight.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer()
        {
            Interval = TimeSpan.FromSeconds(60),
            IsEnabled = true,
        };
        /// <summary>
        /// Read on every tick, so replacing it in updateElement makes the timer use the new
        /// startDays.
        /// </summary>
        Model.DControl currDControl = null;
        /// <summary>
        /// Supplies the screen size used to compute the right and bottom margins.
        /// </summary>
        Model.Cfg pageCfg = null;
        public CPassTime(Model.DControl ctl, Model.Cfg pageCfg)
        {
            currDControl = ctl;
            this.pageCfg = pageCfg;

            // Must run before init, because textBlock comes from the XAML.
            InitializeComponent();

            init();

            this.Unloaded += CCalendar_Unloaded;
            this.SizeChanged += CCalendar_SizeChanged;
        }
        #region Event Method

        private void CCalendar_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            timer.Tick -= Timer_Tick;
            timer.Stop();

            this.Unloaded -= CCalendar_Unloaded;
            this.SizeChanged -= CCalendar_SizeChanged;

            // Both handlers are removed first, so SizeChanged can no longer reach the nulled
            // block.
            textBlock = null;
            this.Resources.Clear();
            GC.Collect();
        }
        private void CCalendar_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            textBlock.Width = this.Width;
            textBlock.Height = this.Height;
        }

        #endregion
        #region Normal Method
        private void init()
        {
            //初始化 字体名称、大小、行距
            textBlock.FontSize = FontUtil.getFontSize(currDControl.fontSize, 24);
            textBlock.FontFamily = FontUtil.getFontFamily(currDControl.fontFamily, "宋体");
            textBlock.Foreground = FontUtil.getFontColor(currDControl.fontColor, "000000");
            textBlock.FontWeight = FontUtil.getFontWeight(currDControl.fontWeight);
            textBlock.TextAlignment = FontUtil.getFontTextAlignment(currDControl.fontTextAlignment);
            TextBlock.SetLineHeight(textBlock, FontUtil.getFontLineHeight(currDControl.fontLineHeight, 36));
            updateContent(currDControl.startDays);

            timer.Tick += Timer_Tick;
            timer.Start();
        }
        #endregion

        #region 绑定事件
        private void Timer_Tick(object sender, EventArgs e)
        {
            updateContent(currDControl.startDays);
        }
        #endregion

        private void updateContent(int startDays)
        {
            // Local time is used, so the day boundary is local midnight.
            TimeSpan span = DateTime.Now - DateTime.Parse("1970-1-1");
            int totalDays = (int) Math.Floor(span.TotalDays);
            // Example: 19000.7 elapsed days floors to 19000; with startDays 18990 the text is 10.
            // It is negative if startDays lies ahead.
            int passDays = totalDays - startDays;
            textBlock.Text = passDays.ToString();
        }

        public void updateElement(Model.DControl currDControl)
        {
            //定时器也按新的起始天数计算
            this.currDControl = currDControl;
            textBlock.FontSize = FontUtil.getFontSize(currDControl.fontSize, 24);
            textBlock.FontFamily = FontUtil.getFontFamily(currDControl.fontFamily, "宋体");
            textBlock.Foreground = FontUtil.getFontColor(currDControl.fontColor, "000000");
            textBlock.FontWeight = FontUtil.getFontWeight(currDControl.fontWeight);
            textBlock.TextAlignment = FontUtil.getFontTextAlignment(currDControl.fontTextAlignment);
            TextBlock.SetLineHeight(textBlock, FontUtil.getFontLineHeight(currDControl.fontLineHeight, 36));
            updateContent(currDControl.startDays);
        }

        public void updateElementAttr(Model.DControl currDControl)
        {
            this.Width = currDControl.width;
            this.Height = currDControl.height;
            // Example: screenWidth 1920, left 100 and width 300 give a right margin of 1520.
            int marginRight = pageCfg.screenWidth - currDControl.left - currDControl.width;
            int marginBottom = pageCfg.screenHeight - currDControl.top - currDControl.height;
            this.Margin = new System.Windows.Thickness(currDControl.left, currDControl.top, marginRight, marginBottom);
            // Opacity is stored as a percentage, so 80 becomes 0.8.
            this.Opacity = currDControl.opacity / 100d;
        }
    }
}
