/*
 * Shows a 3D model file in a HelixToolkit viewport, with a spinning loading indicator over it
 * until the model arrives. The constructor stores the DControl settings, resolves the file path
 * and starts the indicator. Loaded wires the input handlers, picks the gestures, starts the
 * background import, then applies the camera and the light. The import thread freezes the model
 * and hands it to the UI dispatcher, which shows it, starts the rotation storyboard and hides the
 * indicator. Mouse moves write the camera back into the DControl, where loadCameraInfo reads it on
 * the next load.
 */
using HelixToolkit.Wpf;
using Model;
using MyLoadingLib;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using Common.MultiThread;
using Common.util;
using Common.Data;
using System.Windows.Threading;

namespace Common.control
{
    /// <summary>
    /// 显示3d
    /// </summary>
    public partial class Model3D : UserControl
    {
        /// <summary>
        /// One storyboard shared by loadAnimation, the pause and resume handlers and Unloaded;
        /// loadAnimation clears it before adding, so it holds at most one animation.
        /// </summary>
        private Storyboard sb = new Storyboard();
        /// <summary>
        /// Source of size, camera, light and animation settings; this_MouseMove writes camera
        /// strings into it, and updateElement and updateElementAttr replace it.
        /// </summary>
        private DControl currDControl = null;
        /// <summary>
        /// Chooses the gesture set in this_Loaded: right-drag rotate and middle-drag pan when true,
        /// left-drag rotate otherwise.
        /// </summary>
        private bool isDesign = true;
        private string objFullPath = "";

        /// <summary>
        /// Read only by updateElementAttr, which uses its screen size to turn left, top and size
        /// into a margin.
        /// </summary>
        private Cfg pageCfg = null;

        /// <summary>
        /// 显示3d
        /// </summary>
        /// <param name="ctl"></param>
        /// <param name="objFullPath"></param>
        /// <param name="isDesign"></param>
        public Model3D(DControl ctl, string objFullPath, bool isDesign, Cfg pageCfg)
        {
            this.currDControl = ctl;
            this.isDesign = isDesign;
            // FileUtil gets the requested path and a default under the application base directory;
            // the returned path is what the import thread loads.
            this.objFullPath = FileUtil.notExistsShowDefault(objFullPath, AppDomain.CurrentDomain.BaseDirectory + Params.Model3DNotExists);
            this.pageCfg = pageCfg;

            // Must run before Loading2, which sizes and fills dispatcherContainer, an element
            // created by the XAML.
            InitializeComponent();
            Loading2();
            // Loaded and Unloaded can each fire more than once; Loaded re-adds the handlers that
            // Unloaded removes.
            this.Loaded += this_Loaded;
            this.Unloaded += this_Unloaded;
        }

        #region event 区

        private void this_MouseMove(object sender, MouseEventArgs e)
        {
            //往节点中附加光照、推近、拉远、倾斜等属性
            currDControl.lookDirection = pCamera.LookDirection.ToString();
            // Stored with ToString and later split on commas by loadCameraInfo, which accepts only
            // exactly three parts, so both formats must match.
            currDControl.upDirection = pCamera.UpDirection.ToString();
            currDControl.position = pCamera.Position.ToString();
            // Exposes the updated DControl through Tag for whoever reads the control's state.
            this.Tag = currDControl;
        }

        //加载附加属性
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            // Added on every load, because Unloaded removes them and clears the model.
            _3dControl.PreviewMouseRightButtonDown += _3dControl_PreviewMouseRightButtonDown;
            _3dControl.PreviewMouseRightButtonUp += _3dControl_PreviewMouseRightButtonUp;

            _3dControl.PreviewTouchDown += _3dControl_PreviewTouchDown;
            _3dControl.PreviewTouchUp += _3dControl_PreviewTouchUp;

            this.MouseMove += this_MouseMove;
            // Keeps the camera controller from taking keyboard focus.
            _3dControl.CameraController.Focusable = false;
            _3dControl.CameraRotationMode = CameraRotationMode.Turntable;

            if (isDesign)
            {
                // Right-drag rotation here lines up with the right-button handlers, so the spin
                // pauses while the user turns the model.
                _3dControl.RotateGesture = new MouseGesture(MouseAction.RightClick);
                _3dControl.PanGesture = new MouseGesture(MouseAction.MiddleClick);
            }
            else
            {
                _3dControl.RotateGesture = new MouseGesture(MouseAction.LeftClick);
            }

            // Returns as soon as the import thread starts, so the camera and light below are set
            // before the model appears.
            loadModel3D();
            loadCameraInfo();
            loadLight();


        }

