/*
 * Shows a document in a viewer for one page element, sized and placed from a DControl and the
 * page's screen size. Outside designer mode it turns pages on messages from the MqServer. With
 * autoplay, after an 800 ms delay, it scrolls down one unit per timer tick, pauses while the
 * viewer is pressed or touched, and can loop to the top. On unload it removes the message, input
 * and timer handlers, stops both timers and sets docViewer to null, which the timer ticks check
 * for.
 */
using Common.Converter;
using Common.Data;
using Common.MQ;
using Common.util;
using Model;
using System;
using System.IO.Packaging;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;


namespace Common.control
{
    /// <summary>
    /// CDocument.xaml 的交互逻辑
    /// </summary>
    public partial class CDocument : UserControl
    {

        /// <summary>
        /// Element settings (size, position, autoplay, loop, speed, id); updateElementAttr replaces
        /// them.
        /// </summary>
        private DControl currDControl = null;

        private bool isDesigner = true;


        string wordFullPath;

        /// <summary>
        /// Subscribed only outside designer mode, in DocViewer_Loaded; unsubscribed on unload.
        /// </summary>
        private readonly MqServer mqServer;

        private Cfg pageCfg = null;

        public CDocument(DControl currDControl, Cfg pageCfg,
            string wordFullPath,
            MqServer mqServer, bool isDesigner)
        {

            // The stored path is the result of FileUtil.notExistsShowDefault, which is given a
            // fallback path under the application base directory.
            wordFullPath = FileUtil.notExistsShowDefault(wordFullPath, AppDomain.CurrentDomain.BaseDirectory + Data.Params.CAudioNotExists);
            this.currDControl = currDControl;
            this.mqServer = mqServer;
            this.wordFullPath = wordFullPath;
            this.isDesigner = isDesigner;

            this.pageCfg = pageCfg;

            InitializeComponent();
            loadPageData();

                this.SizeChanged += WordUtil.Word_SizeChanged;

            this.Loaded += This_Loaded;
            this.Unloaded += This_Unloaded;
        }


        /// <summary>
        /// Sizes the viewer, loads the document and fits it to width, then leaves message and
        /// scroll setup to the viewer's Loaded event.
        /// </summary>
        private void loadPageData()
        {
            ////大小
            this.docViewer.Width = currDControl.width;
            this.docViewer.Height = currDControl.height;



            WordUtil.loadWord(docViewer, wordFullPath);

            docViewer.FitToWidth();

            docViewer.Loaded += DocViewer_Loaded;

        }

        private void DocViewer_Loaded(object sender, RoutedEventArgs e)
        {
            //非编辑状态下接收控制消息，并按需自动滚动
            if (!isDesigner)
            {
             
                this.mqServer.sendMsgEvent += Client_ReceiveMsgEvent;

                // The scroll timer is not made here; the one-shot delay timer creates it when it
                // fires.
                if (currDControl.autoplay)
                {
                    delay_Timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(800), IsEnabled = false };
                    delay_Timer.Tick += delay_Timer_Turn;
                    delay_Timer.Start();
                }

            }

        }

        private void This_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void This_Unloaded(object sender, RoutedEventArgs e)
        {
            // The delay timer is stopped too, in case the control unloads before it fires.
            if (delay_Timer != null)
            {
                delay_Timer.Tick -= delay_Timer_Turn;
                delay_Timer.Stop();
            }
            if (scroll_Timer != null)
            {
                scroll_Timer.Tick -= scroll_Timer_Turn;
                scroll_Timer.Stop();
            }


            docViewer.PreviewMouseLeftButtonDown -= DocViewer_PreviewMouseLeftButtonDown;
            docViewer.PreviewMouseLeftButtonUp -= DocViewer_PreviewMouseLeftButtonUp;
            docViewer.TouchDown -= DocViewer_TouchDown;
            docViewer.TouchUp -= DocViewer_TouchUp;


            this.mqServer.sendMsgEvent -= Client_ReceiveMsgEvent;

            // Removing this handler lets the cleanup run only once, since a second run would reach
            // the nulled docViewer.
            this.Unloaded -= This_Unloaded;

            this.SizeChanged -= WordUtil.Word_SizeChanged;

            //清理阅读引擎对象
            this.docViewer = null;
            this.mainGrid.Children.Clear();
            this.Resources.Clear();

            GC.Collect();
        }



