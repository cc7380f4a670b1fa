/*
 * Builds and starts WPF entrance and exit effects for a positioned element. loadAllAnimation first
 * resets the element's TransformGroup to a fixed layout of four slots: translate, scale, rotate
 * and skew. It then passes each DControlAnimation to addAnimationToStoryboard, which picks an
 * effect by its numeric type and appends timelines to one shared Storyboard. Those timelines
 * address the four slots by index, so the Storyboard starts only after every entry has been added.
 * Start and end values come from the DControl geometry and the Cfg screen size, and
 * DoubleAnimationUtil supplies the timelines. loadFullVideo works on its own: it animates the
 * existing scale and translate transforms directly, without a Storyboard.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Path = System.IO.Path;
using Rectangle = System.Windows.Shapes.Rectangle;
using Model;
using System.Windows.Media.Animation;
namespace Common.util {
    //动画工具
    public class AnimationUtil {
        /// <summary>
        /// 加载所有的动画
        /// </summary>
        /// <param name="currElement"></param>
        /// <param name="currDControl"></param>
        /// <param name="list"></param>
        /// <param name="appCfg"></param>
        public static void loadAllAnimation(FrameworkElement currElement, DControl currDControl, List<DControlAnimation> list,Cfg appCfg) {

            // The element is shown before any timeline is built, so even an empty animation list
            // or a list of unrecognised types leaves it visible at its resting state.
            currElement.Visibility = Visibility.Visible;

            // DControl.opacity is on a 0–100 scale and WPF Opacity is 0–1. Dividing by the double
            // 100d forces floating-point division, so 75 becomes 0.75 rather than truncating to 0.
            double currOpacity = currDControl.opacity/100d;

            // This is the resting opacity. Fade-in 1001 ends at this same value and exit fade 2001
            // starts from it, so neither jumps at its boundary.
            currElement.Opacity = currOpacity;
           
            // A single Storyboard per call collects every timeline from every list entry, so all
            // configured effects are started by one Begin call.
            Storyboard sb = new Storyboard();

            sb.Children.Clear();

            // The cast requires RenderTransform to already be a TransformGroup. Any other
            // Transform type throws InvalidCastException here, before any transform is touched.
            TransformGroup tg = (TransformGroup)currElement.RenderTransform;

            // Clearing first drops the transforms left by an earlier call, so repeated loads do
            // not stack transforms. It also keeps the index positions that the property paths
            // depend on.
            tg.Children.Clear();

            //初始化转换对象

            TranslateTransform tt = new TranslateTransform();

            // Slot 0. Every translate property path in addAnimationToStoryboard points at
            // Children[0] as a TranslateTransform. Adding these four transforms in a different
            // order would make those paths resolve to the wrong transform type.
            tg.Children.Add(tt);

            ScaleTransform scaleTransform = new ScaleTransform();

            // Slot 1, targeted by the ScaleX and ScaleY paths. Its default scale of 1 leaves the
            // size unchanged unless a scale effect runs.
            tg.Children.Add(scaleTransform);

            RotateTransform rotateTransform = new RotateTransform();

            // This seeds the configured tilt, so elements with no rotation effect still appear
            // rotated. The rotation effects below add rotateAngle to their from and to values so
            // they settle on the same tilt.
            rotateTransform.Angle = currDControl.rotateAngle;

            // Slot 2, targeted by the RotateTransform.Angle paths.
            tg.Children.Add(rotateTransform);

            SkewTransform skewTransform = new SkewTransform();

            // Slot 3, targeted by the SkewTransform.AngleX paths in the shake and sway cases.
            tg.Children.Add(skewTransform);

            // Each entry may append several timelines. An entry whose type matches no branch
            // appends nothing.
            foreach (var animation in list)
            {
                // currOpacity is computed once above and handed to every entry, so each fade uses
                // the same resting level.
                AnimationUtil.addAnimationToStoryboard(currElement, sb, animation, currOpacity, currDControl,appCfg);
            }

            // This starts every collected timeline together. With an empty list the Storyboard has
            // no children, and only the visibility, opacity and rotation set above take effect.
            sb.Begin();

        }

        //加载视频平铺动画
        public static void loadFullVideo(FrameworkElement currElement,double toTranslateTransformX,double toTranslateTransformY) {

            // This reuses whatever TransformGroup the element already carries instead of
            // rebuilding it. The group must exist, and TransformGroupUtil must find scale and
            // translate children in it.
            TransformGroup tg = (TransformGroup)currElement.RenderTransform;

            ScaleTransform scaleTransform = TransformGroupUtil.GetScaleTransform(tg);

            // The scale runs from the current ScaleX back to 1 over 0.3 s. A zoomed element
            // therefore returns to natural size from wherever its scale stands now.
            DoubleAnimation scaleTransformXDa = new DoubleAnimation(scaleTransform.ScaleX, 1, new Duration(TimeSpan.FromSeconds(0.3)));

            // BeginAnimation applies the timeline straight to the transform, outside any
            // Storyboard. Its default handoff replaces any animation already running on that
            // property.
            scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, scaleTransformXDa);

            // The Y scale uses the same current-to-1 range and 0.3 s duration, so the element
            // returns to natural size evenly in both axes.
            DoubleAnimation scaleTransformYDa = new DoubleAnimation(scaleTransform.ScaleY, 1, new Duration(TimeSpan.FromSeconds(0.3)));

            scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, scaleTransformYDa);

            // The translate child is fetched from the same group, so it moves together with the
            // scale above.
            TranslateTransform translateTransform = TransformGroupUtil.GetTranslateTransform(tg);

             // Unlike the scale, the translation always restarts from 0 instead of its current
             // offset. It reaches the caller's target X over 300 ms, the same length as the 0.3 s
             // scale, so all four timelines end together.
             DoubleAnimation translateTransformXDa = new DoubleAnimation(0, toTranslateTransformX, new Duration(TimeSpan.FromMilliseconds(300)));

            translateTransform.BeginAnimation(TranslateTransform.XProperty, translateTransformXDa);

            // Same 0-to-target pattern for Y. For example, toTranslateTransformY of -200 slides
            // the element 200 units up over 300 ms.
            DoubleAnimation translateTransformYDa = new DoubleAnimation(0, toTranslateTransformY, new Duration(TimeSpan.FromMilliseconds(300)));

            translateTransform.BeginAnimation(TranslateTransform.YProperty, translateTransformYDa);


        }

        /// <summary>
        /// 添加动画到动画面板
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="animation"></param>
        /// <param name="currOpacity"></param>
        public static void addAnimationToStoryboard(FrameworkElement currElement, Storyboard sb, DControlAnimation animation, double currOpacity, DControl currDControl,Cfg appCfg)
        {

            //渐渐显示 1001
            if (animation.type == 1001)
            {
                // Every branch sets RenderTransformOrigin first. The value (0.5, 0.5) makes scale,
                // rotate and skew pivot on the element's centre; only the corner spins 1401–1404
                // and head shake 1503 use other origins.
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                // CubicEase in EaseIn mode starts slowly and accelerates, so most of the
                // brightening happens near the end.
                IEasingFunction easingFunction = new CubicEase { EasingMode = EasingMode.EaseIn };

                // This fades from fully transparent up to the resting opacity, for example 0 to
                // 0.75 when DControl.opacity is 75.
                DoubleAnimation opacityAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, 0, currOpacity,
                    easingFunction);

                // The target is set explicitly on each timeline because the Storyboard is begun
                // without a containing element to resolve names against.
                Storyboard.SetTarget(opacityAnimation, currElement);
                // The owner-qualified path in parentheses addresses the UIElement.Opacity
                // dependency property directly rather than through RenderTransform.
                Storyboard.SetTargetProperty(opacityAnimation, new PropertyPath("(UIElement.Opacity)"));

                //延时显示
                if (animation.delaySeconds > 0)
                {
                    // With a positive delay the base opacity is zeroed. Otherwise the element
                    // would sit at the currOpacity set in loadAllAnimation until the fade begins.
                    currElement.Opacity = 0;
                }

                // This branch and exit fade 2001 are the only cases that do not call
                // opacityAnimationAddToStoryboard. Their own timeline is the opacity change.
                sb.Children.Add(opacityAnimation);
            }

            //左边飞入 1002
            else if (animation.type == 1002)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                // An offset of -(left + width) places the element's right edge on x = 0. For
                // example, left 100 and width 200 give -300, so it is drawn from -200 to 0 before
                // sliding back to offset 0.
                DoubleAnimation translateXAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, -currDControl.left - currDControl.width, 0);

                Storyboard.SetTarget(translateXAnimation, currElement);
                // Children[0] is the TranslateTransform installed by loadAllAnimation. If the
                // RenderTransform were laid out differently, this path would not resolve when the
                // Storyboard begins.
                Storyboard.SetTargetProperty(translateXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(TranslateTransform.X)"));

                sb.Children.Add(translateXAnimation);

                // This adds the companion opacity timeline through DoubleAnimationUtil, passing
                // the same animation entry and the resting opacity. Every movement, scale and
                // rotation branch ends with this call.
                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //右边飞入 1003
            else if (animation.type == 1003)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                // screenWidth - left moves the element's left edge onto the screen's right edge.
                // For example, screenWidth 1920 and left 100 give a start offset of 1820.
                DoubleAnimation translateXAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, appCfg.screenWidth - currDControl.left, 0);

                Storyboard.SetTarget(translateXAnimation, currElement);
                Storyboard.SetTargetProperty(translateXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(TranslateTransform.X)"));

                sb.Children.Add(translateXAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //上边飞入 1004
            else if (animation.type == 1004)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                // -(top + height) lifts the element until its bottom edge meets y = 0. For
                // example, top 50 and height 100 give -150.
                DoubleAnimation translateYAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, -currDControl.top - currDControl.height, 0);

                Storyboard.SetTarget(translateYAnimation, currElement);
                Storyboard.SetTargetProperty(translateYAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(TranslateTransform.Y)"));

                sb.Children.Add(translateYAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //下边飞入 1005
            else if (animation.type == 1005)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                // screenHeight - top drops the element's top edge onto the bottom of the screen.
                // For example, screenHeight 1080 and top 50 give 1030.
                DoubleAnimation translateYAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, appCfg.screenHeight - currDControl.top, 0);

                Storyboard.SetTarget(translateYAnimation, currElement);
                Storyboard.SetTargetProperty(translateYAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(TranslateTransform.Y)"));

                sb.Children.Add(translateYAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //放大出现 1006

            else if (animation.type == 1006)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                // The element grows from half size to natural size, centred on the (0.5, 0.5)
                // origin.
                DoubleAnimation futureXAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, 0.5, 1);

                Storyboard.SetTarget(futureXAnimation, currElement);
                Storyboard.SetTargetProperty(futureXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleX)"));

                // X and Y get separate timelines with identical ranges, so the scaling stays
                // uniform and the aspect ratio is kept throughout.
                sb.Children.Add(futureXAnimation);

                DoubleAnimation futureYAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, 0.5, 1);

                Storyboard.SetTarget(futureYAnimation, currElement);
                Storyboard.SetTargetProperty(futureYAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleY)"));

                sb.Children.Add(futureYAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //缩小出现 1007
            else if (animation.type == 1007)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                // This starts at 150% and shrinks to natural size: the reverse direction of 1006
                // with the same centred origin.
                DoubleAnimation futureXAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, 1.5, 1);

                Storyboard.SetTarget(futureXAnimation, currElement);
                Storyboard.SetTargetProperty(futureXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleX)"));

                sb.Children.Add(futureXAnimation);

                DoubleAnimation futureYAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, 1.5, 1);

                Storyboard.SetTarget(futureYAnimation, currElement);
                Storyboard.SetTargetProperty(futureYAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleY)"));

                sb.Children.Add(futureYAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //左旋转进入 1101
            else if (animation.type == 1101)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                // This is half a turn, from 180 + rotateAngle to 360 + rotateAngle. The end angle
                // draws the same as rotateAngle, so the element settles at its configured tilt;
                // with rotateAngle 15 it runs from 195 to 375.
                DoubleAnimation rotateAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, 180 + currDControl.rotateAngle, 360 + currDControl.rotateAngle);

                Storyboard.SetTarget(rotateAnimation, currElement);
                Storyboard.SetTargetProperty(rotateAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[2].(RotateTransform.Angle)"));

                sb.Children.Add(rotateAnimation);

                // Together with the rotation, the element rolls in from one width to the left of
                // its place instead of from off-screen.
                DoubleAnimation translateXAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, -currDControl.width, 0);

                Storyboard.SetTarget(translateXAnimation, currElement);
                Storyboard.SetTargetProperty(translateXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(TranslateTransform.X)"));

                sb.Children.Add(translateXAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //右旋转进入 1102
            else if (animation.type == 1102)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                // The rotation range is identical to 1101, so both spin clockwise. Only the
                // translation below differs.
                DoubleAnimation rotateAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, 180 + currDControl.rotateAngle,360+currDControl.rotateAngle);

                Storyboard.SetTarget(rotateAnimation, currElement);
                Storyboard.SetTargetProperty(rotateAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[2].(RotateTransform.Angle)"));

                sb.Children.Add(rotateAnimation);

                // This starts one width to the right; for example, width 200 gives a start offset
                // of +200.
                DoubleAnimation translateXAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, currDControl.width, 0);

                Storyboard.SetTarget(translateXAnimation, currElement);
                Storyboard.SetTargetProperty(translateXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(TranslateTransform.X)"));

                sb.Children.Add(translateXAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //上转入 1103

            else if (animation.type == 1103)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                // The same half-turn as 1101, paired with a vertical start instead of a horizontal
                // one.
                DoubleAnimation rotateAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, 180 + currDControl.rotateAngle, 360 + currDControl.rotateAngle);

                Storyboard.SetTarget(rotateAnimation, currElement);
                Storyboard.SetTargetProperty(rotateAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[2].(RotateTransform.Angle)"));

                sb.Children.Add(rotateAnimation);

                // This starts one height above its place, so the roll covers a distance of one
                // element height.
                DoubleAnimation translateYAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, -currDControl.height, 0);

                Storyboard.SetTarget(translateYAnimation, currElement);
                Storyboard.SetTargetProperty(translateYAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(TranslateTransform.Y)"));

                sb.Children.Add(translateYAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);

            }

            //下转入 1104
            else if (animation.type == 1104)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                DoubleAnimation rotateAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, 180 + currDControl.rotateAngle,360+currDControl.rotateAngle);

                Storyboard.SetTarget(rotateAnimation, currElement);
                Storyboard.SetTargetProperty(rotateAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[2].(RotateTransform.Angle)"));

                sb.Children.Add(rotateAnimation);

                // This starts one height below its place: the mirror of 1103.
                DoubleAnimation translateYAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, currDControl.height, 0);

                Storyboard.SetTarget(translateYAnimation, currElement);
                Storyboard.SetTargetProperty(translateYAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(TranslateTransform.Y)"));

                sb.Children.Add(translateYAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //左滑入 1201
            else if (animation.type == 1201)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);
                // A null easing makes each key-frame segment interpolate linearly. The branch
                // below swaps in PowerEase EaseOut unless the entry asks for constant speed.
                IEasingFunction easingFunction = null;

                //滑进间隔时间
                double slideStepSeconds = animation.durationSeconds / 4.5;

                // slideStepSeconds splits the duration into 4.5 steps, and the key times use it as
                // a millisecond count. With durationSeconds 900 the step is 200, so frames fall at
                // 0, 600, 700, 800 and 900 ms.
                DoubleAnimationUsingKeyFrames slideAnimation =
                    DoubleAnimationUtil.initDoubleAnimationUsingKeyFrames(animation);

                if (!animation.isSameSpeed)
                {
                    easingFunction = new PowerEase { EasingMode = EasingMode.EaseOut };

                }

                DoubleKeyFrameCollection frameCollection = slideAnimation.KeyFrames;

                // The first frame sits off-screen left at the same offset as fly-in 1002, and it
                // holds from time 0.
                frameCollection.Add(new EasingDoubleKeyFrame(-currDControl.left - currDControl.width, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0)), easingFunction));

                // The element overshoots right by 20% of its width, swings back 10% left, then 5%
                // right before resting. With width 200 the values are +40, -20, +10, then 0.
                frameCollection.Add(new EasingDoubleKeyFrame(+currDControl.width * 0.2,
                   KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 3)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(-currDControl.width * 0.1,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 3.5F)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(+currDControl.width*0.05,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 4)), easingFunction));

                // The last frame is at durationSeconds itself, 4.5 steps in, so the final half
                // step settles from +5% to rest.
                frameCollection.Add(new EasingDoubleKeyFrame(0,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(animation.durationSeconds)), easingFunction));



                Storyboard.SetTarget(slideAnimation, currElement);

                // The key-frame timeline drives the same TranslateTransform.X slot as the plain
                // fly-ins, so it replaces rather than adds to any other X motion in the entry.
                Storyboard.SetTargetProperty(slideAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(TranslateTransform.X)"));

                sb.Children.Add(slideAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement,animation,currOpacity,sb);

            }

            //右滑入 1202
            else if (animation.type == 1202)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                IEasingFunction easingFunction = null;

                //滑进间隔时间
                double slideStepSeconds = animation.durationSeconds / 4.5;

                DoubleAnimationUsingKeyFrames slideAnimation =
                    DoubleAnimationUtil.initDoubleAnimationUsingKeyFrames(animation);

                if (!animation.isSameSpeed)
                {
                    easingFunction = new PowerEase { EasingMode = EasingMode.EaseOut };
                }

                DoubleKeyFrameCollection frameCollection = slideAnimation.KeyFrames;

                // Mirror of 1201: the element starts at the right screen edge as in 1003, and the
                // overshoot signs flip to -20%, +10% and -5% of the width.
                frameCollection.Add(new EasingDoubleKeyFrame(appCfg.screenWidth - currDControl.left, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(-currDControl.width * 0.2,
                   KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 3)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(+currDControl.width * 0.1,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 3.5F)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(-currDControl.width * 0.05,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 4)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(0,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(animation.durationSeconds)), easingFunction));



                Storyboard.SetTarget(slideAnimation, currElement);

                Storyboard.SetTargetProperty(slideAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(TranslateTransform.X)"));

                sb.Children.Add(slideAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //上滑入 1203
            else if (animation.type == 1203)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                IEasingFunction easingFunction = null;

                //滑进间隔时间
                double slideStepSeconds = animation.durationSeconds / 4.5;

                DoubleAnimationUsingKeyFrames slideAnimation =
                    DoubleAnimationUtil.initDoubleAnimationUsingKeyFrames(animation);

               
                if (!animation.isSameSpeed)
                {
                    easingFunction = new PowerEase { EasingMode = EasingMode.EaseOut };

                }

                DoubleKeyFrameCollection frameCollection = slideAnimation.KeyFrames;

                // Vertical version of 1201: it starts above the screen, as in 1004, and overshoots
                // using percentages of the height instead of the width.
                frameCollection.Add(new EasingDoubleKeyFrame(-currDControl.top - currDControl.height, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0)),easingFunction));

                // With height 100 the settling frames are +20, -10 and +5, at steps 3, 3.5 and 4.
                frameCollection.Add(new EasingDoubleKeyFrame(+currDControl.height * 0.2,
                   KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 3)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(-currDControl.height *0.1,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 3.5F)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(+currDControl.height * 0.05,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 4)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(0,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(animation.durationSeconds)), easingFunction));

                

                Storyboard.SetTarget(slideAnimation, currElement);

                Storyboard.SetTargetProperty(slideAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(TranslateTransform.Y)"));

                sb.Children.Add(slideAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //下滑入 1204
            else if (animation.type == 1204)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                IEasingFunction easingFunction = null;

                //滑进间隔时间
                double slideStepSeconds = animation.durationSeconds / 4.5;

                DoubleAnimationUsingKeyFrames slideAnimation =
                    DoubleAnimationUtil.initDoubleAnimationUsingKeyFrames(animation);

                if (!animation.isSameSpeed)
                {
                    easingFunction = new PowerEase { EasingMode = EasingMode.EaseOut };
                }

                DoubleKeyFrameCollection frameCollection = slideAnimation.KeyFrames;

                // Mirror of 1203: the element starts below the screen, as in 1005, and overshoots
                // up by 20% of its height first.
                frameCollection.Add(new EasingDoubleKeyFrame(appCfg.screenHeight - currDControl.top, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(-currDControl.height * 0.2,
                   KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 3)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(+currDControl.height * 0.1,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 3.5F)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(-currDControl.height * 0.05,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 4)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(0,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(animation.durationSeconds)), easingFunction));

               
                Storyboard.SetTarget(slideAnimation, currElement);

                Storyboard.SetTargetProperty(slideAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(TranslateTransform.Y)"));

                sb.Children.Add(slideAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //弹入 //1205
            else if (animation.type == 1205) {

                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                IEasingFunction easingFunction = null;

                //动画持续间隔时间，一共做了6次动作。
                double bounceStepSeconds = animation.durationSeconds / 6.5;

                // bounceStepSeconds splits the duration into 6.5 steps, again used as millisecond
                // key times. With durationSeconds 1300 the step is 200, so frames fall at 0, 400,
                // 900, 1000, 1100, 1200 and 1300.
                DoubleAnimationUsingKeyFrames bounceAnimation =
                    DoubleAnimationUtil.initDoubleAnimationUsingKeyFrames(animation);


                if (!animation.isSameSpeed)
                {
                    easingFunction = new PowerEase { EasingMode = EasingMode.EaseOut };
                }

                DoubleKeyFrameCollection frameCollection = bounceAnimation.KeyFrames;

                // The scale starts at half size and dips to 0.4. It then overshoots to 1.1 and
                // alternates through 0.9, 1.05 and 0.95 before resting at 1, a bounce that loses
                // height each time.
                frameCollection.Add(new EasingDoubleKeyFrame(0.5, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0)),
                    easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(0.4,
                   KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(bounceStepSeconds * 2)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(1.1,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(bounceStepSeconds * 4.5)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(0.9,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(bounceStepSeconds * 5)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(1.05,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(bounceStepSeconds * 5.5)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(0.95,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(bounceStepSeconds * 6)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(1,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(animation.durationSeconds)), easingFunction));

                Storyboard.SetTarget(bounceAnimation, currElement);

                // The first timeline drives only ScaleX; the matching ScaleY timeline follows.
                Storyboard.SetTargetProperty(bounceAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleX)"));

                sb.Children.Add(bounceAnimation);


                // A second timeline with identical frames drives ScaleY. Both use
                // bounceStepSeconds, so the two axes stay equal and the bounce stays uniform.
                DoubleAnimationUsingKeyFrames bounceAnimation1 =
                    DoubleAnimationUtil.initDoubleAnimationUsingKeyFrames(animation);


                // easingFunction is reassigned here, so when isSameSpeed is false the ScaleY
                // frames get their own PowerEase instance.
                if (!animation.isSameSpeed)
                {
                    easingFunction = new PowerEase { EasingMode = EasingMode.EaseOut };
                }


                DoubleKeyFrameCollection frameCollection1 = bounceAnimation1.KeyFrames;

                frameCollection1.Add(new EasingDoubleKeyFrame(0.5, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0)),
                    easingFunction));

                frameCollection1.Add(new EasingDoubleKeyFrame(0.4,
                   KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(bounceStepSeconds * 2)), easingFunction));

                frameCollection1.Add(new EasingDoubleKeyFrame(1.1,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(bounceStepSeconds * 4.5)), easingFunction));

                frameCollection1.Add(new EasingDoubleKeyFrame(0.9,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(bounceStepSeconds * 5)), easingFunction));

                frameCollection1.Add(new EasingDoubleKeyFrame(1.05,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(bounceStepSeconds * 5.5)), easingFunction));

                frameCollection1.Add(new EasingDoubleKeyFrame(0.95,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(bounceStepSeconds * 6)), easingFunction));

                frameCollection1.Add(new EasingDoubleKeyFrame(1,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(animation.durationSeconds)), easingFunction));

                Storyboard.SetTarget(bounceAnimation1, currElement);

                Storyboard.SetTargetProperty(bounceAnimation1,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleY)"));

                sb.Children.Add(bounceAnimation1);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //震动加入 1301
            else if (animation.type == 1301)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                // One SineEase EaseInOut is shared by the skew and the translation, so both start
                // and stop gently at the same moments.
                IEasingFunction easingFunction = new SineEase { EasingMode = EasingMode.EaseInOut };

                // The skew straightens from 40 degrees to 0 while the element slides in from 60%
                // of its width to the left; width 200 gives a start of -120.
                DoubleAnimation skewXAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, 40, 0, easingFunction);

                Storyboard.SetTarget(skewXAnimation, currElement);

                Storyboard.SetTargetProperty(skewXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[3].(SkewTransform.AngleX)"));

                sb.Children.Add(skewXAnimation);

                DoubleAnimation translateXAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, -currDControl.width * 0.6, 0, easingFunction);

                Storyboard.SetTarget(translateXAnimation, currElement);

                Storyboard.SetTargetProperty(translateXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(TranslateTransform.X)"));

                sb.Children.Add(translateXAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //水平震动2 1302
            else if (animation.type == 1302)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                IEasingFunction easingFunction = new SineEase { EasingMode = EasingMode.EaseInOut };

                // Mirror of 1301: a negative skew paired with an entry from the right.
                DoubleAnimation skewXAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, -40, 0, easingFunction);

                Storyboard.SetTarget(skewXAnimation, currElement);

                Storyboard.SetTargetProperty(skewXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[3].(SkewTransform.AngleX)"));

                sb.Children.Add(skewXAnimation);

                DoubleAnimation translateXAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, currDControl.width * 0.6, 0, easingFunction);

                Storyboard.SetTarget(translateXAnimation, currElement);

                Storyboard.SetTargetProperty(translateXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(TranslateTransform.X)"));

                sb.Children.Add(translateXAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);

            }

            //垂直震动1 1303
            else if (animation.type == 1303)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                IEasingFunction easingFunction = new SineEase { EasingMode = EasingMode.EaseInOut };

                // Despite the variable name, this timeline targets SkewTransform.AngleX, as the
                // horizontal shakes do. The vertical motion comes only from the
                // TranslateTransform.Y timeline below.
                DoubleAnimation skewYAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, 20, 0, easingFunction);

                Storyboard.SetTarget(skewYAnimation, currElement);

                Storyboard.SetTargetProperty(skewYAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[3].(SkewTransform.AngleX)"));

                sb.Children.Add(skewYAnimation);

                // The element starts 60% of its height above its place. This call passes no easing
                // argument, unlike the skew timeline above.
                DoubleAnimation translateYAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, -currDControl.height * 0.6, 0);

                Storyboard.SetTarget(translateYAnimation, currElement);

                Storyboard.SetTargetProperty(translateYAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(TranslateTransform.Y)"));

                sb.Children.Add(translateYAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //垂直震动2 1304
            else if (animation.type == 1304)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                IEasingFunction easingFunction = new SineEase { EasingMode = EasingMode.EaseInOut };

                // Mirror of 1303: a negative skew and an entry from 60% of the height below.
                DoubleAnimation skewXAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, -20, 0, easingFunction);

                Storyboard.SetTarget(skewXAnimation, currElement);

                Storyboard.SetTargetProperty(skewXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[3].(SkewTransform.AngleX)"));

                sb.Children.Add(skewXAnimation);

                DoubleAnimation translateXAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, currDControl.height * 0.6, 0);

                Storyboard.SetTarget(translateXAnimation, currElement);

                Storyboard.SetTargetProperty(translateXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(TranslateTransform.Y)"));

                sb.Children.Add(translateXAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //左上旋转出位 1401
            else if (animation.type == 1401)
            {
                // Origin (0, 0) pins the top-left corner. Scaling from 0 grows the element out of
                // that corner while it spins about the same point.
                currElement.RenderTransformOrigin = new Point(0, 0);

                // This is one full turn backwards, from 360 + rotateAngle down to rotateAngle;
                // with rotateAngle 30 it runs from 390 to 30.
                DoubleAnimation rotateAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, 360 + currDControl.rotateAngle, currDControl.rotateAngle);

                Storyboard.SetTarget(rotateAnimation, currElement);
                Storyboard.SetTargetProperty(rotateAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[2].(RotateTransform.Angle)"));

                sb.Children.Add(rotateAnimation);

                // Both scales start at 0, so the element has no size at the first frame whatever
                // its opacity.
                DoubleAnimation scaleXAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, 0, 1);

                Storyboard.SetTarget(scaleXAnimation, currElement);
                Storyboard.SetTargetProperty(scaleXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleX)"));

                sb.Children.Add(scaleXAnimation);

                DoubleAnimation scaleYAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, 0, 1);

                Storyboard.SetTarget(scaleYAnimation, currElement);
                Storyboard.SetTargetProperty(scaleYAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleY)"));

                sb.Children.Add(scaleYAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //右下 1402
            else if (animation.type == 1402)
            {
                // Same spin and grow as 1401, but pinned to the bottom-right corner at (1, 1).
                currElement.RenderTransformOrigin = new Point(1, 1);

                DoubleAnimation rotateAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, 360 + currDControl.rotateAngle, currDControl.rotateAngle);

                Storyboard.SetTarget(rotateAnimation, currElement);
                Storyboard.SetTargetProperty(rotateAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[2].(RotateTransform.Angle)"));

                sb.Children.Add(rotateAnimation);

                DoubleAnimation scaleXAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, 0, 1);

                Storyboard.SetTarget(scaleXAnimation, currElement);
                Storyboard.SetTargetProperty(scaleXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleX)"));

                sb.Children.Add(scaleXAnimation);

                DoubleAnimation scaleYAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, 0, 1);

                Storyboard.SetTarget(scaleYAnimation, currElement);
                Storyboard.SetTargetProperty(scaleYAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleY)"));

                sb.Children.Add(scaleYAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //右上 1403
            else if (animation.type == 1403)
            {
                // Pinned to the top-right corner at (1, 0); the rotation and scale ranges match
                // 1401.
                currElement.RenderTransformOrigin = new Point(1, 0);

                DoubleAnimation rotateAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, 360 + currDControl.rotateAngle, currDControl.rotateAngle);

                Storyboard.SetTarget(rotateAnimation, currElement);
                Storyboard.SetTargetProperty(rotateAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[2].(RotateTransform.Angle)"));

                sb.Children.Add(rotateAnimation);

                DoubleAnimation scaleXAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, 0, 1);

                Storyboard.SetTarget(scaleXAnimation, currElement);
                Storyboard.SetTargetProperty(scaleXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleX)"));

                sb.Children.Add(scaleXAnimation);

                DoubleAnimation scaleYAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, 0, 1);

                Storyboard.SetTarget(scaleYAnimation, currElement);
                Storyboard.SetTargetProperty(scaleYAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleY)"));

                sb.Children.Add(scaleYAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //左下  1404
            else if (animation.type == 1404)
            {
                // Pinned to the bottom-left corner at (0, 1); the rotation and scale ranges match
                // 1401.
                currElement.RenderTransformOrigin = new Point(0, 1);

                DoubleAnimation rotateAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, 360 + currDControl.rotateAngle, currDControl.rotateAngle);

                Storyboard.SetTarget(rotateAnimation, currElement);
                Storyboard.SetTargetProperty(rotateAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[2].(RotateTransform.Angle)"));

                sb.Children.Add(rotateAnimation);

                DoubleAnimation scaleXAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, 0, 1);

                Storyboard.SetTarget(scaleXAnimation, currElement);
                Storyboard.SetTargetProperty(scaleXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleX)"));

                sb.Children.Add(scaleXAnimation);

                DoubleAnimation scaleYAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, 0, 1);

                Storyboard.SetTarget(scaleYAnimation, currElement);
                Storyboard.SetTargetProperty(scaleYAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleY)"));

                sb.Children.Add(scaleYAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);

            }

            //左摇出现 1501
            else if (animation.type == 1501)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                // BackEase in EaseInOut mode pulls slightly past the range at both ends. Amplitude
                // 0.1 keeps that overshoot small on the 10-degree skew.
                IEasingFunction easingFunction = new BackEase
                    { EasingMode = EasingMode.EaseInOut,Amplitude = 0.1};

                DoubleAnimation skewXAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, 10, 0, easingFunction);

                Storyboard.SetTarget(skewXAnimation, currElement);

                Storyboard.SetTargetProperty(skewXAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[3].(SkewTransform.AngleX)"));

                sb.Children.Add(skewXAnimation);

                // This BackEase keeps the default Amplitude of 1, so the height stretch overshoots
                // more strongly than the skew.
                IEasingFunction easingFunction1 = new BackEase
                    { EasingMode = EasingMode.EaseInOut};


                // The height grows from 40% to full while ScaleX stays at 1 from loadAllAnimation.
                DoubleAnimation scaleYAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, 0.4, 1,easingFunction1);

                Storyboard.SetTarget(scaleYAnimation, currElement);
                Storyboard.SetTargetProperty(scaleYAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleY)"));

                sb.Children.Add(scaleYAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //右摇出现 1502
            else if (animation.type == 1502)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                // One full clockwise turn from rotateAngle to 360 + rotateAngle, with no
                // translation or scale, so it ends at the configured tilt.
                DoubleAnimation rotateAnimation =
                    DoubleAnimationUtil.initDoubleAnimation(animation, currDControl.rotateAngle, 360  + currDControl.rotateAngle);

                Storyboard.SetTarget(rotateAnimation, currElement);
                Storyboard.SetTargetProperty(rotateAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[2].(RotateTransform.Angle)"));

                sb.Children.Add(rotateAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //摇头出现 1503
            else if (animation.type == 1503)
            {
                // A pivot at 80% of the height keeps the lower part nearly still while the top
                // swings side to side.
                currElement.RenderTransformOrigin = new Point(0.5, 0.8);
                IEasingFunction easingFunction = null;

                //滑进间隔时间
                double slideStepSeconds = animation.durationSeconds / 8d;

                // The step is duration / 8. With durationSeconds 800, the angles are 0 at 0 ms,
                // -12 at 100, 9 at 300, -6 at 500, 3 at 700 and 0 at 800, each swing 3 degrees
                // smaller.
                DoubleAnimationUsingKeyFrames slideAnimation =
                    DoubleAnimationUtil.initDoubleAnimationUsingKeyFrames(animation);

                if (!animation.isSameSpeed)
                {
                    easingFunction = new PowerEase { EasingMode = EasingMode.EaseOut };

                }


                DoubleKeyFrameCollection frameCollection = slideAnimation.KeyFrames;

                frameCollection.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(-12F,
                   KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(9F,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 3)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(-6F,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 5)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(3,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 7)), easingFunction));

                

                frameCollection.Add(new EasingDoubleKeyFrame(0,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(animation.durationSeconds)), easingFunction));



                Storyboard.SetTarget(slideAnimation, currElement);

                // These key values are absolute angles written to RotateTransform.Angle, unlike
                // the rotation cases above, which add rotateAngle.
                Storyboard.SetTargetProperty(slideAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[2].(RotateTransform.Angle)"));

                sb.Children.Add(slideAnimation);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //上下摆动出现 1504
            else if (animation.type == 1504)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                IEasingFunction easingFunction = null;

                //滑进间隔时间
                double slideStepSeconds = animation.durationSeconds / 8d;

                // The step is duration / 8, with frames at steps 3, 4, 5 and 6 and at the full
                // duration. With durationSeconds 800 that is 300, 400, 500, 600 and 800 ms.
                DoubleAnimationUsingKeyFrames slideAnimation =
                    DoubleAnimationUtil.initDoubleAnimationUsingKeyFrames(animation);

                if (!animation.isSameSpeed)
                {
                    easingFunction = new PowerEase { EasingMode = EasingMode.EaseOut };

                }


                DoubleKeyFrameCollection frameCollection = slideAnimation.KeyFrames;

                // ScaleY squashes to 0.8 while ScaleX, in the second timeline, stretches to 1.2.
                // They swap direction at each step with shrinking amplitude and both rest at 1.
                frameCollection.Add(new EasingDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(0.8,
                   KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 3)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(1.15,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 4)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(0.9,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 5)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(1.05,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 6)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(1,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(animation.durationSeconds)), easingFunction));



                Storyboard.SetTarget(slideAnimation, currElement);

                Storyboard.SetTargetProperty(slideAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleY)"));

                sb.Children.Add(slideAnimation);



                // The ScaleX timeline uses the same key times as ScaleY but with opposite offsets,
                // which gives the squash-and-stretch look.
                DoubleAnimationUsingKeyFrames slideAnimation1 =
                    DoubleAnimationUtil.initDoubleAnimationUsingKeyFrames(animation);

                if (!animation.isSameSpeed)
                {
                    easingFunction = new PowerEase { EasingMode = EasingMode.EaseOut };

                }
                DoubleKeyFrameCollection frameCollection1 = slideAnimation1.KeyFrames;

                frameCollection1.Add(new EasingDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0)), easingFunction));

                frameCollection1.Add(new EasingDoubleKeyFrame(1.2,
                   KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 3)), easingFunction));

                frameCollection1.Add(new EasingDoubleKeyFrame(0.85,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 4)), easingFunction));

                frameCollection1.Add(new EasingDoubleKeyFrame(1.1,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 5)), easingFunction));

                frameCollection1.Add(new EasingDoubleKeyFrame(0.95,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds * 6)), easingFunction));

                frameCollection1.Add(new EasingDoubleKeyFrame(1,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(animation.durationSeconds)), easingFunction));



                Storyboard.SetTarget(slideAnimation1, currElement);

                Storyboard.SetTargetProperty(slideAnimation1,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleX)"));

                sb.Children.Add(slideAnimation1);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //星闪 1601

            else if (animation.type == 1601)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                IEasingFunction easingFunction = null;

                //滑进间隔时间
                double slideStepSeconds = animation.durationSeconds / 2d;

                // The step is half the duration. ScaleX dips from 1 to 0.78 at the midpoint and
                // returns to 1, a single pulse; with durationSeconds 600 that is 300 and 600 ms.
                DoubleAnimationUsingKeyFrames slideAnimation =
                    DoubleAnimationUtil.initDoubleAnimationUsingKeyFrames(animation);

                if (!animation.isSameSpeed)
                {
                    easingFunction = new PowerEase { EasingMode = EasingMode.EaseOut };

                }

                DoubleKeyFrameCollection frameCollection = slideAnimation.KeyFrames;

                frameCollection.Add(new EasingDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(0.78,
                  KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds)), easingFunction));

                frameCollection.Add(new EasingDoubleKeyFrame(1,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(animation.durationSeconds)), easingFunction));

               

                Storyboard.SetTarget(slideAnimation, currElement);

                Storyboard.SetTargetProperty(slideAnimation,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleX)"));

                // A playTimes of 0 or less repeats the ScaleX pulse forever. A positive count, for
                // example 3, plays it that many times.
                if (animation.playTimes <= 0)
                {
                    slideAnimation.RepeatBehavior = RepeatBehavior.Forever;
                }
                else
                {
                    slideAnimation.RepeatBehavior = new RepeatBehavior(animation.playTimes);
                }

                sb.Children.Add(slideAnimation);



                // ScaleY uses linear key frames with the same values and times as ScaleX. Only the
                // ScaleX timeline is given a RepeatBehavior in this method.
                DoubleAnimationUsingKeyFrames slideAnimation1 =
                    DoubleAnimationUtil.initDoubleAnimationUsingKeyFrames(animation);

                if (!animation.isSameSpeed)
                {
                    easingFunction = new PowerEase { EasingMode = EasingMode.EaseOut };

                }

                DoubleKeyFrameCollection frameCollection1 = slideAnimation1.KeyFrames;

                frameCollection1.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0))));

                frameCollection1.Add(new LinearDoubleKeyFrame(0.78,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(slideStepSeconds))));

                frameCollection1.Add(new LinearDoubleKeyFrame(1,
                    KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(animation.durationSeconds))));



                Storyboard.SetTarget(slideAnimation1, currElement);

                Storyboard.SetTargetProperty(slideAnimation1,
                    new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(ScaleTransform.ScaleY)"));

                sb.Children.Add(slideAnimation1);

                DoubleAnimationUtil.opacityAnimationAddToStoryboard(currElement, animation, currOpacity, sb);
            }

            //透明 2001
            else if (animation.type == 2001)
            {
                currElement.RenderTransformOrigin = new Point(0.5, 0.5);

                // Exit fade from the resting opacity down to 0, accelerating toward the end as in
                // 1001. Like 1001, it adds no companion opacity timeline.
                IEasingFunction easingFunction = new CubicEase { EasingMode = EasingMode.EaseIn };

                DoubleAnimation opacityAnimation = DoubleAnimationUtil.initDoubleAnimation(animation, currOpacity, 0,
                    easingFunction);

                Storyboard.SetTarget(opacityAnimation, currElement);
                Storyboard.SetTargetProperty(opacityAnimation, new PropertyPath("(UIElement.Opacity)"));

                // After this last branch, any type code not listed above leaves the Storyboard
                // unchanged.
                sb.Children.Add(opacityAnimation);
            }
        }
    }
}
