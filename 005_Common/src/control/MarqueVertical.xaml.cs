/*
 * Shows a list of images as rows in a ListBox that scrolls upward one pixel per timer tick; in
 * loop mode it jumps back to the top once the appended copy of the first rows fills the view. The
 * constructor normalizes the list and calls init, which sizes the rows and builds the item data.
 * UserControl_Loaded then finds the inner ScrollViewer, starts the timer and subscribes to the
 * message server, and UserControl_UnLoaded removes that wiring. Each scroll change recomputes the
 * top item index, which drives lazy image decoding in loadImage and the highlighted dot in the
 * page indicator. Mouse and touch handlers pause the timer while pressed, treat a press that never
 * moved more than 10 pixels as a tap and raise MarqueVerticalItemEvent for the tapped row, while
 * server messages step one row or pause and resume the timer.
 */
using Common.Data;
using Common.MQ;
using Model;
using Model.dto;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using Brushes = System.Windows.Media.Brushes;
using ColorConverter = System.Windows.Media.ColorConverter;
using Image = System.Windows.Controls.Image;
using MessageBox = System.Windows.MessageBox;
using ImageSource = System.Windows.Media.ImageSource;
using Timer = System.Threading.Timer;

namespace Common.control
{
    /// <summary>
    /// MarqueVertical.xaml 的交互逻辑
    /// </summary>
    public partial class MarqueVertical : UserControl
    {
        /// <summary>
        /// Control configuration (size, rows, spacing, autoplay, loop, position); updateElementAttr
        /// replaces it, and the handlers read autoplay, loop and sizes from it.
        /// </summary>
        private DControl currDControl = null;
        /// <summary>
        /// 轮播定时器
        /// </summary>
        DispatcherTimer turnImage_Timer = null;
        //滚动条监听，判断滚动方向
        private bool isMouseDown = false;//鼠标是否按下
        /// <summary>
        /// Y of the press relative to this control; the move handlers compute moveY = startY -
        /// current Y, so dragging upward gives a positive value.
        /// </summary>
        private double startY = 0;//鼠标起点坐标
        /// <summary>
        /// Scroll offset captured at the press; a mouse drag scrolls to offsetTop + moveY, so the
        /// content follows the pointer from where it started.
        /// </summary>
        private double offsetTop = 0;//滚动条上位移量
        private double moveY = 0;//鼠标触动过程中，突变
        /// <summary>
        /// Index into list of the item at the top of the view, as last computed in
        /// Marque_scrollViewer_ScrollChanged; it selects the highlighted dot and is reset to 0 on
        /// every rebuild.
        /// </summary>
        private int turnImageWhich = 0;//当前执行到哪张图片
        /// <summary>
        /// Normalized image list; the page indicator binds to it directly, while the scrolling list
        /// gets converted copies.
        /// </summary>
        private List<TurnPictureImagesDto> list = null;
        /// <summary>
        /// Set by each touch handler; the next mouse handler that sees it clears it and returns, so
        /// a mouse event following a touch event does not repeat the press, drag or tap.
        /// </summary>
        bool isSupportTouch = false;
        /// <summary>
        /// Pixel height of one row without spacing; each row occupies itemHeight + spacing because
        /// fillImage gives every row spacing/2 above and below.
        /// </summary>
        int itemHeight = 0;
        /// <summary>
        /// Signature for a tap on a row: the item, the row button's size, a point derived from the
        /// control's left/top, the page id and the tapped button.
        /// </summary>
        public delegate void MarqueVerticalItemHandler(TurnPictureImagesDto dto, double width, double height, Point point, int pageId, object obj);
        public event MarqueVerticalItemHandler MarqueVerticalItemEvent;
        /// <summary>
        /// Forwards a tap to subscribers, adding currDControl.pageId and currItem; nothing happens
        /// when there are no subscribers.
        /// </summary>
        public void RaiseEvent(TurnPictureImagesDto dto, double width, double height, Point point)
        {
            if (MarqueVerticalItemEvent != null)
            {
                MarqueVerticalItemEvent(dto, width, height, point, currDControl.pageId, this.currItem);
            }
        }
        /// <summary>
        /// Becomes true once a drag exceeds 10 pixels from the press point and blocks the tap event
        /// on release; each press resets it.
        /// </summary>
        bool isMoving = false;
        /// <summary>
        /// Button of the row last pressed, set by item_PreviewMouseDown or item_PreviewTouchDown;
        /// the release handlers read its Tag and size.
        /// </summary>
        Button currItem = null;
        /// <summary>
        /// ScrollViewer inside marque_stackPanel; it stays null until UserControl_Loaded finds it,
        /// so handlers that use it depend on Loaded having run.
        /// </summary>
        ScrollViewer imgListScrlollViewer = null;
        Cfg pageCfg = null;
        MqServer mqServer = null;
        /// <summary>
        /// When true the control is a static preview: no input handlers, hidden scroll bar and a
        /// one-hour timer.
        /// </summary>
        bool isDesigner = true;
        /// <summary>
        /// The order matters: init needs the XAML parts from InitializeComponent and the timer
        /// created below, because design mode stops and replaces that timer.
        /// </summary>
        public MarqueVertical(DControl ctl, bool isDesigner, List<TurnPictureImagesDto> list, Cfg pageCfg, MqServer mqServer)
        {
            currDControl = ctl;
            this.isDesigner = isDesigner;
            //处理空白图片问题
            list = Common.util.TurnPictureUtil.setUrlToDefualtSysimg(list);
            this.list = list;
            this.pageCfg = pageCfg;
            this.mqServer = mqServer;
            InitializeComponent();

            // Higher speed means a shorter tick; e.g. speed 80 gives 20 ms, and speed 100 or more
            // would give 0 or less, so it is raised to 1 ms.
            double ts = 100 - currDControl.turnPictureSpeed;
            if (ts <= 0) ts = 1;

            // Created disabled and without a Tick handler; UserControl_Loaded attaches Timer_Turn
            // and starts it when autoplay is set.
            turnImage_Timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(ts),
                IsEnabled = false
            };