        //显示加载中动画
        private async void Loading2()
        {
            // Sized to the DControl so the indicator covers the area where the model will appear.
            dispatcherContainer.Width = currDControl.width;
            dispatcherContainer.Height = currDControl.height;

            await dispatcherContainer.SetChildAsync(() =>
            {
                CirclePointRingLoading box = new CirclePointRingLoading
                {
                    IsActive = true,
                    IsLarge = false,
                    Foreground = FontUtil.getFontColor("3ca9fe"),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Width = 80
                };
                return box;
            });
        }

        /// <summary>
        /// 加载摄像机状态
        /// </summary>
        private void loadCameraInfo()
        {
            // Default camera, kept for any vector whose stored string is blank or does not split
            // into three parts.
            pCamera.LookDirection = new Vector3D(1.1452692932839, -114.829612193929, -491.808669408265);
            pCamera.UpDirection = new Vector3D(-0.00971190972096947, 0.973757729698242, -0.227379776282961);
            pCamera.Position = new Point3D(-1.1452692932839, 186.514862193929, 491.808619408265);

            if (!string.IsNullOrWhiteSpace(currDControl.lookDirection))
            {
                string[] s1 = currDControl.lookDirection.Split(',');
                if (s1.Length == 3)
                {
                    pCamera.LookDirection = new Vector3D(Convert.ToDouble(s1[0]), Convert.ToDouble(s1[1]), Convert.ToDouble(s1[2]));
                }
            }

            if (!string.IsNullOrWhiteSpace(currDControl.upDirection))
            {
                string[] s1 = currDControl.upDirection.Split(',');
                if (s1.Length == 3)
                {
                    pCamera.UpDirection = new Vector3D(Convert.ToDouble(s1[0]), Convert.ToDouble(s1[1]), Convert.ToDouble(s1[2]));
                }
            }

            if (!string.IsNullOrWhiteSpace(currDControl.position))
            {
                string[] s1 = currDControl.position?.Split(',');
                if (s1.Length == 3)
                {
                    pCamera.Position = new Point3D(Convert.ToDouble(s1[0]), Convert.ToDouble(s1[1]), Convert.ToDouble(s1[2]));
                }
            }
        }

        /// <summary>
        /// 加载光照
        /// </summary>
        private void loadLight()
        {
            // Lights are tagged "light2"; removing the old one first keeps repeated calls from
            // Loaded and updateElementAttr from stacking lights. Removal runs after the loop
            // because changing a collection while enumerating it throws.
            Visual3DCollection v3Cols = _3dControl.Children;
            List<Visual3D> rm = new List<Visual3D>();
            foreach (Visual3D v3 in v3Cols)
            {
                if (AttachedProperties.GetName(v3) == "light2")
                {
                    rm.Add(v3);
                }
            }
            foreach (Visual3D v3 in rm)
            {
                v3Cols.Remove(v3);
            }

            // Any other value, including null, leaves the viewport with no "light2" light.
            if (currDControl.light == "AmbientLight")//环境光
            {
                SunLight sl1 = new SunLight();
                AttachedProperties.SetName(sl1, "light2"); _3dControl.Children.Add(sl1);
            }
            else if (currDControl.light == "DirectionalLight")//定向光
            {
                DirectionalHeadLight dl1 = new DirectionalHeadLight();
                AttachedProperties.SetName(dl1, "light2"); _3dControl.Children.Add(dl1);
            }
            else if (currDControl.light == "PointLight")//点光
            {
                ThreePointLights tpl = new ThreePointLights();
                AttachedProperties.SetName(tpl, "light2"); _3dControl.Children.Add(tpl);
            }
            else if (currDControl.light == "SpotLight")//聚光
            {
                SpotHeadLight housing = new SpotHeadLight();
                AttachedProperties.SetName(housing, "light2"); _3dControl.Children.Add(housing);
            }
        }

        /// <summary>
        /// Undoes this_Loaded and drops the model and the animation; the next Loaded imports the
        /// file again.
        /// </summary>
        private void this_Unloaded(object sender, RoutedEventArgs e)
        {
            _3dControl.PreviewMouseRightButtonDown -= _3dControl_PreviewMouseRightButtonDown;
            _3dControl.PreviewMouseRightButtonUp -= _3dControl_PreviewMouseRightButtonUp;
            _3dControl.PreviewTouchDown -= _3dControl_PreviewTouchDown;
            _3dControl.PreviewTouchUp -= _3dControl_PreviewTouchUp;

            this.MouseMove -= this_MouseMove;

            model3D.Content = null;
            sb.Children.Clear();
            sb.Stop();
        }

        #endregion event 区