        /// <summary>
        /// Ignores messages carrying this element's own id, turns one page for "gotoPreviousPage"
        /// or "gotoNextPage", and ignores any other text.
        /// </summary>
        void Client_ReceiveMsgEvent(VideoControlMessage msg)
        {

            if (currDControl.id == msg.id)
            {
                //自己发的消息不需要响应
                return;
            }


            if (msg.message == "gotoPreviousPage")
            {
                this.docViewer.PreviousPage();

            }
            else if (msg.message == "gotoNextPage")
            {
                this.docViewer.NextPage();

            }

        }

        #region 滚动播放


        DispatcherTimer delay_Timer = null;
        private void delay_Timer_Turn(object sender, EventArgs e)
        {
            // A tick already queued when the control unloads finds the viewer gone.
            if (null == docViewer) return;

            // Unhooks and stops itself so the delay fires only once.
            DispatcherTimer delayTimer = (DispatcherTimer)sender; delayTimer.Tick -= delay_Timer_Turn; delayTimer.Stop();
            //滚动速度 0正常。1快。2-100速度依次变慢
            //页面速度需要反转,以符合userControl的速度定义。业务要求。**** 比如设置为90，教学视频的定义方法里滚动间隔为10ms

            double turnPictureSpeed = 100 - currDControl.turnPictureSpeed;

            //避免因为操作UI数据出现问题，所以修正数据
            if (turnPictureSpeed <= 0)
                turnPictureSpeed = 1;

            // The interval is 100 minus the element speed, raised to at least 1 ms: speed 30 gives
            // 70 ms, and speed 100 or more gives 1 ms.
            scroll_Timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(turnPictureSpeed), IsEnabled = false };

            scroll_Timer.Tag = 0;
            scroll_Timer.Tick += scroll_Timer_Turn;
            scroll_Timer.Start();