            // Builds rows now, but images are not decoded until Loaded, once containers exist.
            init(ctl, isDesigner, list);
            this.Loaded += UserControl_Loaded;
            this.Unloaded += UserControl_UnLoaded;
        }

        /// <summary>
        /// Removes everything wired by init and UserControl_Loaded and empties the lists, so the
        /// control drops its server subscription and item visuals when removed.
        /// </summary>
        private void UserControl_UnLoaded(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("Marque:UserControl_UnLoaded");

            // Loaded is detached as well, so the setup in UserControl_Loaded does not run again
            // for this instance.
            this.Loaded -= UserControl_Loaded;
            this.Unloaded -= UserControl_UnLoaded;

            //图片尺寸变化事件
            this.SizeChanged -= userControl1_SizeChanged;

            //轮播定时器
            turnImage_Timer.Tick -= Timer_Turn;
            turnImage_Timer.Stop();

            //滚动条监听，判断滚动方向
            marque_stackPanel.PreviewMouseDown -= new MouseButtonEventHandler(marque_scrollViewer_PreviewMouseDown);
            marque_stackPanel.PreviewMouseMove -= new MouseEventHandler(marque_scrollViewer_PreviewMouseMove);
            marque_stackPanel.PreviewMouseUp -= new MouseButtonEventHandler(marque_scrollViewer_PreviewMouseUp);
            marque_stackPanel.TouchDown -= new EventHandler<TouchEventArgs>(marque_scrollViewer_PreviewTouchDown);
            marque_stackPanel.TouchMove -= new EventHandler<TouchEventArgs>(marque_stackPanel_PreviewTouchMove);
            marque_stackPanel.TouchUp -= new EventHandler<TouchEventArgs>(marque_stackPanel_PreviewTouchUp);

            marque_stackPanel.ManipulationBoundaryFeedback -= Marque_scrollViewer_ManipulationBoundaryFeedback;

            // imgListScrlollViewer is only assigned in UserControl_Loaded, so this line expects
            // Loaded to have run first.
            imgListScrlollViewer.ScrollChanged -= Marque_scrollViewer_ScrollChanged;

            // Detaching here stops messages from the server reaching this control after it leaves
            // the tree.
            mqServer.sendMsgEvent -= Client_ReceiveMsgEvent;

            // ItemsSource must be null before Items.Clear, since ItemsControl does not allow
            // direct changes to Items while a source is bound.
            pagePanel.ItemsSource = null;
            marque_stackPanel.ItemsSource = null;
            pagePanel.Items.Clear();
            marque_stackPanel.Items.Clear();
            mainContainer.Children.Clear();
            this.Resources.Clear();

            GC.Collect();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="ctl"></param>
        /// <param name="isDesign"></param>
        /// <param name="list"></param>
        private void init(DControl ctl, bool isDesign, List<TurnPictureImagesDto> list)
        {
            // Row height from the configured height; e.g. height 600, rowNum 4, spacing 10 gives
            // ceil(150) - 10 = 140, so four rows of 150 with margins fill the view.
            itemHeight = (int)(Math.Ceiling(ctl.height * 1.0 / ctl.rowNum) - ctl.spacing);

            // Builds the item data using the itemHeight just computed, so that value must be set
            // before this call.
            fillImage(ctl, list);

            //单击跳转url
            if (!isDesign)
            {
                //updateElement/updateElementAttr再次初始化时，先去掉上次加的事件
                marque_stackPanel.PreviewMouseDown -= new MouseButtonEventHandler(marque_scrollViewer_PreviewMouseDown);
                marque_stackPanel.PreviewMouseMove -= new MouseEventHandler(marque_scrollViewer_PreviewMouseMove);
                marque_stackPanel.PreviewMouseUp -= new MouseButtonEventHandler(marque_scrollViewer_PreviewMouseUp);
                marque_stackPanel.TouchDown -= new EventHandler<TouchEventArgs>(marque_scrollViewer_PreviewTouchDown);
                marque_stackPanel.TouchMove -= new EventHandler<TouchEventArgs>(marque_stackPanel_PreviewTouchMove);
                marque_stackPanel.TouchUp -= new EventHandler<TouchEventArgs>(marque_stackPanel_PreviewTouchUp);
                marque_stackPanel.ManipulationBoundaryFeedback -= Marque_scrollViewer_ManipulationBoundaryFeedback;

                // Removing before adding keeps exactly one subscription per event, however often
                // updateElement or updateElementAttr calls init again.
                marque_stackPanel.PreviewMouseDown += new MouseButtonEventHandler(marque_scrollViewer_PreviewMouseDown);
                marque_stackPanel.PreviewMouseMove += new MouseEventHandler(marque_scrollViewer_PreviewMouseMove);
                marque_stackPanel.PreviewMouseUp += new MouseButtonEventHandler(marque_scrollViewer_PreviewMouseUp);
                marque_stackPanel.TouchDown += new EventHandler<TouchEventArgs>(marque_scrollViewer_PreviewTouchDown);
                marque_stackPanel.TouchMove += new EventHandler<TouchEventArgs>(marque_stackPanel_PreviewTouchMove);
                marque_stackPanel.TouchUp += new EventHandler<TouchEventArgs>(marque_stackPanel_PreviewTouchUp);

                marque_stackPanel.ManipulationBoundaryFeedback += Marque_scrollViewer_ManipulationBoundaryFeedback;
            }
            else
            {
                // In design mode the list only shows the first rows: no scroll bar, no timer
                // movement and no input.
                marque_stackPanel.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
                //替换前停掉旧的定时器
                turnImage_Timer.Tick -= Timer_Turn;
                turnImage_Timer.Stop();
                // The replacement interval is one hour; UserControl_Loaded attaches Timer_Turn to
                // whichever timer is current at that moment.
                turnImage_Timer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(3600000),
                    IsEnabled = false
                };
                // Disabling the list keeps design-mode clicks from reaching the rows.
                marque_stackPanel.IsEnabled = false;
            }


        }

