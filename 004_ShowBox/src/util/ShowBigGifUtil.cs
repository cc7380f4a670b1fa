/*
 * Opens a picture as a full-screen overlay that grows out of a page control and shrinks back into
 * it when closed. showBigImage builds the overlay for each opening: a transparent canvas named
 * bigImageCanvas holding a dimmed backdrop, and an inner canvas with the Gif control and a close
 * button. showAnimation then fades the backdrop in and moves the inner canvas from the control's
 * box to the screen centre. The close button and taps on the backdrop call closeAnimation, which
 * plays the reverse; when that finishes, the close button's brush is cleared and the overlay is
 * removed from the main grid. The overlay pieces travel between these methods as captured
 * arguments, not fields.
 */
using Microsoft.Expression.Interactivity.Input;
using Model;
using Model.dto;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Animation;
using static Common.FileUtil;
using static Common.util.FrameworkElementUtil;
using static Common.util.TransformGroupUtil;

namespace ShowBox.util
{
    public class ShowBigGifUtil
    {
        /// <summary>
        /// Does nothing while an overlay named bigImageCanvas is found in mainContainer, so a
        /// second open request is ignored until the first overlay is removed.
        /// </summary>
        public static void showBigImage(StorageImage storageImage,DControlDto ctl,Grid mainContainer,Cfg pageCfg)
        {
            FrameworkElement bigImageCanvas = getByName(mainContainer, "bigImageCanvas");
            if (bigImageCanvas == null)
            {
                Canvas canvas = new Canvas();
                canvas.Name = "bigImageCanvas";
                canvas.Width = pageCfg.screenWidth;
                canvas.Height = pageCfg.screenHeight;
                canvas.Background = Brushes.Transparent;
                // Z-index 10002 puts the overlay above mainContainer children that have a lower
                // z-index.
                Panel.SetZIndex(canvas, 10002);

                Border borderBg = new Border();

                borderBg.Width = pageCfg.screenWidth;
                borderBg.Height = pageCfg.screenHeight;
                borderBg.Background = Brushes.Black;
                // Opacity 0.6 is also the end value of the fade-in, because showAnimation reads it
                // from the backdrop.
                borderBg.Opacity = 0.6;

                borderBg.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                borderBg.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                borderBg.SetValue(Canvas.LeftProperty, 0.0);
                borderBg.SetValue(Canvas.TopProperty, 0.0);

                Panel.SetZIndex(borderBg, 1);

                canvas.Children.Add(borderBg);


                //创建内部的布局canvas

                double maxWidth = pageCfg.screenWidth * 0.9;
                double maxHeight = pageCfg.screenHeight * 0.9;
                double zoomWidth = storageImage.actualWidth;
                double zoomHeight = storageImage.actualHeight;

                // Fits the image into 90% of the screen without enlarging it: when a side exceeds
                // the limit, both sides are divided by the larger ratio. Example on a 1920x1080
                // screen (limit 1728x972): a 3456x972 image has ratios 2 and 1 and becomes
                // 1728x486. A 3456x2916 image has ratios 2 and 3 and becomes 1152x972. A 1000x500
                // image keeps its size.
                double ratioWidth = storageImage.actualWidth / maxWidth;
                double ratioHeight = storageImage.actualHeight / maxHeight;
                if (ratioWidth > 1 && ratioHeight > 1)
                {
                    if (ratioWidth > ratioHeight)
                    {
                        zoomWidth = maxWidth;
                        zoomHeight = storageImage.actualHeight / ratioWidth;
                    }
                    else
                    {
                        zoomHeight = maxHeight;
                        zoomWidth = storageImage.actualWidth / ratioHeight;
                    }
                }
                else if (ratioWidth > 1)
                {
                    zoomWidth = maxWidth;
                    zoomHeight = storageImage.actualHeight / ratioWidth;
                }
                else if (ratioHeight > 1)
                {
                    zoomHeight = maxHeight;
                    zoomWidth = storageImage.actualWidth / ratioHeight;
                }

                //画面转场专用canvas
                Canvas innerCanvas = new Canvas();
                innerCanvas.Width = zoomWidth;
                innerCanvas.Height = zoomHeight;

                //浮动画面左上角，用"画面转场"的坐标偏移
                double offsetLeft = ctl.left;
                double offsetTop = ctl.top;               
                // The inner canvas starts at the control's top-left corner. Together with the
                // starting scale below, its first frame covers the control's own box.
                innerCanvas.SetValue(Canvas.LeftProperty, offsetLeft);
                innerCanvas.SetValue(Canvas.TopProperty, offsetTop);



                // Inside the overlay, the inner canvas (2) sits above the backdrop (1).
                Panel.SetZIndex(innerCanvas, 2);

                Common.control.Gif gif = new Common.control.Gif(storageImage.url,false,pageCfg);
                gif.Width = zoomWidth;
                gif.Height = zoomHeight;

                Panel.SetZIndex(gif, 1);
                innerCanvas.Children.Add(gif);

                Button imageCloseButton = new Button();
                imageCloseButton.Background = new ImageBrush()
                {
                     ImageSource = Common.FileUtil.readImage(AppDomain.CurrentDomain.BaseDirectory + "/Resources/ico-image-close.png"),
                    Stretch = Stretch.Fill
                };
                imageCloseButton.Width = 50;
                imageCloseButton.Height = 50;
                imageCloseButton.BorderThickness = new Thickness(0);
                imageCloseButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                imageCloseButton.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                // The 50x50 close button reaches 25 units past the top and right edges, so it
                // straddles the inner canvas's top-right corner; its z-index of 2 keeps it above
                // the gif.
                imageCloseButton.SetValue(Canvas.RightProperty, -25.0);
                imageCloseButton.SetValue(Canvas.TopProperty, -25.0);

                Panel.SetZIndex(imageCloseButton, 2);

                // Click and PreviewTouchUp both lead to closeAnimation with the same overlay
                // pieces.
                imageCloseButton.Click += (sender, e) => 
                imageCloseBtnClick(canvas, borderBg, innerCanvas, ctl, mainContainer);

                // Touch-down is marked handled so it does not route further; for touch input, the
                // touch-up handler is what closes the overlay.
                imageCloseButton.PreviewTouchDown += imageCloseBtnTouchDown;
                imageCloseButton.PreviewTouchMove += imageCloseBtnTouchMove;
                imageCloseButton.PreviewTouchUp += (sender, e) =>
                        imageCloseBtnClick(canvas, borderBg, innerCanvas, ctl, mainContainer);

                innerCanvas.Children.Add(imageCloseButton);

                canvas.Children.Add(innerCanvas);


                // Releasing the mouse or a touch anywhere on the backdrop outside the inner canvas
                // also closes the overlay.
                borderBg.PreviewMouseUp += (sender, e) =>
                imageCloseBtnClick(canvas, borderBg, innerCanvas, ctl, mainContainer);

                borderBg.PreviewTouchUp += (sender, e) =>
                imageCloseBtnClick(canvas, borderBg, innerCanvas, ctl, mainContainer);

                //添加behavior

                BehaviorCollection list = Interaction.GetBehaviors(innerCanvas);
                // Lets fingers drag, zoom and rotate the inner canvas. Friction slows the motion
                // after release, and movement is kept inside the overlay canvas.
                TranslateZoomRotateBehavior fingerMoveBehavior = new TranslateZoomRotateBehavior();
                    fingerMoveBehavior.TranslateFriction = 0.3;
                    fingerMoveBehavior.RotationalFriction = 0.4;
                    fingerMoveBehavior.ConstrainToParentBounds = true;
                    fingerMoveBehavior.SupportedGestures = System.Windows.Input.ManipulationModes.All;
                list.Add(fingerMoveBehavior);

                TransformGroup group = new TransformGroup();


                //先缩小到可视区域的大
                double zoomRatioX = ctl.width / innerCanvas.Width;
                double zoomRatioY = ctl.height / innerCanvas.Height;

                ScaleTransform scaleTransform = new ScaleTransform();
                scaleTransform.ScaleX = zoomRatioX;
                scaleTransform.ScaleY = zoomRatioY;
                group.Children.Add(scaleTransform);
                innerCanvas.RenderTransform = group;


                //目的地，画面中央
                double centerOffsetLeft = (pageCfg.screenWidth - innerCanvas.Width) / 2;
                double centerOffsetTop = (pageCfg.screenHeight - innerCanvas.Height) / 2;

                double toTranslateTransformX = (centerOffsetLeft - ctl.left);
                double toTranslateTransformY = (centerOffsetTop - ctl.top);
             
                showAnimation(borderBg, innerCanvas, ctl, toTranslateTransformX, toTranslateTransformY);
                mainContainer.Children.Add(canvas);
            }
        }

