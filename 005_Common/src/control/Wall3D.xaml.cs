/*
 * Shows a list of pictures as tiles on a vertical cylinder in a HelixToolkit 3D viewport, turns
 * the camera around it, and reports taps or clicks on a tile through Wall3DItemEvent. The
 * constructor and each update call loadPageData to reset the camera rotation, camera pose and
 * light and to restart the build count. After that, loadTimer adds one Picture3D per tick, and
 * rotateTimer turns the camera while autoplay is set. Camera moves made with the mouse are written
 * back into the shared DControl as strings, which loadCameraInfo reads on the next rebuild. Touch
 * handlers share flags that pause rotation, drop taps that became drags, and stop a promoted mouse
 * click from firing the event twice.
 */
using Common.Data;
using Common.util;
using HelixToolkit.Wpf;
using Model;
using Model.dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace Common.control
{
    public partial class Wall3D : UserControl
    {
        /// <summary>
        /// Signature of a tile selection: the item data, its size, the pointer position in page
        /// coordinates, the page id of the control and a spare object argument.
        /// </summary>
        public delegate void Wall3DItemHandler(TurnPictureImagesDto dto, double width,
                 double height, Point point, int pageId, object obj);

        public event Wall3DItemHandler Wall3DItemEvent;
        /// <summary>
        /// Adds the current control's pageId and a null last argument; does nothing when no handler
        /// is attached.
        /// </summary>
        public void RaiseEvent(TurnPictureImagesDto dto, double width,
                double height, Point point)
        {
            if (Wall3DItemEvent != null)
            {
                Wall3DItemEvent(dto, width, height, point, currDControl.pageId, null);
            }
        }

        /// <summary>
        /// Adds one tile per 8 ms tick until totalPic tiles exist, then stops itself.
        /// </summary>
        DispatcherTimer loadTimer = new DispatcherTimer();
        /// <summary>
        /// Turns the camera every 10 ms; started only when autoplay is on, and paused while a
        /// finger is down.
        /// </summary>
        DispatcherTimer rotateTimer = new DispatcherTimer();
        int loadingIndex = 0;
        /// <summary>
        /// Number of tiles to build: the list size, capped at 240.
        /// </summary>
        int totalPic = 0;
        double radius = 4.5;
        List<Picture3D> pictures = new List<Picture3D>();
        /// <summary>
        /// Rotation about the Y axis shared by the camera and the light; rotateTimer raises its
        /// Angle.
        /// </summary>
        AxisAngleRotation3D axisAngleRotation3D = null;
        List<TurnPictureImagesDto> list = null;
        DControl currDControl = null;
        bool isDesigner = false;
        Model.Cfg pageCfg = null;

        public Wall3D(DControl dControl, List<TurnPictureImagesDto> list, bool isDesigner,
            Model.Cfg pageCfg)
        {
            currDControl = dControl;
            this.list = TurnPictureUtil.setUrlToDefualtSysimg(list);
            this.isDesigner = isDesigner;
            this.pageCfg = pageCfg;


            //亲密墙至少是1
            if (currDControl.turnPictureSpeed < 1)
            {
                // One is added only once, so a speed of 0 becomes 1.
                currDControl.turnPictureSpeed = currDControl.turnPictureSpeed + 1;
            }
            InitializeComponent();
            // Runs before Loaded so the first render already has the camera set; this_Loaded runs
            // it again because Unloaded clears the scene.
            loadPageData();

            this.MouseMove += this_MouseMove;
            this.PreviewMouseWheel += this_MouseWheel;
            this.Loaded += this_Loaded;
            this.Unloaded += this_UnLoaded;
        }

        private void this_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Saves the camera as strings after a wheel zoom so loadCameraInfo can restore it
            // later; Tag is set to the updated DControl.
            currDControl.lookDirection = viewport.Camera.LookDirection.ToString();
            currDControl.upDirection = viewport.Camera.UpDirection.ToString();
            currDControl.position = viewport.Camera.Position.ToString();
            this.Tag = currDControl;
        }

        private void this_MouseMove(object sender, MouseEventArgs e)
        {
            // Same save as for the wheel, so drags that rotate or pan the view are kept too.
            currDControl.lookDirection = viewport.Camera.LookDirection.ToString();
            currDControl.upDirection = viewport.Camera.UpDirection.ToString();
            currDControl.position = viewport.Camera.Position.ToString();
            this.Tag = currDControl;
        }


        /// <summary>
        /// 视图约束【旋转 角度计算 灯光 相机 动画】
        /// </summary>
        private void loadPageData()
        {
            //视图
            var t1 = new RotateTransform3D();
            // Set as the camera transform, so as the angle grows the camera orbits the wall
            // instead of the tiles moving.
            axisAngleRotation3D = new AxisAngleRotation3D();	// 视图旋转动画 
            axisAngleRotation3D.Angle = 0;
            axisAngleRotation3D.Axis = new Vector3D(0, 1, 0);
            t1.Rotation = axisAngleRotation3D;

            viewport.Camera.Transform = t1;

            //相机
            loadCameraInfo();
            // The light gets the same transform, so it turns together with the camera.
            loadLight(t1);

            loadingIndex = 0;
            // With 300 items only the first 240 are built.
            totalPic = Math.Min(list.Count, 240);
        }

        private void loadCameraInfo()
        {
            //默认的相机
            viewport.Camera.LookDirection = new Vector3D(0, 0, -13.6974783053166);
            viewport.Camera.UpDirection = new Vector3D(0, 1, 0);
            viewport.Camera.Position = new Point3D(0, 0, 12.6974783053166);
            //保存的相机
            if (!string.IsNullOrWhiteSpace(currDControl.lookDirection))
            {
                var directions = currDControl.lookDirection.Split(',');
                if (directions.Length == 3)
                {
                    viewport.Camera.LookDirection = new Vector3D(
                    Convert.ToDouble(directions[0]), Convert.ToDouble(directions[1]),
                    Convert.ToDouble(directions[2]));
                }
            }
            if (!string.IsNullOrWhiteSpace(currDControl.upDirection))
            {
                var up = currDControl.upDirection.Split(',');
                if (up.Length == 3)
                {
                    viewport.Camera.UpDirection = new Vector3D(
                    Convert.ToDouble(up[0]), Convert.ToDouble(up[1]),
                    Convert.ToDouble(up[2]));
                }
            }
            if (!string.IsNullOrWhiteSpace(currDControl.position))
            {
                var poi = currDControl.position?.Split(',');
                if (poi.Length == 3)
                {
                    viewport.Camera.Position = new Point3D(
                        Convert.ToDouble(poi[0]), Convert.ToDouble(poi[1]),
                        Convert.ToDouble(poi[2]));
                }
            }
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            viewport.CameraController.Focusable = false;
            if (isDesigner)
            {
                // Designer: right drag turns the view and middle drag pans it, leaving the left
                // button free.
                viewport.CameraRotationMode = CameraRotationMode.Turntable; // 设计器的模式
                viewport.RotateGesture = new System.Windows.Input.MouseGesture(System.Windows.Input.MouseAction.RightClick);
                viewport.PanGesture = new MouseGesture(MouseAction.MiddleClick);
            }
            else
            {
                viewport.RotateGesture = new System.Windows.Input.MouseGesture(System.Windows.Input.MouseAction.LeftClick);
                viewport.CameraRotationMode = CameraRotationMode.Trackball; // 播放器的模式
            }
            loadTimer.Interval = TimeSpan.FromMilliseconds(8);
            // Tick handlers are attached on each Loaded and removed in this_UnLoaded, so a reload
            // does not double them.
            loadTimer.Tick += TimerOnTickLoad;

            rotateTimer.Interval = TimeSpan.FromMilliseconds(10);
            rotateTimer.Tick += TimerOnTickRotateTimer;

            //卸载时清空了图片和灯光，再次加载时从头装入
            loadPageData();
            //开启定时器
            loadTimer.Start();
            if (currDControl.autoplay) rotateTimer.Start();
        }

        /// <summary>
        /// 灯光
        /// </summary>
        /// <param name="transform"></param>
        private void loadLight(RotateTransform3D transform)
        {
            // Removes any earlier light named "light2" first, so repeated calls leave at most one
            // such light.
            var children = viewport.Children;
            var toDelete = new List<Visual3D>();
            foreach (var item in children)
            {
                if (AttachedProperties.GetName(item) == "light2")
                {
                    toDelete.Add(item);
                }
            }

            foreach (var item in toDelete)
            {
                children.Remove(item);
            }

            // Light names other than these four leave the scene without a "light2" light.
            if (currDControl.light == "AmbientLight")
            {
                //环境光
                var ss = new SunLight();
                AttachedProperties.SetName(ss, "light2");
                ss.Transform = transform;

                viewport.Children.Add(ss);

            }
            else if (currDControl.light == "DirectionalLight")
            {
                //方向光
                var ss = new DirectionalHeadLight();
                AttachedProperties.SetName(ss, "light2");
                ss.Transform = transform;

                viewport.Children.Add(ss);
            }
            else if (currDControl.light == "PointLight")
            {
                //点光源
                var ss = new ThreePointLights();
                AttachedProperties.SetName(ss, "light2");
                ss.Transform = transform;

                viewport.Children.Add(ss);
            }
            else if (currDControl.light == "SpotLight")
            {
                //聚光灯
                var ss = new SpotHeadLight();
                AttachedProperties.SetName(ss, "light2");
                ss.Transform = transform;
                viewport.Children.Add(ss);
            }
        }

        /// <summary>
        /// Adds turnPictureSpeed/100 degrees per tick; with speed 1 and 10 ms ticks that is
        /// nominally about 1 degree per second, and the angle keeps growing.
        /// </summary>
        private void TimerOnTickRotateTimer(object sender, EventArgs args)
        {
            //视图连续旋转
            axisAngleRotation3D.Angle += currDControl.turnPictureSpeed / 100d;
        }

        //加载
        private void TimerOnTickLoad(object sender, EventArgs args)
        {
            // With an empty list totalPic is 0, so the timer stops on its first tick.
            if (loadingIndex >= totalPic)
            {
                loadTimer.Stop();
                return;
            }
            // currDControl.rowNum is the tile count per ring and the local rowNum is the ring
            // count. For 10 pictures and 4 per ring: rowNum = ceil(10/4) = 3, and index 5 lands at
            // currRow 1, currCol 1.
            int rowNum = (int)Math.Ceiling(totalPic * 1d / currDControl.rowNum); //行数
            int currRow = loadingIndex / currDControl.rowNum;  //当前行号
            int currCol = loadingIndex % currDControl.rowNum; // 列号
            // Tile width is the circumference split into currDControl.rowNum columns: radius 4.5
            // and 4 columns give lh ≈ 7.07, and heightWidthPercent 100 makes height ≈ 7.07 too.
            double lh = 2 * Math.PI * radius / currDControl.rowNum; // 等分列圆
            double height = lh * currDControl.heightWidthPercent / 100;
            // Column angle on the XOZ plane, starting at π/2 and stepping back by 2π/columns;
            // column 1 of 4 gives π/2 − π/2 = 0.
            double vR = Math.PI / 2 - (currCol * 2 * Math.PI) / currDControl.rowNum; // 以XOZ平面为坐标底面
            // Top of the row with the wall centred on Y=0: row 1 of 3 rings at height 7.07 gives
            // 10.60 − 7.07 ≈ 3.53.
            double rh = height * rowNum / 2 - currRow * height; // 起始 Y高度坐标

            var dto = list[loadingIndex];

            Picture3D picture = new Picture3D(loadingIndex,
                                              height * rowNum / 2,
                                              vR,
                                              rh,
                                              radius,
                                              lh,
                                              height,
                                              dto.url, currDControl.showPart);
            picture.PreviewMouseLeftButtonDown += picture_PreviewMouseLeftButtonDown;
            picture.Focusable = false;
            picture.PreviewTouchDown += this.picture_PreviewTouchDown;
            picture.PreviewTouchMove += this.picture_PreviewTouchMove;
            // Touch-up is hooked on the control, not the tile; removing before adding keeps one
            // such handler however many tiles are built.
            PreviewTouchUp -= this.picture_PreviewTouchUp;
            PreviewTouchUp += this.picture_PreviewTouchUp;

            // Tag holds the item converted for the event, with a fixed 50x50 size that RaiseEvent
            // passes as width and height.
            var mark = MarqueItemDataUtil.convert(dto);
            mark.width = 50;
            mark.height = 50;
            picture.Tag = mark;

            pictures.Add(picture);
            viewport.Children.Add(picture);
            loadingIndex++;
        }

        /// <summary>
        /// Clears the down flag and resumes autoplay rotation, then raises the event only when the
        /// touch ended on a tile and never moved more than 10 px horizontally.
        /// </summary>
        private void picture_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            isSupportTouch = true;
            isMouseDown = false;
            if (currDControl.autoplay)
            {
                rotateTimer.Start();
            }
            if (!(e.OriginalSource is Picture3D)) return;
            var picture = ((Picture3D)e.OriginalSource);
            if (!isMoving && picture != null)
            {
                ////没有移动
                MarqueItemData dto = picture.Tag;
                // Pointer position relative to this control, shifted by the control's left/top
                // into page coordinates.
                var point = Mouse.GetPosition(this);
                point.X += currDControl.left;
                point.Y += currDControl.top;
                RaiseEvent(dto, dto.width, dto.height, point);
            }
        }

        /// <summary>
        /// A touch counts as a drag once the finger is more than 10 px left or right of startX;
        /// vertical movement is ignored.
        /// </summary>
        private void picture_PreviewTouchMove(object sender, TouchEventArgs e)
        {
            isSupportTouch = true;
            if (isMouseDown)
            {
                double endX = e.GetTouchPoint(this).Position.X;
                double d = startX - endX;
                if (Math.Abs(d) > 10)
                    isMoving = true;
            }
        }

        /// <summary>
        /// isSupportTouch marks the last input as touch so the mouse event raised for the same tap
        /// is skipped; isMouseDown, isMoving and startX track the touch in progress.
        /// </summary>
        bool isSupportTouch = false;
        bool isMouseDown = false;
        double startX = 0;
        bool isMoving = false;

        /// <summary>
        /// Pauses rotation and records where the finger went down.
        /// </summary>
        private void picture_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            isSupportTouch = true;
            rotateTimer.Stop();
            isMouseDown = true;
            isMoving = false;
            startX = e.GetTouchPoint(this).Position.X;
        }
        private void picture_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Swallows the promoted mouse event of a touch once and clears the flag, so a later
            // real mouse click still goes through.
            if (isSupportTouch)
            {
                isSupportTouch = false;
                return;
            }
            // Mouse clicks raise the event on press, with no drag check.
            if (!(e.OriginalSource is Picture3D)) return;
            var picture = ((Picture3D)e.OriginalSource);
            if (picture != null)
            {
                ////没有移动
                MarqueItemData dto = picture.Tag;
                var point = Mouse.GetPosition(this);
                point.X += currDControl.left;
                point.Y += currDControl.top;
                RaiseEvent(dto, dto.width, dto.height, point);
            }
        }


        /// <summary>
        /// Detaches and stops both timers, empties the viewport, tile list and resources, then
        /// forces a garbage collection.
        /// </summary>
        private void this_UnLoaded(object sender, RoutedEventArgs e)
        {
            loadTimer.Tick -= TimerOnTickLoad;
            loadTimer.Stop();
            rotateTimer.Tick -= TimerOnTickRotateTimer;
            rotateTimer.Stop();

            viewport.Children.Clear();
            pictures.Clear();
            this.Resources.Clear();

            GC.Collect();

        }

        /// <summary>
        /// Replaces the settings and items and rebuilds the wall from the first tile; timers stop
        /// before clearing so no tick runs mid rebuild, and clearing removes the light, which
        /// loadPageData adds again.
        /// </summary>
        public void updateElement(DControl currDControl, bool isDesigner, List<TurnPictureImagesDto> list)
        {
            this.currDControl = currDControl;
            this.list = TurnPictureUtil.setUrlToDefualtSysimg(list);

            loadTimer.Stop();
            rotateTimer.Stop();

            viewport.Children.Clear();
            pictures.Clear();
            GC.Collect();

            loadPageData();
            loadTimer.Start();
            if (currDControl.autoplay) rotateTimer.Start();
        }

        /// <summary>
        /// Applies size, position, opacity, clip and rotation from the DControl to the control
        /// itself, then rebuilds the wall from the current list as updateElement does.
        /// </summary>
        public void updateElementAttr(DControl dControl, bool isDesigner)
        {
            currDControl = dControl;
            this.Width = dControl.width;
            this.Height = dControl.height;
            // Right and bottom margins are what is left of the page: on a 1920 wide page with left
            // 100 and width 800 the right margin is 1020.
            int right = pageCfg.screenWidth - currDControl.left - currDControl.width;
            int bottom = pageCfg.screenHeight - currDControl.top - currDControl.height;
            this.Margin = new Thickness(dControl.left, dControl.top, right, bottom);
            // opacity is a percentage; 80 becomes 0.8.
            this.Opacity = dControl.opacity / 100d;
            this.Clip = GeometryUtil.getClip(currDControl.clip, currDControl.radius,
                currDControl.width, currDControl.height);
            var render = new TransformGroup();
            var rotateTransform = TransformGroupUtil.GetRotateTransform(render);
            rotateTransform.Angle = currDControl.rotateAngle;
            RenderTransform = render;

            loadTimer.Stop();
            rotateTimer.Stop();

            viewport.Children.Clear();
            pictures.Clear();
            GC.Collect();

            loadPageData();
            loadTimer.Start();
            if (currDControl.autoplay) rotateTimer.Start();
        }
    }
}