        /// <summary>
        /// Marking the event handled keeps WPF from shifting the window when touch panning hits the
        /// end of the list.
        /// </summary>
        private void Marque_scrollViewer_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Touch release: fires the tap event if the finger never moved more than 10 pixels,
        /// resumes autoplay and releases the touch captured on press.
        /// </summary>
        private void marque_stackPanel_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            isSupportTouch = true;
            isMouseDown = false;
            if (!isMoving && currItem != null)
            {
                // Tag holds the MarqueItemData built in fillImage; it is passed on as a
                // TurnPictureImagesDto.
                var dto = (MarqueItemData)currItem.Tag;
                var transform = currItem.TransformToAncestor(this);
                // The control's left/top is mapped through the transform from the row button to
                // this control, so the point varies with the row's position and the scroll.
                Point selfPoint = transform.Transform(new Point(currDControl.left, currDControl.top));
                RaiseEvent(dto, currItem.Width, currItem.Height, selfPoint);
            }
            // The timer stopped on press restarts only when autoplay is configured; otherwise
            // scrolling stays manual.
            if (currDControl.autoplay)
            {
                turnImage_Timer.Start();
            }
            // Releasing the capture taken in the touch-down handler lets later touches reach other
            // elements.
            imgListScrlollViewer.ReleaseTouchCapture(e.TouchDevice);
            e.Handled = true;

        }

        /// <summary>
        /// Only tracks whether the touch became a drag; the scrolling itself comes from the
        /// ScrollViewer's own panning set up in UserControl_Loaded.
        /// </summary>
        private void marque_stackPanel_PreviewTouchMove(object sender, TouchEventArgs e)
        {
            isSupportTouch = true;
            if (isMouseDown == true)
            {
                double pY = e.GetTouchPoint(this).Position.Y;
                moveY = startY - pY;
                double top = moveY + offsetTop;
                if (Math.Abs(moveY) > 10)
                    isMoving = true;
            }
        }

        /// <summary>
        /// Touch press: pauses autoplay, records the start offset and position, and captures the
        /// touch on the ScrollViewer so moves and release arrive even outside the list.
        /// </summary>
        private void marque_scrollViewer_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            isSupportTouch = true;
            //点击后暂停轮播
            turnImage_Timer.Stop();

            //记录鼠标按下状态
            isMouseDown = true;
            // A new press starts as a tap until the move handler sees more than 10 pixels.
            isMoving = false;
            //获取滚动条纵向偏移量
            offsetTop = imgListScrlollViewer.VerticalOffset;
            //记录鼠标按下位置坐标
            startY = e.GetTouchPoint(this).Position.Y;

            // Handling the event marks it consumed, so elements further along the route do not
            // also act on this press.
            imgListScrlollViewer.CaptureTouch(e.TouchDevice);
            e.Handled = true;
        }

        /// <summary>
        /// Mouse release: the same tap test and autoplay restart as on touch release, skipped once
        /// when a touch event set isSupportTouch.
        /// </summary>
        private void marque_scrollViewer_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (isSupportTouch)
            {
                isSupportTouch = false;
                return;
            }
            isMouseDown = false;
            if (!isMoving && currItem != null)
            {
                var dto = (MarqueItemData)currItem.Tag;
                var transform = currItem.TransformToAncestor(this);
                Point selfPoint = transform.Transform(new Point(currDControl.left, currDControl.top));

                RaiseEvent(dto, currItem.Width, currItem.Height, selfPoint);
            }
            if (currDControl.autoplay)
            {
                turnImage_Timer.Start();
            }
            imgListScrlollViewer.ReleaseMouseCapture();
        }

        /// <summary>
        /// Mouse drag: scrolls by hand, because panning in the ScrollViewer responds only to touch.
        /// </summary>
        private void marque_scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (isSupportTouch)
            {
                isSupportTouch = false;
                return;
            }
            if (isMouseDown == true)
            {
                double pY = e.GetPosition(this).Y;
                // E.g. pressed at Y 300 and now at 260 gives moveY 40, so the list scrolls 40
                // pixels further down than at the press.
                moveY = startY - pY;
                double top = moveY + offsetTop;
                if (Math.Abs(moveY) > 10)
                    isMoving = true;
                // Scrolling here raises ScrollChanged, which updates the current index, lazy
                // loading and the dot.
                imgListScrlollViewer.ScrollToVerticalOffset(top);
            }
        }

        /// <summary>
        /// Mouse press: pauses autoplay and records the start offset and position the same way as
        /// touch down.
        /// </summary>
        private void marque_scrollViewer_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (isSupportTouch)
            {
                isSupportTouch = false;
                return;
            }
            //点击后暂停轮播
            turnImage_Timer.Stop();

            //记录鼠标按下状态
            isMouseDown = true;
            isMoving = false;
            //获取滚动条纵向偏移量
            offsetTop = imgListScrlollViewer.VerticalOffset;
            //记录鼠标按下位置坐标
            startY = e.GetPosition(this).Y;

            // Captures the mouse on the ScrollViewer so the move and release handlers keep getting
            // events during a drag beyond the list.
            imgListScrlollViewer.CaptureMouse();
        }
        /// <summary>
        /// 更新图片集
        /// </summary>
        /// <param name="ctl"></param>
        /// <param name="list"></param>
        private void fillImage(DControl ctl, List<TurnPictureImagesDto> list)
        {
            // More than 20 images turns the dots off by writing to the shared configuration, so
            // the flag stays set on later rebuilds.
            if (list.Count > 20)
                currDControl.isNotShowImagesPoint = true;

            //更新循环滚动列表

            marque_stackPanel.Width = ctl.width;

            // Each source item becomes a MarqueItemData sized to the control width and itemHeight.
            List<MarqueItemData> lbItemList = new List<MarqueItemData>();
            foreach (var item in list)
            {
                MarqueItemData itemDataItem = Common.util.MarqueItemDataUtil.convert(item);
                itemDataItem.width = ctl.width;
                itemDataItem.height = itemHeight;
                // Half the spacing above and below each row; e.g. spacing 10 gives the margin
                // string "0,5,0,5", so two rows are 10 apart.
                double ts = ctl.spacing / 2.0;
                itemDataItem.margin = "0," + ts.ToString() + ",0," + ts.ToString();
                lbItemList.Add(itemDataItem);
            }
            //如果滚动，加载2倍数据
            if (list.Count > ctl.rowNum && currDControl.loop)
            {
                // In loop mode with more items than visible rows, the first rowNum items are
                // appended again; e.g. 6 items and rowNum 4 give 10 rows, so the last screenful
                // matches the first and the jump back to 0 in ScrollChanged is not visible.
                int x = 0;
                foreach (var item in list)
                {
                    x++;
                    // x starts at 1, so the items with x from 1 to rowNum are copied and the rest
                    // skipped.
                    if (x > ctl.rowNum) continue;
                    MarqueItemData itemDataItem = Common.util.MarqueItemDataUtil.convert(item);
                    itemDataItem.width = ctl.width;
                    itemDataItem.height = itemHeight;
                    double ts = ctl.spacing / 2.0;
                    itemDataItem.margin = "0," + ts.ToString() + ",0," + ts.ToString();
                    lbItemList.Add(itemDataItem);
                }

            }
            // The scrolling list gets the extended list, while the page indicator below gets only
            // the original items, one dot each.
            marque_stackPanel.ItemsSource = lbItemList;

            if (!currDControl.isNotShowImagesPoint)
            {
                pagePanel.ItemsSource = list;
            }


        }

        /// <summary>
        /// 异步加载可视图片是为了性能
        /// </summary>
        /// <param name="n">n:首部图片序号</param>
        private async void loadImage(int n)
        {
            // Decodes images only for rows near the view and clears the background of the others;
            // being async void, callers continue at once and buttons fill in as each decode
            // finishes.
            int count = marque_stackPanel.Items.Count;
            if (count <= 0) return;
            // n is moved from the top row to the middle of the view; e.g. rowNum 3 and n 4 give
            // middleNum 2 and n 6, so rows 3 to 9 plus rows 0 to 2 keep images.
            int middleNum = (int)Math.Ceiling(currDControl.rowNum / 2.0);
            n = n + middleNum;
            try
            {
                for (int i = 0; i < count; i++)
                {
                    // Containers exist only after layout, which is why callers run UpdateLayout
                    // first; any exception in this loop ends the pass silently.
                    var lbitem = (ListBoxItem)marque_stackPanel.ItemContainerGenerator.ContainerFromIndex(i);
                    var myContentPresenter = FindVisualChild<ContentPresenter>(lbitem);
                    DataTemplate myDataTemplate = myContentPresenter.ContentTemplate;
                    var btn = (Button)myDataTemplate.FindName("btn", myContentPresenter);
                    // The first rowNum rows always stay loaded because in loop mode the view jumps
                    // back to them.
                    if (i >= n - currDControl.rowNum && i <= n + currDControl.rowNum || i < currDControl.rowNum)
                    {
                        // A row that already has a background is not decoded again.
                        if (btn.Background != null) continue;
                        // The items are MarqueItemData objects, read here as TurnPictureImagesDto
                        // for their url.
                        var tag = (TurnPictureImagesDto)marque_stackPanel.Items[i];
                        string imgUrl = tag.url;

                        //读不出的图片跳过并输出，不影响后面的图片
                        BitmapImage imageBrush = null;
                        try
                        {
                            // Decoding runs on a pool thread so the UI thread is not blocked by
                            // file reads.
                            imageBrush = await Task.Run(() =>
                            {
                                var bitmap = new BitmapImage();
                                using (var fs = File.OpenRead(imgUrl))
                                {

                                    bitmap.BeginInit();
                                    // OnLoad reads the whole file during EndInit, so the bitmap
                                    // stays usable after the stream is closed.
                                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                    bitmap.StreamSource = fs;
                                    // Decoding to the control width limits memory for large source
                                    // images.
                                    bitmap.DecodePixelWidth = currDControl.width;

                                    bitmap.EndInit();
                                    // Freezing makes the bitmap usable from the UI thread, though
                                    // it was built on a pool thread.
                                    bitmap.Freeze();
                                }
                                return bitmap;
                            });
                        }
                        catch (Exception ex)
                        {
                            // A file that cannot be read is logged and skipped, leaving its row
                            // empty while later rows still load.
                            Console.WriteLine("图片加载失败：" + imgUrl + " " + ex.Message);
                            continue;
                        }
                        ImageSource source = imageBrush;
                        // The brush is set on the button's dispatcher thread, since WPF elements
                        // can only be changed there.
                        btn.Dispatcher.Invoke(() =>
                        {
                            btn.Background = new ImageBrush { ImageSource = source, Stretch = Stretch.Fill };
                        });
                    }
                    else
                    {
                        // Dropping the brush of rows far from the view frees their images; they
                        // are decoded again if they come back into range.
                        btn.Background = null;
                    }
                }
            }
            catch (Exception ex)
            {

            }
            GC.Collect();
        }

        /// <summary>
        /// Stores the pressed row button for the touch release handler, which needs its Tag and
        /// size.
        /// </summary>
        private void item_PreviewTouchDown(object sender, RoutedEventArgs e)
        {
            var nbtn = (Button)sender;
            currItem = nbtn;
        }

        /// <summary>
        /// Mouse counterpart of item_PreviewTouchDown.
        /// </summary>
        private void item_PreviewMouseDown(object sender, RoutedEventArgs e)
        {
            var nbtn = (Button)sender;
            currItem = nbtn;
        }

        /// <summary>
        /// 轮播定时滚动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer_Turn(object sender, EventArgs e)
        {
            // Each tick moves the list one pixel down; e.g. a 20 ms interval gives about 50 pixels
            // a second.
            if (list.Count == 0) return;
            //获取当前滚动量
            double localOffset = imgListScrlollViewer.VerticalOffset;
            // No upper limit here: reaching the end is handled in
            // Marque_scrollViewer_ScrollChanged, which jumps back to 0 in loop mode.
            localOffset = localOffset + 1;
            //滚动到的位置
            imgListScrlollViewer.ScrollToVerticalOffset(localOffset);
            // Forces a layout pass right away rather than waiting for the next render pass.
            this.UpdateLayout();
        }

        /// <summary>
        /// 下标设为亮度高
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="activeBrush"></param>
        private void Set_Button_Active(object sender, System.Drawing.Brush activeBrush)
        {
            //所有设为灰色
            {
                // The first fill is applied to every dot; the second block then gives only the dot
                // of the given item a different fill.
                var items = pagePanel.Items;
                var colorConverter = new BrushConverter();
                for (int i = 0; i < items.Count; i++)
                {
                    var lbitem = (ListBoxItem)pagePanel.ItemContainerGenerator.ContainerFromIndex(i);
                    var myContentPresenter = FindVisualChild<ContentPresenter>(lbitem);

                    DataTemplate myDataTemplate = myContentPresenter.ContentTemplate;
                    var ellipse = (Ellipse)myDataTemplate.FindName("circleBtn", myContentPresenter);
                    ellipse.Fill = Common.util.FontUtil.getFontColor("FF292828", "000000");
                }
            }
            {
                // The argument is an item of pagePanel.Items, and its container is looked up by
                // that item; containers must already exist, so callers run after layout.
                var lbitem = (ListBoxItem)pagePanel.ItemContainerGenerator.ContainerFromItem(sender);
                var myContentPresenter = FindVisualChild<ContentPresenter>(lbitem);

                DataTemplate myDataTemplate = myContentPresenter.ContentTemplate;
                var ellipse = (Ellipse)myDataTemplate.FindName("circleBtn", myContentPresenter);
                ellipse.Fill = Common.util.FontUtil.getFontColor("FF36EC19", "000000");
            }

        }


        /// <summary>
        /// 递归获取可视子对象
        /// </summary>
        /// <typeparam name="childItem"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static childItem FindVisualChild<childItem>(DependencyObject obj)
     where childItem : DependencyObject
        {
            //遍历子代元素 参数(依赖对象,序数)
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                // Depth-first: each child is tested, then its subtree, before the next sibling, so
                // the first match in that order is returned, or null when none matches.
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }

            return null;
        }
        /// <summary>
        /// Runs the setup that needs the visual tree: the inner ScrollViewer, timer wiring, size
        /// tracking, the first image load and the server subscription.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Forcing layout applies the ListBox template so the ScrollViewer and item containers
            // exist before the lookups below.
            marque_stackPanel.UpdateLayout();
            this.UpdateLayout();
            imgListScrlollViewer = Common.util.FrameworkElementUtil.GetChildObject<ScrollViewer>(marque_stackPanel);
            imgListScrlollViewer.ScrollChanged += Marque_scrollViewer_ScrollChanged;
            // Vertical touch panning with a ratio of 0.4 moves the content less than the finger;
            // with deferred scrolling, dragging the scroll bar thumb updates the content only on
            // release.
            imgListScrlollViewer.PanningMode = PanningMode.VerticalOnly;
            imgListScrlollViewer.PanningRatio = 0.4;
            imgListScrlollViewer.PanningDeceleration = 0.00096;
            imgListScrlollViewer.IsDeferredScrollingEnabled = true;
            //轮播定时器
            turnImage_Timer.Tick += Timer_Turn;

            //根据配置启动轮播或者停止轮播
            if (currDControl.autoplay)
            {
                // Autoplay decides whether scrolling starts at once; a playScroll message can
                // still start the timer later.
                turnImage_Timer.Start();
            }
            else
            {
                turnImage_Timer.Stop();
            }

            //图片尺寸变化事件
            this.SizeChanged += userControl1_SizeChanged;
            //首次加载图片
            if (list.Count > 0)
            {
                // Loads rows around the top of the list and marks the first dot, since
                // ScrollChanged has not run yet.
                loadImage(0);
                if (!currDControl.isNotShowImagesPoint)
                {
                    Set_Button_Active(pagePanel.Items[turnImageWhich], System.Drawing.Brushes.Black);
                }
            }
            // From here on, server messages can move or pause this control.
            mqServer.sendMsgEvent += Client_ReceiveMsgEvent;
        }

        /// <summary>
        /// Recomputes row height from the control's own Height and resizes each row button
        /// directly, because the item data sizes were fixed when fillImage ran.
        /// </summary>
        private void userControl1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Same formula as init, but based on this.Height instead of the configured height.
            itemHeight = (int)(Math.Ceiling(this.Height * 1.0 / currDControl.rowNum) - currDControl.spacing);
            marque_stackPanel.Width = this.Width;
            imgListScrlollViewer.Height = this.Height;
            for (int i = 0; i < marque_stackPanel.Items.Count; i++)
            {
                var lbitem = (ListBoxItem)marque_stackPanel.ItemContainerGenerator.ContainerFromIndex(i);
                var myContentPresenter = FindVisualChild<ContentPresenter>(lbitem);
                DataTemplate myDataTemplate = myContentPresenter.ContentTemplate;
                var btn = (Button)myDataTemplate.FindName("btn", myContentPresenter);
                btn.Width = this.Width;
                btn.Height = itemHeight;
                double ts = currDControl.spacing / 2.0;
                btn.Margin = new Thickness(0, ts, 0, ts);
            }

        }

        /// <summary>
        /// Replaces the image list: resets the index, clears both lists, normalizes the new list,
        /// rebuilds it via init and loads the first images.
        /// </summary>
        public void updateElement(DControl ctl, bool isDesign, List<TurnPictureImagesDto> list)
        {
            turnImageWhich = 0;
            // ItemsSource is set to null before Items.Clear, as bound items cannot be cleared
            // directly.
            marque_stackPanel.ItemsSource = null;
            pagePanel.ItemsSource = null;
            marque_stackPanel.Items.Clear();
            pagePanel.Items.Clear();
            GC.Collect();
            list = Common.util.TurnPictureUtil.setUrlToDefualtSysimg(list);
            this.list = list;
            // currDControl is not replaced here, so autoplay, loop and the dot flag still come
            // from the configuration held before.
            init(ctl, isDesign, list);

            // Layout creates the new containers that loadImage and Set_Button_Active look up.
            marque_stackPanel.UpdateLayout();
            this.UpdateLayout();
            if (list.Count > 0)
            {
                loadImage(0);
                if (!currDControl.isNotShowImagesPoint)
                {
                    Set_Button_Active(pagePanel.Items[turnImageWhich], System.Drawing.Brushes.Black);
                }
            }
        }
        /// <summary>
        /// Applies new geometry and appearance from the configuration, then rebuilds the rows from
        /// the current list.
        /// </summary>
        public void updateElementAttr(DControl dControl, bool isDesign)
        {
            this.currDControl = dControl;
            this.Width = dControl.width;
            this.Height = dControl.height;
            // Right and bottom margins place the control in a screen-sized parent; e.g. screen
            // width 1920, left 100, width 400 give a right margin of 1420.
            int right = pageCfg.screenWidth - currDControl.left - currDControl.width;
            int bottom = pageCfg.screenHeight - currDControl.top - currDControl.height;
            this.Margin = new Thickness(dControl.left, dControl.top, right, bottom);
            // Opacity is stored as a percentage; e.g. 80 gives 0.8.
            this.Opacity = dControl.opacity / 100.0;
            this.Clip = Common.util.GeometryUtil.getClip(currDControl.clip, currDControl.radius, currDControl.width, currDControl.height);
            TransformGroup transform = new TransformGroup();
            // The helper returns the rotate transform within the new group, so setting its angle
            // rotates the control.
            RotateTransform rotate = Common.util.TransformGroupUtil.GetRotateTransform(transform);
            rotate.Angle = currDControl.rotateAngle;
            this.RenderTransform = transform;

            turnImageWhich = 0;
            marque_stackPanel.ItemsSource = null;
            pagePanel.ItemsSource = null;
            marque_stackPanel.Items.Clear();
            pagePanel.Items.Clear();
            GC.Collect();
            // The list held before is reused; only layout and settings change.
            init(dControl, isDesign, list);

            marque_stackPanel.UpdateLayout();
            this.UpdateLayout();
            // Called without a count check; loadImage returns early when the list has no items.
            loadImage(0);
            if (list.Count > 0 && !currDControl.isNotShowImagesPoint)
            {
                Set_Button_Active(pagePanel.Items[turnImageWhich], System.Drawing.Brushes.Black);
            }
        }
        /// <summary>
        /// Tracks the scroll position: it ends a pan at the bottom, loops back to the top and
        /// updates the current index, lazy loading and the dot.
        /// </summary>
        private void Marque_scrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (list.Count == 0) return;
            double currHeight = imgListScrlollViewer.VerticalOffset;
            // Full content height, one row pitch per item; e.g. pitch 150 and 10 rows give 1500,
            // and with Height 600 the bottom is reached at offset 900.
            double totalHeight = (itemHeight + currDControl.spacing) * marque_stackPanel.Items.Count;

            //到达底部，重置拖动状态
            if (currHeight >= totalHeight - this.Height)
            {
                // Switching panning off and hit testing off and back on ends any touch pan still
                // under way once the bottom is reached.
                imgListScrlollViewer.PanningMode = PanningMode.None;
                imgListScrlollViewer.IsHitTestVisible = false;
                imgListScrlollViewer.PanningMode = PanningMode.VerticalOnly; imgListScrlollViewer.IsHitTestVisible = true;
            }
            // At offset 900 in the example the view shows the copies of the first four rows, so
            // jumping to 0 shows the same rows.
            if (currHeight >= totalHeight - this.Height && currDControl.loop)
            {
                imgListScrlollViewer.ScrollToVerticalOffset(0);
                currHeight = 0;
            }



            double localOffset = currHeight;
            // The row count above the view rounds up; e.g. offset 320 with pitch 150 gives
            // ceil(2.13) = 3, and offset 150 gives 1.
            int turnImageWhichRow = (int)Math.Ceiling((localOffset / (itemHeight + currDControl.spacing)));
            // Row minus one, taken modulo the list count so appended copies map to their source
            // items; offset 0 gives -1, which is raised to 0 below.
            int turnImageWhich = (turnImageWhichRow - 1) % list.Count;
            if (turnImageWhich < 0) turnImageWhich = 0;
            // Images and dot are refreshed only when the top item changes, not on every pixel
            // scrolled.
            if (turnImageWhich != this.turnImageWhich)
            {
                loadImage(turnImageWhich);
                if (!currDControl.isNotShowImagesPoint)
                {
                    Set_Button_Active(pagePanel.Items[turnImageWhich], System.Drawing.Brushes.Black);
                }
            }
            // The local value is stored in the field so the next scroll event compares against it.
            this.turnImageWhich = turnImageWhich;
        }

        /// <summary>
        /// Animates the offset one row pitch (itemHeight + spacing) further; the resulting scroll
        /// events update the index and images.
        /// </summary>
        private void gotoNextImage()
        {
            if (list.Count == 0) return;
            double currHeight = imgListScrlollViewer.VerticalOffset;
            currHeight = currHeight + itemHeight + currDControl.spacing;

            Common.util.ScrollAnimationBehavior.scrollToVertical(imgListScrlollViewer, currHeight);
        }
        /// <summary>
        /// Same as gotoNextImage but one row pitch back.
        /// </summary>
        private void gotoPreviousImage()
        {
            if (list.Count == 0) return;
            double currHeight = imgListScrlollViewer.VerticalOffset;
            currHeight = currHeight - itemHeight - currDControl.spacing;
            Common.util.ScrollAnimationBehavior.scrollToVertical(imgListScrlollViewer, currHeight);
        }
        /// <summary>
        /// 接收其他元素发送的消息
        /// </summary>
        /// <param name="msg"></param>
        private void Client_ReceiveMsgEvent(VideoControlMessage msg)
        {
            // Handlers run through the dispatcher, so the message can arrive on any thread while
            // the scroll and timer calls run on the UI thread.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                {
                    // Sets a 400 ms duration on the ScrollViewer before any step, for the scroll
                    // animation helper to use.
                    imgListScrlollViewer.SetValue(Common.util.ScrollAnimationBehavior.TimeDurationProperty, TimeSpan.FromMilliseconds(400));
                    // Exact message strings choose the action; any other message only sets the
                    // animation duration.
                    if (msg.message == "gotoPreviousImage")
                    {
                        gotoPreviousImage();
                    }
                    else if (msg.message == "gotoNextImage")
                    {
                        gotoNextImage();
                    }
                    else if (msg.message == "pauseScroll")
                    {
                        turnImage_Timer?.Stop();
                    }
                    else if (msg.message == "playScroll")
                    {
                        turnImage_Timer?.Start();
                    }
                }
            }));
        }


    }
}