        /// <summary>
        /// Fades the backdrop from 0 to its current opacity. Over the same 300 ms it grows the
        /// inner canvas from its start scale to 1 while moving it from offset 0 to the centring
        /// offset. The inner canvas's RenderTransform must be a TransformGroup.
        /// </summary>
        public static void showAnimation(Border borderBg, Canvas currElement,DControlDto ctl, double toTranslateTransformX, double toTranslateTransformY)
        {            
            borderBg.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
            DoubleAnimation animation = new DoubleAnimation(0, borderBg.Opacity, new System.Windows.Duration(TimeSpan.FromMilliseconds(300)));
            borderBg.BeginAnimation(Border.OpacityProperty, animation);

            TransformGroup tg = (TransformGroup)currElement.RenderTransform;
            ScaleTransform scaleTransform = GetScaleTransform(tg);
            DoubleAnimation animationScaleX = new DoubleAnimation(scaleTransform.ScaleX, 1, new System.Windows.Duration(TimeSpan.FromMilliseconds(300)));
            scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, animationScaleX);
            DoubleAnimation animationScaleY = new DoubleAnimation(scaleTransform.ScaleY, 1, new System.Windows.Duration(TimeSpan.FromMilliseconds(300)));
            scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, animationScaleY);

            TranslateTransform tf = GetTranslateTransform(tg);
            
