/*
 * Animates a dialog canvas into view and back out on a WPF surface. showAnimation runs a 300 ms
 * storyboard that scales and moves an element's render transform to target values, then writes
 * those values into the transforms and re-enables the border when it ends. closeAnimation shrinks
 * and moves the inner canvas back toward a control's size and start offset, resets its rotation
 * and fades it and the border; when the fade ends, frame contents and button backgrounds are
 * cleared and the dialog canvas is removed from the grid. deleteTheFrameDialogAnimation does only
 * the fades and the same cleanup, and both close paths send a "playScroll" message for the
 * control's id as soon as the animations start.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Model;
using Common.util;
using Common.Data;
using Common.MQ;

namespace ShowBox.util
{
    public class ShowFrameDialogUtil
    {
        /// <summary>
        /// The property paths expect RenderTransform to be a TransformGroup whose child 0 is the
        /// ScaleTransform and child 1 the TranslateTransform. The From values are read from
        /// whatever the TransformGroupUtil helpers return, so start and animated property only
        /// agree when those helpers return exactly those children.
        /// </summary>
        public static void showAnimation(Border frameDialogBorder, Canvas currElement, DControl dControlDto, double toTranslateTransformX, double toTranslateTransformY, double toScaleX, double toScaleY)
        {
            Storyboard sb = new Storyboard();

            TransformGroup transformGroup = (TransformGroup)currElement.RenderTransform;
            ScaleTransform scaleTransform = TransformGroupUtil.GetScaleTransform(transformGroup);

            DoubleAnimation da = new DoubleAnimation(scaleTransform.ScaleX, toScaleX, new Duration(TimeSpan.FromMilliseconds(300)));
            // With FillBehavior.Stop each property falls back to its base value when the animation
            // ends, so da4_Completed must store the targets as local values or the element snaps
            // back to where it started.
            da.FillBehavior = FillBehavior.Stop;

            DoubleAnimation da2 = new DoubleAnimation(scaleTransform.ScaleY, toScaleY, new Duration(TimeSpan.FromMilliseconds(300)));
            da2.FillBehavior = FillBehavior.Stop;

            Storyboard.SetTarget(da, currElement);
            Storyboard.SetTargetProperty(da, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));
            sb.Children.Add(da);

            Storyboard.SetTarget(da2, currElement);
            Storyboard.SetTargetProperty(da2, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)"));
            sb.Children.Add(da2);

            TranslateTransform translateTransform = TransformGroupUtil.GetTranslateTransform(transformGroup);

            DoubleAnimation da3 = new DoubleAnimation(translateTransform.X, toTranslateTransformX, new Duration(TimeSpan.FromMilliseconds(300)));
            da3.FillBehavior = FillBehavior.Stop;

            DoubleAnimation da4 = new DoubleAnimation(translateTransform.Y, toTranslateTransformY, new Duration(TimeSpan.FromMilliseconds(300)));
            da4.FillBehavior = FillBehavior.Stop;
            // All four animations last 300 ms, so da4's Completed is used as the end of the whole
            // move. The lambda captures the transforms and targets that the handler needs.
            da4.Completed += new EventHandler((sender, e) => da4_Completed(sender, e, translateTransform, toTranslateTransformX, toTranslateTransformY, scaleTransform, toScaleX, toScaleY, currElement, frameDialogBorder));

            Storyboard.SetTarget(da3, currElement);
            Storyboard.SetTargetProperty(da3, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.X)"));
            sb.Children.Add(da3);

            Storyboard.SetTarget(da4, currElement);
            Storyboard.SetTargetProperty(da4, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.Y)"));
            sb.Children.Add(da4);

            sb.Begin();
        }

        /// <summary>
        /// Runs once the storyboard has stopped and writes the final translation and scale
        /// directly, so the element keeps the size and place it was animated to.
        /// </summary>
        private static void da4_Completed(object sender, EventArgs e, TranslateTransform translateTransform, double toTranslateTransformX, double toTranslateTransformY, ScaleTransform scaleTransform, double toScaleX, double toScaleY, Canvas currElement, Border frameDialogBorder)
        {
            translateTransform.X = toTranslateTransformX;
            translateTransform.Y = toTranslateTransformY;
            scaleTransform.ScaleX = toScaleX;
            scaleTransform.ScaleY = toScaleY;

            // The border is optional; when present it becomes enabled only after the opening move
            // has finished.
            if (frameDialogBorder != null)
            {
                frameDialogBorder.IsEnabled = true;
            }
        }


        public static void closeAnimation(Canvas frameDialogCanvas, Border frameDialogBorder, Canvas innerCanvas, DControl dControl, Grid mainContainer, double startTranslateX, double startTranslateY, MqServer mqServer)
        {
            // Target scale maps the inner canvas back to the control's size; e.g. control 200x100
            // on a 400x400 canvas gives 0.5 and 0.25, a ratio of exactly 2, so they are kept,
            // while 400x100 gives 1.0 and 0.25, a ratio of 4, and both become 0.1.
            double scaleX = dControl.width / innerCanvas.Width;
            double scaleY = dControl.height / innerCanvas.Height;
            if (scaleX / scaleY > 2 || scaleY / scaleX > 2)
            {
                scaleX = 0.1; scaleY = 0.1;
            }

            if (frameDialogBorder != null)
            {
                frameDialogBorder.RenderTransformOrigin = new Point(0.5f, 0.5f);
                // The border fade waits 200 ms and lasts 100 ms, so it finishes at 300 ms,
                // together with the inner canvas animations.
                DoubleAnimation da0 = new DoubleAnimation(frameDialogBorder.Opacity, 0, new Duration(TimeSpan.FromMilliseconds(100)));
                da0.BeginTime = TimeSpan.FromMilliseconds(200);
                frameDialogBorder.BeginAnimation(Border.OpacityProperty, da0);
            }

            TransformGroup transformGroup = (TransformGroup)innerCanvas.RenderTransform;
            ScaleTransform scaleTransform = TransformGroupUtil.GetScaleTransform(transformGroup);

            // These animations are started on the transform objects themselves with the default
            // HoldEnd fill, so the final values stay in place without a completion handler.
            DoubleAnimation da = new DoubleAnimation(scaleTransform.ScaleY, scaleY, new Duration(TimeSpan.FromMilliseconds(300)));
            scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, da);

            DoubleAnimation da2 = new DoubleAnimation(scaleTransform.ScaleX, scaleX, new Duration(TimeSpan.FromMilliseconds(300)));
            scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, da2);

            TranslateTransform translateTransform = TransformGroupUtil.GetTranslateTransform(transformGroup);

            DoubleAnimation da3 = new DoubleAnimation(translateTransform.X, startTranslateX, new Duration(TimeSpan.FromMilliseconds(300)));
            translateTransform.BeginAnimation(TranslateTransform.XProperty, da3);

            DoubleAnimation da4 = new DoubleAnimation(translateTransform.Y, startTranslateY, new Duration(TimeSpan.FromMilliseconds(300)));
            translateTransform.BeginAnimation(TranslateTransform.YProperty, da4);

            RotateTransform rotateTransform = TransformGroupUtil.GetRotateTransform(transformGroup);
            // Any rotation applied to the dialog is brought back to 0 degrees during the close.
            DoubleAnimation da5 = new DoubleAnimation(rotateTransform.Angle, 0, new Duration(TimeSpan.FromMilliseconds(300)));

            rotateTransform.BeginAnimation(RotateTransform.AngleProperty, da5);

            DoubleAnimation da6 = new DoubleAnimation(innerCanvas.Opacity, 0, new Duration(TimeSpan.FromMilliseconds(300)));
            // Only the inner canvas fade triggers cleanup; the scale, move and rotation animations
            // share its 300 ms length.
            da6.Completed += new EventHandler((sender, e) => closeAnimation_Completed(frameDialogCanvas, innerCanvas, mainContainer));
            innerCanvas.BeginAnimation(UIElement.OpacityProperty, da6);

            // The message goes out immediately when closing starts, not after the animation
            // completes.
            VideoControlMessage videoControlMessage = new VideoControlMessage(dControl.id, 0, "playScroll");
            mqServer.SendMsg(videoControlMessage);

        }
        /// <summary>
        /// Releases what the dialog shows and detaches it: CFrame content and button backgrounds
        /// are set to null, the dialog canvas is removed from the grid, and a full garbage
        /// collection is forced.
        /// </summary>
        public static void closeAnimation_Completed(Canvas frameDialogCanvas, Canvas innerCanvas, Grid mainGrid)
        {
            // The foreach casts every child to FrameworkElement, so a child of any other UIElement
            // type would throw InvalidCastException here.
            foreach (FrameworkElement innerControl in innerCanvas.Children)
            {
                if (innerControl is ShowBox.control.CFrame)
                {
                    ShowBox.control.CFrame currFrame = innerControl as ShowBox.control.CFrame;
                    currFrame.Content = null;
                    currFrame = null;
                }
                else if (innerControl is Button)
                {
                    Button currButton = innerControl as Button;
                    currButton.Background = null;
                }
            }
            mainGrid.Children.Remove(frameDialogCanvas);
            GC.Collect();
        }

        /// <summary>
        /// Closes without shrinking or moving the dialog: the inner canvas fades over 300 ms and
        /// the same cleanup runs afterwards.
        /// </summary>
        public static void deleteTheFrameDialogAnimation(Canvas frameDialogCanvas, Border frameDialogBorder, Canvas innerCanvas, DControl dControl, Grid mainContainer, MqServer mqServer)
        {
            if (frameDialogBorder != null)
            {
                frameDialogBorder.RenderTransformOrigin = new Point(0.5f, 0.5f);
                DoubleAnimation da0 = new DoubleAnimation(frameDialogBorder.Opacity, 0, new Duration(TimeSpan.FromMilliseconds(100)));
                // Here the border fade starts at 300 ms, when the inner canvas fade ends, and runs
                // until 400 ms.
                da0.BeginTime = TimeSpan.FromMilliseconds(300);
                frameDialogBorder.BeginAnimation(Border.OpacityProperty, da0);
            }

            DoubleAnimation da6 = new DoubleAnimation(innerCanvas.Opacity, 0, new Duration(TimeSpan.FromMilliseconds(300)));
            da6.Completed += new EventHandler((sender, e) => deleteFrameDialogAnimation_Completed(frameDialogCanvas, innerCanvas, mainContainer));
            innerCanvas.BeginAnimation(UIElement.OpacityProperty, da6);
             
            // As in closeAnimation, the "playScroll" message for the control's id is sent as soon
            // as the fades begin.
            VideoControlMessage videoControlMessage = new VideoControlMessage(dControl.id, 0, "playScroll");
            mqServer.SendMsg(videoControlMessage);
        }
        /// <summary>
        /// Same cleanup as closeAnimation_Completed: CFrame content and button backgrounds are
        /// cleared, the dialog canvas is removed from the grid and a collection is forced.
        /// </summary>
        private static void deleteFrameDialogAnimation_Completed(Canvas frameDialogCanvas, Canvas innerCanvas, Grid mainGrid)
        {
            foreach (FrameworkElement innerControl in innerCanvas.Children)
            {
                if (innerControl is ShowBox.control.CFrame)
                {
                    ShowBox.control.CFrame currFrame = innerControl as ShowBox.control.CFrame;
                    currFrame.Content = null;
                    currFrame = null;
                } else if (innerControl is Button)
                {
                    Button currButton = innerControl as Button;
                    currButton.Background = null;
                }
            }
            mainGrid.Children.Remove(frameDialogCanvas);
            GC.Collect();
        }
    }
}
