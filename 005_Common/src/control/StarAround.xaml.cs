/*
 * Shows a set of images that travel round an ellipse, with a drawn elliptical outline behind them.
 * Each image is centred by its margin and then moved by a translation of (halfWidth·cos,
 * halfHeight·sin) of its angle. The images are built in fillImage when the control loads, and
 * updateElement or updateElementAttr rebuild them. Outside the designer, storyboards drive that
 * translation, and mouse or touch drags rotate every image by the change in pointer angle. After
 * release, a per-frame inertia step slows the rotation before the storyboards restart. MQ messages
 * pause or restart the storyboards, and clicking an image raises StarAroundItemEvent with its data
 * and position.
 */
using Common.Animation;
using Common.Data;
using Model;
using Model.dto;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Common.control
{
    /// <summary>
    /// StarAround.xaml 的交互逻辑
    /// </summary>
    public partial class StarAround : UserControl
    {
        /// <summary>
        /// Signature for click notifications: the clicked item's data, its width and height, its
        /// position offset by the control's left/top, the owning page id, and the clicked Image
        /// passed as a plain object.
        /// </summary>
        public delegate void StarAroundItemHandler(TurnPictureImagesDto dto,double width,double height,Point point,int pageId,object obj);
      	public event StarAroundItemHandler StarAroundItemEvent;

        /// <summary>
        /// Forwards a click to subscribers only if there are any; currItem must already hold the
        /// clicked image, because it is passed as the last argument.
        /// </summary>
        public void RaiseEvent(TurnPictureImagesDto dto,double width,double height,Point point)
        {
            if (StarAroundItemEvent != null)
            {
                StarAroundItemEvent(dto,width,height,point,currDControl.pageId,currItem);
            }
        }

        /// <summary>
        /// Storyboards started by doStoryboard, one per image while autoplay is on; it stays empty
        /// when autoplay is off, so pause/play messages and presses then have nothing to act on.
        /// </summary>
        private List<Storyboard> storyboardList = new List<Storyboard>();
        /// <summary>
        /// Layout settings for the control (size, small image size, border, autoplay, loop, speed,
        /// page id); updateElementAttr replaces it.
        /// </summary>
        private DControl currDControl = null;
        private List<TurnPictureImagesDto> list = new List<TurnPictureImagesDto>();

        /// <summary>
        /// When true, fillImage starts no storyboards and attaches no drag handlers, so the images
        /// stay still at their starting angles.
        /// </summary>
        private bool isDesigner = true;
        /// <summary>
        /// Set by every touch handler; the first mouse handler that runs afterwards clears it and
        /// skips its own work, so a mouse event that follows touch input is not handled twice.
        /// </summary>
        private bool isSupportTouch = false;

        private Model.Cfg pageCfg = null;

        /// <summary>
        /// Image last clicked; RaiseEvent passes it to subscribers.
        /// </summary>
        private Image currItem = null;
        public StarAround(DControl ctl, List<TurnPictureImagesDto> list, bool isDesigner, Model.Cfg pageCfg, Common.MQ.MqServer mqServer)
        {
            this.pageCfg = pageCfg;
            InitializeComponent();
            currDControl = ctl;
            // The item list is passed through setUrlToDefualtSysimg before it is stored, and
            // updateElement does the same with a new list.
            list = Common.util.TurnPictureUtil.setUrlToDefualtSysimg(list);
            this.list = list;
            this.isDesigner = isDesigner;
            this.mqServer = mqServer;

            // The radii are the half-size minus half an image size, so an image centred on the
            // ellipse stays inside the control, e.g. width 800 and smallImageWidth 100 give 400 -
            // 50 = 350.
            halfWidth = (currDControl.width) / 2.0 - currDControl.smallImageWidth / 2.0;
            halfHeight = (currDControl.height) / 2.0 - currDControl.smallImageHeight / 2.0;


            // Images are built on Loaded, not here, and Unloaded removes them, so the control can
            // be unloaded and loaded again.
            this.Loaded += this_Loaded;
            this.Unloaded += this_Unloaded;
        }

        /** 是否触摸按下 */
        private bool isPressDown = false;
        /** 是否在移动 */
        private bool isMoving = false;
        /** 是否抬起 */
        private bool isPressUp = false;
        /** 坐标 */
        private Point lastPoint = new Point(0, 0);
        /** 移动方法移动的量 */
        private Point moveDeltaPoint = new Point(0, 0);
        /** 速度弹簧度 */
        private double SPEED_SPRINGNESS = 0.03;
        /** 路径 */
        private System.Windows.Shapes.Path path = null;
        /** X半径 */
        private double halfWidth = 0;
        /** Y半径 */
        private double halfHeight = 0;

        private Common.MQ.MqServer mqServer = null;

        /** 是否接收到暂停旋转图片消息 */
        private bool isReceivePauseScrollMessage = false;
        /// <summary>
        /// Undoes everything Loaded and fillImage set up: every event subscription, the running
        /// storyboards, the image sources and the outline path. A later Loaded rebuilds all of it
        /// through fillImage.
        /// </summary>
        private void this_Unloaded(object sender, RoutedEventArgs e)
        {
            this.PreviewMouseDown -= this_PreviewMouseDown;
            this.MouseMove -= this_PreviewMouseMove;
            this.PreviewMouseUp -= this_PreviewMouseUp;
            this.MouseLeave -= this_MouseLeave;

            this.PreviewTouchDown -= this_TouchDown;
            this.TouchMove -= this_TouchMove;
            this.PreviewTouchUp -= this_PreviewTouchUp;
            this.TouchLeave -= this_TouchLeave;

            CompositionTarget.Rendering -= CompositionTarget_Rendering;
            this.SizeChanged -= userControl1_SizeChanged;
            mqServer.sendMsgEvent -= Client_ReceiveMsgEvent;

            foreach (Storyboard item in storyboardList)
            {
                item.Stop();
            }
            storyboardList.Clear();
            // Image sources are cleared before the children are removed so the old images stop
            // referencing their bitmaps.
            foreach (UIElement item in mainGrid.Children)
            {
                if (item is Image)
                {
                    Image img = (Image)item;
                    img.Source = null;
                }
            }
            path = null;
            mainGrid.Children.Clear();
        }
        /// <summary>
        /// fillImage runs before SizeChanged is hooked, because the size handler writes to path,
        /// which fillImage creates.
        /// </summary>
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            fillImage();
            this.SizeChanged += userControl1_SizeChanged;
            // The subscription is undone in this_Unloaded, so each load cycle subscribes exactly
            // once.
            mqServer.sendMsgEvent += Client_ReceiveMsgEvent;
        }
        /// <summary>
        /// 接收MQ消息
        /// </summary>
        /// <param name="msg"></param>
        private void Client_ReceiveMsgEvent(Common.Data.VideoControlMessage msg)
        {
            // The handler may be raised off the UI thread, so the work is queued on this control's
            // dispatcher, where the storyboards belong.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (msg.message == "pauseScroll")
                {
                    isReceivePauseScrollMessage = true;
                    foreach (Storyboard item in storyboardList)
                    {
                        item.Pause();
                    }
                }
                else if (msg.message == "playScroll")
                {
                    isReceivePauseScrollMessage = false;
                    foreach (Storyboard item in storyboardList)
                    {
                        // Storyboard.Begin restarts a storyboard from its beginning instead of
                        // resuming it, so each image starts again from the StartAngle its
                        // storyboard was built with.
                        item.Begin();
                    }
                }
            }));
        }
        /// <summary>
        /// 创建椭圆
        /// </summary>
        private void createEllipsePath()
        {
            // The outline is an ellipse with its centre at (halfWidth, halfHeight) and radii
            // halfWidth and halfHeight, so its bounds run from 0 to twice each radius; the centre
            // alignments then place it in the middle of mainGrid.
            path = new System.Windows.Shapes.Path();
            path.StrokeThickness = currDControl.borderThickness;
            path.Stroke = Common.util.FontUtil.getFontColor(currDControl.borderBrush, "000000");
            path.RenderTransformOrigin = new Point(0.5, 0.5);
            EllipseGeometry eg = new EllipseGeometry();
            eg.Center = new Point(halfWidth, halfHeight);
            eg.RadiusX = halfWidth;
            eg.RadiusY = halfHeight;
            path.HorizontalAlignment = HorizontalAlignment.Center;
            path.VerticalAlignment=VerticalAlignment.Center;
            path.Data = eg;
            mainGrid.Children.Add(path);
        }
        /// <summary>
        /// 填充每个图片
        /// </summary>
        private void fillImage()
        {
            // Items are spread evenly by angle in degrees, e.g. 4 items sit at 0, 90, 180 and 270.
            // With an empty list the division gives infinity, but the loop does not run, so only
            // the outline is drawn.
            int count = list.Count;
            double itemAngle = 360.0 / count;

            // The outline is added to mainGrid before any image, so it is drawn behind them.
            createEllipsePath();

            for (int i = 0; i < count; i++)
            {
                double angle = itemAngle * i;

                double sinVal = Common.util.MathUtil.getSinVal(angle);
                double cosVal = Common.util.MathUtil.getCosVal(angle);

                double currX = halfWidth * cosVal;
                double currY = halfHeight * sinVal;

                // The Tag is a StarAroundItemData carrying the starting angle; the size handler
                // reads that angle back, and the click handlers cast the same Tag to
                // TurnPictureImagesDto.
                StarAroundItemData tag = Common.util.StarAroundItemDataUtil.convert(list[i]);
                tag.angle = angle;

                Image btn = new Image();
                btn.Name = "starBtn";
                btn.Width = currDControl.smallImageWidth;
                btn.Height = currDControl.smallImageHeight;
                // The image is loaded at the item's width, rounded to an int.
                FileUtil.readImage2Image(btn, list[i].url, Convert.ToInt32(btn.Width), Stretch.Fill);
                btn.Tag = tag;
                btn.RenderTransformOrigin = new Point(0.5, 0.5);
                btn.HorizontalAlignment = HorizontalAlignment.Left;
                btn.VerticalAlignment = VerticalAlignment.Top;

                // Left/top alignment plus this margin puts the image's top-left so that the image
                // is centred in the control, e.g. Width 800 and an image width 100 give a left
                // margin of 350. The translation below then moves it onto the ellipse.
                double left = (this.Width - btn.Width) / 2;
                double top = (this.Height - btn.Height) / 2;
                btn.Margin = new Thickness(left, top, 0, 0);


                // A positive radius switches on an elliptical clip inscribed in the image, e.g.
                // 100x80 clips to centre (50,40) with radii 50 and 40; the radius value itself
                // only acts as an on/off switch.
                if (currDControl.radius > 0)
                {
                    EllipseGeometry clip = new EllipseGeometry(new Point(btn.Width / 2, btn.Height / 2), btn.Width / 2, btn.Height / 2);
                    btn.Clip = clip;
                }

                // The group must keep the rotation at index 0 and the translation at index 1:
                // doStoryboard animates RenderTransform.Children[1].X/Y, and the other handlers
                // read these transforms back from the group.
                TransformGroup path3TransformGroup = new TransformGroup();
                RotateTransform path3RotateTransform = new RotateTransform();
                path3RotateTransform.Angle = 0;
                path3TransformGroup.Children.Add(path3RotateTransform);
                TranslateTransform path3TranslateTransform = new TranslateTransform();
                path3TranslateTransform.X = currX;
                path3TranslateTransform.Y = currY;
                path3TransformGroup.Children.Add(path3TranslateTransform);
                btn.RenderTransform = path3TransformGroup;
                if (!isDesigner)
                {
                    doStoryboard(halfWidth, halfHeight, angle, btn);
                }
                // Both mouse and touch release are hooked on each image; the isSupportTouch and
                // isMoving checks in the handlers decide which one raises the click.
                btn.MouseUp += btn_MouseLeftBttonUp;
                btn.TouchUp += btn_TouchUp;
                mainGrid.Children.Add(btn);
                btn.UpdateLayout();
            }
            // Each handler is removed before it is added; removing a handler that is not
            // subscribed does nothing, so every call to fillImage leaves exactly one subscription
            // of each.
            if (!isDesigner)
            {
                //updateElement/updateElementAttr再次填充时，先去掉上次加的事件
                this.PreviewMouseDown -= this_PreviewMouseDown;
                this.MouseMove -= this_PreviewMouseMove;
                this.PreviewMouseUp -= this_PreviewMouseUp;
                this.MouseLeave -= this_MouseLeave;
                this.PreviewTouchDown -= this_TouchDown;
                this.TouchMove -= this_TouchMove;
                this.PreviewTouchUp -= this_PreviewTouchUp;
                this.TouchLeave -= this_TouchLeave;
                CompositionTarget.Rendering -= CompositionTarget_Rendering;

                this.PreviewMouseDown += this_PreviewMouseDown;
                this.MouseMove += this_PreviewMouseMove;
                this.PreviewMouseUp += this_PreviewMouseUp;
                this.MouseLeave += this_MouseLeave;

                this.PreviewTouchDown += this_TouchDown;
                this.TouchMove += this_TouchMove;
                this.PreviewTouchUp += this_PreviewTouchUp;
                this.TouchLeave += this_TouchLeave;

                // The per-frame callback runs for as long as it is subscribed, but it only does
                // work while isPressUp is set after a release.
                CompositionTarget.Rendering += CompositionTarget_Rendering;
            }
        }

        /// <summary>
        /// 图片鼠标抬起事件
        /// </summary>
        private void btn_MouseLeftBttonUp(object sender, MouseButtonEventArgs e)
        { 
            // If touch input came just before, this mouse release only clears the touch flag and
            // raises nothing.
            if (isSupportTouch)
            {
                isSupportTouch = false;
            }
            else
            {
                // A press that moved at least 1 pixel counts as a drag, so releasing it does not
                // raise a click.
                if (isMoving)
                    return;
              
                currItem = (Image)sender;
                TurnPictureImagesDto dto = (TurnPictureImagesDto)currItem.Tag;
                // Mapping the control's left/top from image space into this control adds the
                // image's margin and translation, so p1 is the image's offset inside the control
                // plus (left, top).
                GeneralTransform transform1 = currItem.TransformToAncestor(this); 
                Point p1 = transform1.Transform(new Point(currDControl.left, currDControl.top));
                RaiseEvent(dto,currItem.Width,currItem.Height,p1);
            }
        }
        private void btn_TouchUp(object sender, TouchEventArgs e)
        {
            // Marking touch here makes the first following mouse handler skip its work.
            isSupportTouch = true;
            if (isMoving)
                return;
          
            currItem = (Image)sender;
            TurnPictureImagesDto dto = (TurnPictureImagesDto)currItem.Tag;
            GeneralTransform transform1 = currItem.TransformToAncestor(this); 
            Point p1 = transform1.Transform(new Point(currDControl.left, currDControl.top));
            RaiseEvent(dto,currItem.Width,currItem.Height,p1);
        }
        /// <summary>
        /// 更新元素，适应生命周期中需要重新加载图片情况，比如：triggerDownload命令
        /// </summary>
        public void updateElement(Model.DControl currDControl, bool isDesign, List<TurnPictureImagesDto> list)
        {
            //停掉原来的旋转动画
            foreach (Storyboard item in storyboardList)
            {
                // The existing storyboards are stopped before the images they target are removed.
                item.Stop();
            }
            storyboardList.Clear();
            //释放掉原来的图片句柄
            foreach (UIElement item in mainGrid.Children)
            {
                if (item is Image)
                {
                    Image img = (Image)item;
                    img.Source = null;
                }
            }
            mainGrid.Children.Clear();
            // Forces a collection so that the old bitmaps, now unreferenced, can be reclaimed
            // before fillImage loads the new images. The current radii and settings are reused.
            System.GC.Collect();
            list = Common.util.TurnPictureUtil.setUrlToDefualtSysimg(list);
            this.list = list;
            fillImage();
            this.UpdateLayout(); // 强制更新控件
        }
        //更新属性
        public void updateElementAttr(Model.DControl dControl, bool isDesign)
        {
            // The new settings are stored and the radii recomputed before fillImage runs, because
            // fillImage reads both.
            currDControl = dControl;

            this.Width = dControl.width;
            this.Height = dControl.height;
            halfWidth = (currDControl.width) / 2.0 - currDControl.smallImageWidth / 2.0;
            halfHeight = (currDControl.height) / 2.0 - currDControl.smallImageHeight / 2.0;

            // The right and bottom margins are whatever remains of the screen, e.g. screenWidth
            // 1920, left 100 and width 800 give a right margin of 1020.
            int rightWidth = pageCfg.screenWidth - currDControl.left - currDControl.width;
            int bottomHeight = pageCfg.screenHeight - currDControl.top - currDControl.height;
            this.Margin = new Thickness(dControl.left, dControl.top, rightWidth, bottomHeight);

            // Opacity is stored as a percentage, e.g. 80 becomes 0.8.
            this.Opacity = dControl.opacity / 100.0;
            // A new transform group carries only the control's own rotation angle and replaces any
            // earlier render transform.
            TransformGroup transformGroup = new TransformGroup();
            RotateTransform rot = Common.util.TransformGroupUtil.GetRotateTransform(transformGroup);
            rot.Angle = currDControl.rotateAngle;
            this.RenderTransform = transformGroup;

            //停掉原来的旋转动画
            foreach (Storyboard item in storyboardList)
            {
                item.Stop();
            }
            storyboardList.Clear();
            //释放掉原来的图片句柄
            foreach (UIElement item in mainGrid.Children)
            {
                if (item is Image)
                {
                    Image img = (Image)item;
                    img.Source = null;
                }
            }
            mainGrid.Children.Clear();
            System.GC.Collect();

            // The images are rebuilt with the new size, radii and autoplay or loop settings.
            fillImage();
            this.UpdateLayout(); // 强制更新控件
        }

        //用户控件重新定义大小触发的事件。
        private void userControl1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The radii are recomputed from the control's current Width and Height instead of
            // currDControl, so a resize changes them directly.
            halfWidth = (this.Width) / 2 - currDControl.smallImageWidth / 2.0;
            halfHeight = (this.Height) / 2 - currDControl.smallImageHeight / 2.0;

            // A new geometry replaces the outline's data. path must not be null here, which holds
            // between Loaded and Unloaded.
            EllipseGeometry eg = new EllipseGeometry();
            eg.Center = new Point(halfWidth, halfHeight);
            eg.RadiusX = halfWidth;
            eg.RadiusY = halfHeight;
            path.Data = eg;

            foreach (UIElement item in mainGrid.Children)
            {
                if (item is Image)
                {
                    Image btn = (Image)item;
                    // Images are placed back at the angle stored when they were built, not at the
                    // angle they have reached by animation or dragging.
                    StarAroundItemData tag = (StarAroundItemData)btn.Tag;
                    double sinVal = Common.util.MathUtil.getSinVal(tag.angle);
                    double cosVal = Common.util.MathUtil.getCosVal(tag.angle);

                    double currX = halfWidth * cosVal;
                    double currY = halfHeight * sinVal;
                    double left = (this.Width - btn.Width) / 2;
                    double top = (this.Height - btn.Height) / 2;
                    btn.Margin = new Thickness(left, top, 0, 0);

                    if (currDControl.radius > 0)
                    {
                        EllipseGeometry clip = new EllipseGeometry(new Point(btn.Width / 2, btn.Height / 2), btn.Width / 2, btn.Height / 2);
                        btn.Clip = clip;
                    }

                    // The transforms created in fillImage are reused, and only the translation
                    // moves to the new radii.
                    TransformGroup path3TransformGroup = (TransformGroup)(btn.RenderTransform);
                    TranslateTransform path3TranslateTransform = Common.util.TransformGroupUtil.GetTranslateTransform(path3TransformGroup);
                    RotateTransform path3RotateTransform = Common.util.TransformGroupUtil.GetRotateTransform(path3TransformGroup);
                    path3TranslateTransform.X = currX;
                    path3TranslateTransform.Y = currY;
                    btn.UpdateLayout();
                }
            }
        }
        #region 触摸旋转功能
        private void this_PreviewMouseDown(object sender, MouseEventArgs e)
        {
            // A press stops the inertia, clears the drag flag and records the start point for the
            // angle difference.
            isSupportTouch = false;
            isPressDown = true;
            isMoving = false;
            isPressUp = false;
            lastPoint = new Point(e.GetPosition(this).X, e.GetPosition(this).Y);

            foreach (UIElement item in mainGrid.Children)
            {
                if (item is Image)
                {
                    Image btn = (Image)item;
                    TransformGroup path3TransformGroup = (TransformGroup)(btn.RenderTransform);
                    TranslateTransform path3TranslateTransform = Common.util.TransformGroupUtil.GetTranslateTransform(path3TransformGroup);

                    //停掉当前的动画
                    path3TranslateTransform.X = path3TranslateTransform.X;
                    path3TranslateTransform.Y = path3TranslateTransform.Y;
                }
            }

            // The loop above first stores each animated X/Y as a local value, because reading an
            // animated property returns its current animated value. Only after that are the
            // storyboards stopped, so the images stay where they were instead of jumping back.
            foreach (Storyboard item in storyboardList)
            {
                item.Stop();
            }
        }

        private void this_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // After touch input, this release only clears the flag. Otherwise it ends the press
            // and starts the inertia in CompositionTarget_Rendering.
            if (isSupportTouch)
            {
                isSupportTouch = false;
            }
            else
            {
                isPressUp = true;
                isPressDown = false;
            }
        }
        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        private void this_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (isSupportTouch)
            {
                isSupportTouch = false;
            }
            else
            {
                // Only a held button drags; the handler is attached to MouseMove, so it sees the
                // event only after the image children have handled it.
                if (isPressDown)
                {
                    Point currPoint = new Point(e.GetPosition(this).X, e.GetPosition(this).Y);
                    moveDeltaPoint = new Point(currPoint.X - lastPoint.X, currPoint.Y - lastPoint.Y);
                    // A movement of 1 pixel or more on either axis marks the gesture as a drag,
                    // which stops the image click handlers from raising a click.
                    if (Math.Abs(moveDeltaPoint.X) >= 1 || Math.Abs(moveDeltaPoint.Y) >= 1)
                    {
                        isMoving = true;
                    }
                    moveToPosition(currPoint);
                }
            }
        }
        /// <summary>
        /// Leaving the control counts as a release, so a drag that goes outside still slows down
        /// and restarts the animation.
        /// </summary>
        private void this_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isSupportTouch)
            {
                isSupportTouch = false;
            }
            else
            {
                isPressUp = true;
                isPressDown = false;
            }
        }
        /// <summary>
        /// Runs once per rendered frame. After a release it makes the last drag step 3% smaller
        /// each frame and applies it as a further move, e.g. (12, -5) becomes (11.64, -4.85).
        /// </summary>
        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            if (isPressUp)
            {
                //x y坐标逐渐回归0
                moveDeltaPoint.X += -moveDeltaPoint.X * SPEED_SPRINGNESS;
                moveDeltaPoint.Y += -moveDeltaPoint.Y * SPEED_SPRINGNESS;

                //从当前点开始移动
                Point currPoint = new Point(lastPoint.X + moveDeltaPoint.X, lastPoint.Y + moveDeltaPoint.Y);
                // The motion stops once both parts of the step fall below 1 pixel; a step of 20
                // needs about 99 frames to get there. A press that did not move normally leaves
                // the step below 1 already, so the restart happens on the first frame.
                if (Math.Abs(moveDeltaPoint.X) < 1 && Math.Abs(moveDeltaPoint.Y) < 1)
                {
                    isPressUp = false;
                    // 重新定义路线图，循环旋转
                    storyboardList.Clear();

                    // The old, already stopped storyboards are discarded. New ones are only built
                    // when loop is on, and doStoryboard builds none when autoplay is off.
                    if (currDControl.loop)
                    {
                        //获取目前各Image的坐标，重新开始旋转图片
                        foreach (UIElement item in mainGrid.Children)
                        {
                            if (item is Image)
                            {
                                Image btn = (Image)item;
                                TransformGroup path3TransformGroup = (TransformGroup)(btn.RenderTransform);
                                TranslateTransform path3TranslateTransform = Common.util.TransformGroupUtil.GetTranslateTransform(path3TransformGroup);
                                // Dividing the translation by the radii maps the ellipse onto a
                                // unit circle. The acos gives 0 to 180 degrees, and a negative Y
                                // mirrors it to 180 to 360, so each image restarts from where the
                                // drag left it.
                                Vector v = new Vector(path3TranslateTransform.X / halfWidth, path3TranslateTransform.Y / halfHeight);
                                double sinY = Common.util.MathUtil.getSinVal(v);
                                double cosX = Common.util.MathUtil.getCosVal(v);
                                double anRadian = Math.Acos(cosX);

                                double angle = (anRadian / Math.PI) * 180;
                                if (path3TranslateTransform.Y < 0)
                                {
                                    angle = 360 - angle;
                                }
                                doStoryboard(halfWidth, halfHeight, angle, btn);
                            }
                        }
                        //继续暂停旋转，再次接收消息，继续旋转
                        if (isReceivePauseScrollMessage)
                        {
                            // If a pause message arrived earlier, the new storyboards are paused
                            // at once so that the pause still holds.
                            foreach (Storyboard item in storyboardList)
                            {
                                item.Pause();
                            }
                        }
                    }
                }
                else moveToPosition(currPoint);
            }
        }

        /// <summary>
        /// 触摸移动事件
        /// </summary>
        private void moveToPosition(Point currPoint)
        {
            // Both points are taken relative to (halfWidth, halfHeight) and scaled by the radii,
            // so that equal angles on the ellipse give equal angles here.
            double x2 = currPoint.X - halfWidth;
            double y2 = currPoint.Y - halfHeight;
            double x1 = lastPoint.X - halfWidth;
            double y1 = lastPoint.Y - halfHeight;

            Vector v1 = new Vector(x1 / halfWidth, y1 / halfHeight);
            Vector v2 = new Vector(x2 / halfWidth, y2 / halfHeight);

            /** sin值 */
            double sinY1 = Common.util.MathUtil.getSinVal(v1);
            /** cos值 */
            double cosX1 = Common.util.MathUtil.getCosVal(v1);
            /** sin值 */
            double sinY2 = Common.util.MathUtil.getSinVal(v2);
            /** cos值 */
            double cosX2 = Common.util.MathUtil.getCosVal(v2);

            /**弧度 */
            double anRadian1 = Math.Acos(cosX1);
            /**角度 */
            double angle1 = (anRadian1 / Math.PI) * 180;
            // Acos alone cannot tell the upper half from the lower half, so a negative y maps the
            // angle into 180 to 360; a result of 90 with y < 0 becomes 270.
            if (y1 < 0)
            {
                angle1 = 360 - angle1;
            }

            /**弧度 */
            double anRadian2 = Math.Acos(cosX2);
            /**角度 */
            double angle2 = (anRadian2 / Math.PI) * 180;
            if (y2 < 0)
            {
                angle2 = 360 - angle2;
            }

            // The delta is the plain difference with no wrap: a move from 350 to 10 degrees gives
            // -340, not +20.
            double angleDelta = angle2 - angle1;
            //记录当前点
            lastPoint = currPoint;

            // lastPoint was just set to currPoint, so the next call measures only the new
            // movement.
            foreach (UIElement item in mainGrid.Children)
            {
                if (item is Image)
                {
                    Image btn = (Image)item;
                    TransformGroup path3TransformGroup = (TransformGroup)(btn.RenderTransform);
                    TranslateTransform path3TranslateTransform = Common.util.TransformGroupUtil.GetTranslateTransform(path3TransformGroup);
                    // Each image's current angle is read back from its translation the same way as
                    // for the pointer, instead of from the stored Tag angle.
                    Vector v3 = new Vector(path3TranslateTransform.X / halfWidth, path3TranslateTransform.Y / halfHeight);
                    double sinY = Common.util.MathUtil.getSinVal(v3);
                    double cosX = Common.util.MathUtil.getCosVal(v3);
                    double anRadian = Math.Acos(cosX);

                    double angle = (anRadian / Math.PI) * 180;
                    if (path3TranslateTransform.Y < 0)
                    {
                        angle = 360 - angle;
                    }

                    // Every image turns by the same delta, so their spacing on the ellipse stays
                    // the same.
                    double currAngle = angle + angleDelta;

                    double currSinY = Common.util.MathUtil.getSinVal(currAngle);
                    double currCosX = Common.util.MathUtil.getCosVal(currAngle);

                    double currX = halfWidth * currCosX;
                    double currY = halfHeight * currSinY;
                    path3TranslateTransform.X = currX;
                    path3TranslateTransform.Y = currY;
                }
            }
        }


        #region 故事板
        /// <summary>
        /// 故事版
        /// </summary>
        private void doStoryboard(double a, double b, double angle, Image btn)
        {
            // With autoplay off, no storyboard is built or added, so the images keep their
            // positions.
            if (!currDControl.autoplay)
                return;

            #region 设置椭圆动画
            //设置椭圆动画
            EllipseRotationXAnimation dax1 = new EllipseRotationXAnimation();
            // The custom animations are given a 0 to 360 range, the ellipse radius on their axis,
            // and the image's current angle as StartAngle.
            dax1.From = 0;
            dax1.To = 360;
            // turnPictureSpeed is in milliseconds and sets the length of one run, e.g. 10000 gives
            // 10 seconds per run.
            dax1.Duration = (Duration)TimeSpan.FromMilliseconds(currDControl.turnPictureSpeed);
            dax1.Width = a;
            dax1.StartAngle = angle;
            dax1.RepeatBehavior =
                new System.Windows.Media.Animation.RepeatBehavior(1);

            EllipseRotationYAnimation day1 = new EllipseRotationYAnimation();
            day1.From = 0;
            day1.To = 360;
            day1.Duration = (Duration)TimeSpan.FromMilliseconds(currDControl.turnPictureSpeed);
            day1.Height = b;
            day1.StartAngle = angle;
            day1.RepeatBehavior =
                new System.Windows.Media.Animation.RepeatBehavior(1);

            // The storyboard duration matches the animations, so one repeat of the storyboard
            // covers one full run of both.
            Storyboard sbTemp = new Storyboard();
            sbTemp.Duration = (Duration)TimeSpan.FromMilliseconds(currDControl.turnPictureSpeed);


            Storyboard.SetTarget(dax1, btn);
            // These paths only resolve while the translation stays at index 1 of the image's
            // transform group.
            Storyboard.SetTargetProperty(dax1, new PropertyPath("RenderTransform.Children[1].X"));
            sbTemp.Children.Add(dax1);

            Storyboard.SetTarget(day1, btn);
            Storyboard.SetTargetProperty(day1, new PropertyPath("RenderTransform.Children[1].Y"));
            sbTemp.Children.Add(day1);
            // With loop on, the storyboard repeats forever; otherwise it runs once.
            if (currDControl.loop)
            {
                sbTemp.RepeatBehavior = RepeatBehavior.Forever;
            }
            else
            {
                sbTemp.RepeatBehavior = new System.Windows.Media.Animation.RepeatBehavior(1);
            }
            // FillBehavior.Stop drops the animated value when a single run ends, so X/Y go back to
            // their local values, which are the last values set by fillImage, the size handler or
            // a drag.
            sbTemp.FillBehavior = FillBehavior.Stop;
            sbTemp.Begin();
            // The storyboard is kept so that presses, messages, updates and Unloaded can stop or
            // pause it.
            storyboardList.Add(sbTemp);
            #endregion
        }
        #endregion
        #endregion
        #region 支持触摸屏
        private void this_TouchDown(object sender, TouchEventArgs e)
        {
            // Touch press, set up the same way as the mouse press; it also sets the touch flag so
            // the mouse events that follow are skipped.
            isSupportTouch = true;
            isPressDown = true;
            isMoving = false;
            isPressUp = false;
            // The touch position is taken relative to this control, the same space that
            // moveToPosition and the radii use.
            lastPoint = new Point(e.GetTouchPoint(this).Position.X, e.GetTouchPoint(this).Position.Y);

            foreach (UIElement item in mainGrid.Children)
            {
                if (item is Image)
                {
                    Image btn = (Image)item;
                    TransformGroup path3TransformGroup = (TransformGroup)(btn.RenderTransform);
                    TranslateTransform path3TranslateTransform = Common.util.TransformGroupUtil.GetTranslateTransform(path3TransformGroup);

                    //停掉当前的动画
                    path3TranslateTransform.X = path3TranslateTransform.X;
                    path3TranslateTransform.Y = path3TranslateTransform.Y;
                }
            }

            // As with the mouse press, the animated positions were stored as local values above
            // before the storyboards are stopped.
            foreach (Storyboard item in storyboardList)
            {
                item.Stop();
            }
        }
        private void this_TouchMove(object sender, TouchEventArgs e)
        {
            // Same drag logic as the mouse move, but always active for touch; the 1-pixel
            // threshold again decides whether the image TouchUp raises a click.
            isSupportTouch = true;
            if (isPressDown)
            {
                Point currPoint = new Point(e.GetTouchPoint(this).Position.X, e.GetTouchPoint(this).Position.Y);
                moveDeltaPoint = new Point(currPoint.X - lastPoint.X, currPoint.Y - lastPoint.Y);
                if (Math.Abs(moveDeltaPoint.X) >= 1 || Math.Abs(moveDeltaPoint.Y) >= 1)
                {
                    isMoving = true;
                }
                moveToPosition(currPoint);
            }
        }
        /// <summary>
        /// Touch release starts the inertia without the touch-flag check the mouse path has.
        /// </summary>
        private void this_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            isSupportTouch = true;
            isPressUp = true;
            isPressDown = false;
        }
        /// <summary>
        /// Touch leaving the control ends the press and starts the inertia, just like a release.
        /// </summary>
        private void this_TouchLeave(object sender, TouchEventArgs e)
        {
            isSupportTouch = true;
            isPressUp = true;
            isPressDown = false;
        }
        #endregion
    }
}