            // Attached only now because these handlers call scroll_Timer directly, and it exists
            // only from this point.
            docViewer.PreviewMouseLeftButtonDown += DocViewer_PreviewMouseLeftButtonDown;
            docViewer.PreviewMouseLeftButtonUp += DocViewer_PreviewMouseLeftButtonUp;
            docViewer.TouchDown += DocViewer_TouchDown;
            docViewer.TouchUp += DocViewer_TouchUp;
        }

        /// <summary>
        /// Pressing or touching stops scrolling and releasing restarts it. If scrolling had already
        /// stopped at the end without looping, the next tick simply stops it again.
        /// </summary>
        private void DocViewer_TouchDown(object sender, System.Windows.Input.TouchEventArgs e)
        {
            scroll_Timer.Stop();
        }

        private void DocViewer_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            scroll_Timer.Stop();
        }

        private void DocViewer_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            scroll_Timer.Start();
        }
        private void DocViewer_TouchUp(object sender, System.Windows.Input.TouchEventArgs e)
        {
            scroll_Timer.Start();
        }


        DispatcherTimer scroll_Timer = null;
        public void scroll_Timer_Turn(object sender, EventArgs e)
        {

            if (null == docViewer) return;

            if (!docViewer.IsLoaded)
            {
                //没有加载出页面的时候可能有些不太正常的显示
                return;
            }
            //documentViewer 用此办法获取下ScrollViewer
            ScrollViewer scrollviewer = FrameworkElementUtil.GetChildObject<ScrollViewer>(docViewer, "PART_ContentHost");

            // With no ScrollViewer found under that template part, the tick does nothing.
            if (null == scrollviewer)
                return;

            double y = scrollviewer.VerticalOffset;

            double newY = y + 1;//y采用向下移动

            // At the bottom, without loop the timer stops; with loop it first pauses, then jumps
            // back to the top.
            if (newY >= scrollviewer.ScrollableHeight)
            {
                //是否循环滚动
                DispatcherTimer timer = (DispatcherTimer)sender;

                if (!currDControl.loop)
                {
                    timer.Stop();
                    return;
                }
                else
                {
                    // Tag counts the ticks spent at the bottom. Ticks 1 to 29 return without
                    // scrolling; on tick 30 the count resets to 0 and the offset jumps to 0, so at
                    // a 10 ms interval the pause lasts about 0.3 s.
                    int tagNum = Convert.ToInt32(timer.Tag);
                    tagNum++;
                    timer.Tag = tagNum;

                    if (tagNum < 30)
                    {
                        //先停一会儿
                        return;
                    }
                    else
                    {
                        tagNum = 0;
                        timer.Tag = tagNum;

                    }

                    newY = 0;
                }


            }
            scrollviewer.ScrollToVerticalOffset(newY);
        }

        #endregion


        #region 接口函数
        /// <summary>
        /// Treats the viewer's DataContext as the XpsDocument on display and closes its package,
        /// removing it from PackageStore under its Uri so the closed package is not kept there. It
        /// then converts origFilePath to XPS at xpsFilePath and loads newDocFilePath.
        /// </summary>
        public void updateContent(string newDocFilePath, string origFilePath, string xpsFilePath)
        {

            var src = this.docViewer.DataContext;

            XpsDocument xpsDoc = (XpsDocument)src;
            Package package = PackageStore.GetPackage(xpsDoc.Uri);
            package.Close();
            PackageStore.RemovePackage(xpsDoc.Uri);
            bool result = WordUtil.ConvertToXPS(origFilePath, xpsFilePath);

            WordUtil.loadWord(docViewer, newDocFilePath);
        }

        /// <summary>
        /// Releases the current package the same way as updateContent, then stores and loads the
        /// new path without converting it.
        /// </summary>
        public void updateElement(string wordFullPath)
        {

            var src = this.docViewer.DataContext;


            XpsDocument xpsDoc = (XpsDocument)src;
            Package package = PackageStore.GetPackage(xpsDoc.Uri);
            package.Close();
            PackageStore.RemovePackage(xpsDoc.Uri);

            this.wordFullPath = wordFullPath;
            WordUtil.loadWord(docViewer, wordFullPath);
        }
        /// <summary>
        /// Applies a new DControl: size on both control and viewer, position as a margin within the
        /// screen, opacity, clip and rotation.
        /// </summary>
        public void updateElementAttr(DControl ctl)
        {

            currDControl = ctl;

            //大小
            this.Width = currDControl.width;
            this.Height = currDControl.height;

            this.docViewer.Width = currDControl.width;
            this.docViewer.Height = currDControl.height;


            //位置
            int right = pageCfg.screenWidth - currDControl.left - currDControl.width;
            // Right and bottom margins take up the rest of the screen: a screen width of 1920,
            // left of 100 and width of 800 give a right margin of 1020.
            int bottom = pageCfg.screenHeight - currDControl.top - currDControl.height;
            this.Margin = new Thickness(currDControl.left, currDControl.top, right, bottom);

            //透明度，模式
            this.Opacity = currDControl.opacity / 100;
            this.Clip = GeometryUtil.getClip(currDControl.clip, currDControl.radius, currDControl.width, currDControl.height);
            //旋转
            TransformGroup transformGroup = new TransformGroup();
            // A new TransformGroup replaces the previous RenderTransform, so earlier transforms
            // are dropped.
            var rotateTransform = TransformGroupUtil.GetRotateTransform(transformGroup);
            rotateTransform.Angle = currDControl.rotateAngle;
            this.RenderTransform = transformGroup;


        }

        #endregion

    }
}