            DoubleAnimation animationX = new DoubleAnimation(0, toTranslateTransformX, new System.Windows.Duration(TimeSpan.FromMilliseconds(300)));
            tf.BeginAnimation(TranslateTransform.XProperty, animationX);

            DoubleAnimation animationY = new DoubleAnimation(0, toTranslateTransformY, new System.Windows.Duration(TimeSpan.FromMilliseconds(300)));
            tf.BeginAnimation(TranslateTransform.YProperty, animationY);
        }

        /// <summary>
        /// Reverses the opening: the backdrop fades to 0, the scale returns to the control's ratios
        /// and the translation returns to 0, so the inner canvas lands back on the control. The
        /// ratios are recomputed from the canvas's Width and Height, which transforms do not
        /// change, so they equal the opening values.
        /// </summary>
        public static void closeAnimation(Canvas bigImageCanvas, Border borderBg, Canvas innerCanvas, DControlDto ctl,Grid mainContainer)
        {
            borderBg.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
            DoubleAnimation animation = new DoubleAnimation(borderBg.Opacity, 0, new System.Windows.Duration(TimeSpan.FromMilliseconds(300)));
            borderBg.BeginAnimation(Border.OpacityProperty, animation);

            //先缩小到可视区域的大
            double zoomRatioX = ctl.width / innerCanvas.Width;
            double zoomRatioY = ctl.height / innerCanvas.Height;          

            Transform transform = innerCanvas.RenderTransform;
            TransformGroup tg = null;
            if (transform is TransformGroup)
            {
                tg = (TransformGroup)innerCanvas.RenderTransform;
            }
            else
            {
                tg = new TransformGroup();
                TranslateTransform tfTmp = new TranslateTransform();
                // Any transform that is not a group is taken to be the MatrixTransform the touch
                // behavior leaves after a gesture. Only the offsets and the M11/M22 diagonal are
                // carried over, so rotation is not kept when closing. The scale goes first, as in
                // the matrix, so the offsets are not scaled again.
                MatrixTransform mf = (MatrixTransform)innerCanvas.RenderTransform;
                tfTmp.X = mf.Matrix.OffsetX;
                tfTmp.Y = mf.Matrix.OffsetY;
                ScaleTransform scaleTransformTmp = new ScaleTransform();
                scaleTransformTmp.ScaleX = mf.Matrix.M11;
                scaleTransformTmp.ScaleY = mf.Matrix.M22;
                tg.Children.Add(scaleTransformTmp);
                tg.Children.Add(tfTmp);
                innerCanvas.RenderTransform = tg;
            }
            // Each animation starts from the current value, so a canvas the user has moved or
            // zoomed returns from where it is.
            ScaleTransform scaleTransform = GetScaleTransform(tg);
            DoubleAnimation animationScaleX = new DoubleAnimation(scaleTransform.ScaleX, zoomRatioX, new System.Windows.Duration(TimeSpan.FromMilliseconds(300)));
            scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, animationScaleX);
           
            DoubleAnimation animationScaleY = new DoubleAnimation(scaleTransform.ScaleY, zoomRatioY, new System.Windows.Duration(TimeSpan.FromMilliseconds(300)));
            scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, animationScaleY);

            //移动
            TranslateTransform tf=GetTranslateTransform(tg);
            DoubleAnimation animationX = new DoubleAnimation(tf.X, 0, new System.Windows.Duration(TimeSpan.FromMilliseconds(300)));
            tf.BeginAnimation(TranslateTransform.XProperty, animationX);          

            DoubleAnimation animationY = new DoubleAnimation(tf.Y, 0, new System.Windows.Duration(TimeSpan.FromMilliseconds(300)));
            // Every animation here lasts 300 ms, so the Y animation's Completed event marks the
            // end of the whole closing and triggers removal.
            animationY.Completed += (sender, e) => closeBigImageAnimation_Completed(bigImageCanvas, mainContainer);
            tf.BeginAnimation(TranslateTransform.YProperty, animationY);
        }

        /// <summary>
        /// Clears the overlay's content and removes it from the grid, which lets a later
        /// showBigImage call build a new overlay.
        /// </summary>
        private static void closeBigImageAnimation_Completed(Canvas bigImageCanvas, Grid mainGrid)
        {
            releaseBigImage(bigImageCanvas);
            mainGrid.Children.Remove(bigImageCanvas);
        }

        /// <summary>
        /// Looks only one level down: at each child canvas of the overlay. It clears the background
        /// brush of each Button in that canvas.
        /// </summary>
        private static void releaseBigImage(Canvas bigImageCanvas)
        {
            foreach (FrameworkElement element in bigImageCanvas.Children)
            {
                if (element is Canvas)
                {
                    Canvas canvas = (Canvas)element;

                    foreach (FrameworkElement ele in canvas.Children)
                    {
                        if (ele is Common.control.Gif)
                        {
                            Common.control.Gif gif=(Common.control.Gif)ele;                            
                            gif = null;
                        }
                        if (ele is Button)
                        {
                            Button button = (Button)ele;
                            button.Background = null;
                            button = null;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Shared target of every close trigger: the close button's click and touch-up, and the
        /// backdrop's mouse-up and touch-up.
        /// </summary>
        private static void imageCloseBtnClick(Canvas bigImageCanvas, Border borderBg,Canvas innerCanvas, DControlDto ctl, Grid mainContainer)
        {
            closeAnimation(bigImageCanvas, borderBg, innerCanvas, ctl,mainContainer);
 
        }

        private static void imageCloseBtnTouchDown(object sender, System.Windows.Input.TouchEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Moves are left unhandled so they keep routing.
        /// </summary>
        private static void imageCloseBtnTouchMove(object sender, System.Windows.Input.TouchEventArgs e)
        {
            e.Handled = false;
        }
    }
}
