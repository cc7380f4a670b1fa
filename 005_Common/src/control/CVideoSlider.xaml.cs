/*
 * A WPF user control that shows a playback position on a styled slider and keeps it in step with
 * peer controls through an MqServer. The constructor stores the dto and page config, restyles the
 * slider from the dto, and hooks the mouse and touch press/release handlers. Loading subscribes to
 * the server's message event and unloading undoes every subscription. While the user holds the
 * slider, incoming positions are ignored. On release the position is raised as "timelineSliderIn"
 * plus the value. Messages from other ids that start with "timelineSliderOut" move the slider on
 * the UI thread.
 */
using Common.MQ;
using Common.util;
using Model;
using Model.dto;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Common.control
{
    public partial class CVideoSlider : UserControl
    {
        /// <summary>
        /// The handler gets this control's dto and a text message; the only message built here is
        /// "timelineSliderIn" followed by the slider value, e.g. "timelineSliderIn42.5".
        /// </summary>
        public delegate void TimeLineSliderHandler(DControl dControl, string message);

        /// <summary>
        /// 进度条事件
        /// </summary>
        public event TimeLineSliderHandler TimeLineSliderEvent;

        /// <summary>
        /// 触发事件
        /// </summary>
        /// <param name="message">消息内容</param>
        public void RaiseEvent(string message)
        {
            // With no subscriber the delegate is null, so the raise is skipped instead of
            // throwing.
            if (TimeLineSliderEvent != null)
            {
                this.TimeLineSliderEvent(dto, message);
            }
        }
        /// <summary>
        /// Set by each touch handler so that the next mouse handler, which may be the mouse event
        /// WPF promotes from that touch, only clears it rather than acting a second time.
        /// </summary>
        private bool isSupportTouch = false;
        /// <summary>
        /// False from press to release, so server positions cannot pull the thumb away while the
        /// user drags it.
        /// </summary>
        private bool isReceiveData = true;
        private Cfg pageCfg = null;
        /// <summary>
        /// Source of the styling values and of the id used to skip messages carrying this control's
        /// own id.
        /// </summary>
        private DControlDto dto = null;
        private MqServer mqServer = null;
        public CVideoSlider(DControlDto dto, MqServer mqServer, bool isDesign, Cfg pageCfg)
        {
            this.dto = dto;
            this.mqServer = mqServer;
            this.pageCfg = pageCfg;
            InitializeComponent();
            // Styles are edited and slider handlers hooked once per instance, while the server
            // subscription follows the loaded state.
            LoadPageData();
            Loaded += this_Loaded;
            Unloaded += this_Unloaded;
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            mqServer.sendMsgEvent += Client_ReceiveMsgEvent;
        }

        private void this_Unloaded(object sender, RoutedEventArgs e)
        {
            TimelineSlider.PreviewMouseLeftButtonDown -= this.TimelineSlider_MouseDown;
            TimelineSlider.PreviewMouseLeftButtonUp -= this.TimelineSlider_MouseUp;
            TimelineSlider.PreviewTouchDown -= this.TimelineSlider_TouchDown;
            TimelineSlider.PreviewTouchUp -= this.TimelineSlider_TouchUp;
            mqServer.sendMsgEvent -= Client_ReceiveMsgEvent;
            // The unload handler then removes itself, and the children and resources, including
            // the styles loadSlider edited, are cleared.
            Unloaded -= this_Unloaded;
            mainGrid.Children.Clear();
            this.Resources.Clear();
            System.GC.Collect();
        }

        private void LoadPageData()
        {
            loadSlider();
            TimelineSlider.PreviewMouseLeftButtonDown += this.TimelineSlider_MouseDown;
            TimelineSlider.PreviewMouseLeftButtonUp += this.TimelineSlider_MouseUp;
            TimelineSlider.PreviewTouchDown += this.TimelineSlider_TouchDown;
            TimelineSlider.PreviewTouchUp += this.TimelineSlider_TouchUp;
        }

        /// <summary>
        /// 加载进度条
        /// </summary>
        private void loadSlider()
        {
            //Thumb
            double ThumbWidth = dto.sliderThumbWidth == 0 ? 28 : dto.sliderThumbWidth;
            // A zero size in the dto means unset, so each side falls back to 28; e.g. width 0 and
            // height 40 give a 28 by 40 thumb.
            double ThumbHeight = dto.sliderThumbHeight == 0 ? 28 : dto.sliderThumbHeight;
            Style sliderThumbStyle = (Style)this.Resources["Slider_Thumb"];
            // The resource style is changed in place: setters are matched by property name, and
            // the Template setter gets a new template whose only element is an Image filled with
            // the picture from sliderThumbUrl.
            foreach (Setter item in sliderThumbStyle.Setters)
            {
                if (item.Property.Name == "Width") item.Value = ThumbWidth;
                if (item.Property.Name == "Height") item.Value = ThumbHeight;
                if (item.Property.Name == "Template")
                {
                    ControlTemplate tem = new ControlTemplate();
                    tem.TargetType = typeof(System.Windows.Controls.Primitives.Thumb);
                    BitmapImage bi = FileUtil.readImage(dto.sliderThumbUrl);
                    FrameworkElementFactory fe = new FrameworkElementFactory(typeof(System.Windows.Controls.Image), "Image");
                    fe.SetValue(System.Windows.Controls.Image.SourceProperty, bi);
                    fe.SetValue(System.Windows.Controls.Image.StretchProperty, System.Windows.Media.Stretch.Fill);
                    tem.VisualTree = fe;
                    item.Value = tem;
                }
            }

            //没播放过的进度样式
            double DefaultHeight = dto.sliderLineHeight == 0 ? 4 : dto.sliderLineHeight;
            // The track height falls back to 4 when unset; FontUtil turns the dto colour string
            // into a brush, with the given hex string as its fallback argument.
            SolidColorBrush lineColor1 = FontUtil.getFontColor(dto.sliderLineDefaultColor, "c0c0c0");
            Style DefaultLine_Style = (Style)this.Resources["DefaultLine_Style"];
            foreach (Setter item in DefaultLine_Style.Setters)
            {
                if (item.Property.Name == "Height") item.Value = DefaultHeight;
                if (item.Property.Name == "Template")
                {
                    ControlTemplate tem = new ControlTemplate();
                    tem.TargetType = typeof(System.Windows.Controls.Primitives.RepeatButton);
                    // Each track template is a single Border painted with the brush, so the
                    // RepeatButton draws as a plain coloured bar.
                    FrameworkElementFactory fe = new FrameworkElementFactory(typeof(System.Windows.Controls.Border), "Border");
                    fe.SetValue(System.Windows.Controls.Border.BackgroundProperty, lineColor1);
                    tem.VisualTree = fe;
                    item.Value = tem;
                }
            }

            //已播放过的进度样式
            SolidColorBrush lineColor2 = FontUtil.getFontColor(dto.sliderLinePassedColor, "00b3fe");
            Style PassedLine_Style = (Style)this.Resources["PassedLine_Style"];
            foreach (Setter item in PassedLine_Style.Setters)
            {
                // The played part reuses DefaultHeight, so both parts of the track share one
                // height and differ only in brush.
                if (item.Property.Name == "Height") item.Value = DefaultHeight;
                if (item.Property.Name == "Template")
                {
                    ControlTemplate tem = new ControlTemplate();
                    tem.TargetType = typeof(System.Windows.Controls.Primitives.RepeatButton);
                    FrameworkElementFactory fe = new FrameworkElementFactory(typeof(System.Windows.Controls.Border), "Border");
                    fe.SetValue(System.Windows.Controls.Border.BackgroundProperty, lineColor2);
                    tem.VisualTree = fe;
                    item.Value = tem;
                }
            }
        }

        private void updateStyle()
        {
        }

        //进度条按下事件
        private void TimelineSlider_MouseDown(object sender, EventArgs e)
        {
            // A press that follows a touch only clears the flag; a plain mouse press stops
            // incoming updates until release.
            if (isSupportTouch == true)//触摸经过的MOUSE
            {
                isSupportTouch = false;
            }
            else
            {
                isReceiveData = false;
            }
        }

        //进度条松开事件
        private void TimelineSlider_MouseUp(object sender, EventArgs e)
        {
            if (isSupportTouch == true)//触摸经过的MOUSE
            {
                isSupportTouch = false;
            }
            else
            {
                // Only a plain mouse release reports the position; after a touch, TouchUp has
                // already reported it.
                RaiseEvent("timelineSliderIn" + TimelineSlider.Value.ToString());
                isReceiveData = true;
            }
        }

        private void TimelineSlider_TouchDown(object sender, TouchEventArgs e)
        {
            // Blocks server updates for the duration of the touch and marks the next mouse press
            // as touch-driven.
            isSupportTouch = true;
            isReceiveData = false;
        }

        private void TimelineSlider_TouchUp(object sender, TouchEventArgs e)
        {
            isSupportTouch = true;
            // Reports the position and resumes updates, then leaves the flag set so a following
            // mouse release does not report the same position again.
            RaiseEvent("timelineSliderIn" + TimelineSlider.Value.ToString());
            isReceiveData = true;
        }

        /// <summary>
        /// 接收服务器传回的数据
        /// </summary>
        /// <param name="msg"></param>
        private void Client_ReceiveMsgEvent(Data.VideoControlMessage msg)
        {
            // Messages are dropped during a drag, and those carrying this control's own id are
            // skipped.
            if (isReceiveData == false) return;
            if (dto.id == msg.id) return;
            // The slider may only be changed on the control's dispatcher thread; BeginInvoke
            // queues the work there without blocking the sender.
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (msg.message.StartsWith("timelineSliderOut"))
                    {
                        // e.g. "timelineSliderOut37.5" becomes "37.5" and then 37.5; messages with
                        // any other prefix do nothing.
                        string value = msg.message.Replace("timelineSliderOut", "");
                        double val = DataUtil.ToDouble(value);
                        gotoTimeLineSliderPosition(val);
                    }

                }));
        }

        private void gotoTimeLineSliderPosition(double val)
        {
            // A value of zero or below never moves the slider.
            if (val <= 0) return;
            TimelineSlider.Value = val;
        }

        public void updateElementAttr(DControlDto dto)
        {
            // Uses the dto passed in, not the stored field, so later messages are still filtered
            // by the original id.
            this.Width = (double)dto.width;
            this.Height = (double)dto.height;
            // Right and bottom margins are what remains of the screen, so the control lands at
            // left/top; e.g. screen width 1920, left 100 and width 400 give a right margin of
            // 1420.
            int right = pageCfg.screenWidth - dto.left - dto.width;
            int bottom = pageCfg.screenHeight - dto.top - dto.height;
            this.Margin = new System.Windows.Thickness((double)dto.left, (double)dto.top, (double)right, (double)bottom);
            // Opacity is kept as a percentage, so 80 becomes 0.8.
            this.Opacity = (double)dto.opacity / 100.0;
        }
    }
}