        //读取并处理3D模型
        private async void loadModel3D()
        {
            // Carries the path and the target visual to the import thread.
            ModelClass mc = new ModelClass();
            mc.objFullPath = objFullPath;
            mc.model3D = model3D;
            mc._3dControl = _3dControl;

            System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(newModel3DThreadFun));
            //当时线程类型的时候一定要设置单元线程状态
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.IsBackground = true;
            t.Start(mc);
        }

        private void newModel3DThreadFun(object obj)
        {
            System.Threading.Thread.Sleep(500);
            ModelClass mc = (ModelClass)obj;
            ModelImporter mimp = new ModelImporter();
            //在本线程读取并冻结模型，界面线程只负责显示
            Model3DGroup m1 = mimp.Load(mc.objFullPath);
            // A frozen model built on this thread can be read on the UI thread; an unfrozen one
            // would throw a cross-thread access error there.
            m1.Freeze();//高性能这句一定要加上去
            // Queues the display work on the UI thread, which owns model3D and the viewport.
            model3D.Dispatcher.BeginInvoke(new Action(() =>
            {
                mc.model3D.Content = m1;
                // Starts the rotation only after the model content is set.
                loadAnimation();
                if (dispatcherContainer != null)
                {
                    dispatcherContainer.Visibility = Visibility.Hidden;
                }
            }));
        }

        /// <summary>
        /// 加载动画
        /// </summary>
        private void loadAnimation()
        {
            // Stops and clears any earlier rotation so a reload starts from angle 0 with a single
            // animation.
            sb.Children.Clear();
            sb.Stop();
            if (currDControl.autoplay)
            {
                DoubleAnimation ac = new DoubleAnimation();

                // turnPictureSpeed is seconds per full turn: 10 spins 0 to 360 degrees in 10
                // seconds, 36 degrees a second.
                ac.Duration = new Duration(TimeSpan.FromSeconds(currDControl.turnPictureSpeed));
                ac.From = 0;
                ac.To = 360;
                if (currDControl.loop)
                {
                    ac.RepeatBehavior = RepeatBehavior.Forever;
                }
                else
                {
                    // A count of 1 plays the turn once.
                    ac.RepeatBehavior = new RepeatBehavior(1);
                }
                Storyboard.SetTarget(ac, model3D);
                // Resolves only when model3D's Transform is a RotateTransform3D whose Rotation is
                // an AxisAngleRotation3D.
                Storyboard.SetTargetProperty(ac, new PropertyPath("(Visual3D.Transform).(RotateTransform3D.Rotation).(AxisAngleRotation3D.Angle)"));
                sb.Children.Clear();
                sb.Children.Add(ac);
                // When a single turn ends, the angle returns to its base value instead of holding
                // at 360.
                sb.FillBehavior = FillBehavior.Stop;
                sb.Begin();
            }
        }

        private void _3dControl_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Pause and Resume act only on a running storyboard; with autoplay off there is
            // nothing to pause.
            sb.Resume();
        }

        private void _3dControl_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            sb.Pause();
        }

        private void _3dControl_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            sb.Resume();
        }

        private void _3dControl_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            sb.Pause();
        }

        /// <summary>
        /// 模型改变
        /// </summary>
        /// <param name="dControl"></param>
        /// <param name="objFullPath"></param>
        public void updateElement(DControl dControl, string objFullPath)
        {
            // Unlike loadModel3D, this imports synchronously on the UI thread and does not freeze
            // the model or restart the light or animation.
            this.currDControl = dControl;
            this.objFullPath = objFullPath;
            this.objFullPath = FileUtil.notExistsShowDefault(objFullPath, AppDomain.CurrentDomain.BaseDirectory + Params.Model3DNotExists);
            ModelImporter mimp = new ModelImporter();
            Model3DGroup m1 = mimp.Load(this.objFullPath);
            model3D.Content = m1;
            // Fits the camera to the new model, replacing the stored camera view.
            _3dControl.ZoomExtents();
        }

        /// <summary>
        /// 更新属性
        /// </summary>
        /// <param name="dContorl"></param>
        public void updateElementAttr(DControl dContorl)
        {
            this.currDControl = dContorl;
            this.Width = currDControl.width;
            this.Height = currDControl.height;

            // Right and bottom margins fill the rest of the screen: screen width 1920, left 100,
            // width 400 gives a right margin of 1420.
            int right = pageCfg.screenWidth - currDControl.left - currDControl.width;
            int bottom = pageCfg.screenHeight - currDControl.top - currDControl.height;
            this.Margin = new Thickness(currDControl.left, currDControl.top, right, bottom);

            this.Opacity = currDControl.opacity / 100;

            //加载光照系统
            loadLight();
            //加载动画系统
            loadAnimation();
        }
    }
}
