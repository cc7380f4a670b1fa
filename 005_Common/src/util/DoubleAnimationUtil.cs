/*
 * Builds WPF double animations from a DControlAnimation's timing, repeat and easing settings, and
 * adds an opacity animation to a caller's Storyboard. The opacity helper falls back to an ease-out
 * PowerEase, as does the overload without an easing function. The caller still has to begin the
 * Storyboard.
 */
using Model;
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;

namespace Common.util
{
    public class DoubleAnimationUtil
    {
        public static DoubleAnimation initDoubleAnimation(DControlAnimation animation, double fromValue, double toValue)
        {
            IEasingFunction easingFunction = new PowerEase { EasingMode = EasingMode.EaseOut };

            return initDoubleAnimation(animation, fromValue, toValue, easingFunction);
        }

        public static DoubleAnimation initDoubleAnimation(DControlAnimation animation, double fromValue, double toValue, IEasingFunction easingFunction)
        {
            // durationSeconds and delaySeconds are both read as milliseconds: 500 and 200 give a
            // half-second animation that starts 0.2 s after the storyboard begins.
            DoubleAnimation doubleAnimation = new DoubleAnimation(fromValue, toValue, new Duration(TimeSpan.FromMilliseconds(animation.durationSeconds)));
            doubleAnimation.BeginTime = TimeSpan.FromMilliseconds(animation.delaySeconds);

            // When isSameSpeed is set, EasingFunction stays unset, which makes the animation
            // linear.
            if (!animation.isSameSpeed)
            {
                doubleAnimation.EasingFunction = easingFunction;
            }

            // A playTimes of 0 or less repeats forever; 3 plays three iterations.
            if (animation.playTimes <= 0)
            {
                doubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
            }
            else
            {
                doubleAnimation.RepeatBehavior = new RepeatBehavior(animation.playTimes);          
            }

            return doubleAnimation;
        }

        /// <summary>
        /// Returns an animation with its timing and repeat count set but no key frames, which the
        /// caller adds; no easing is applied here.
        /// </summary>
        public static DoubleAnimationUsingKeyFrames initDoubleAnimationUsingKeyFrames(DControlAnimation animation)
        {
            DoubleAnimationUsingKeyFrames doubleAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
            doubleAnimationUsingKeyFrames.BeginTime = TimeSpan.FromMilliseconds(animation.delaySeconds);

            if (animation.playTimes <= 0)
            {
                doubleAnimationUsingKeyFrames.RepeatBehavior = RepeatBehavior.Forever;
            }
            else
            {
                doubleAnimationUsingKeyFrames.RepeatBehavior = new RepeatBehavior(animation.playTimes);
            }

            return doubleAnimationUsingKeyFrames;
        }

        public static void opacityAnimationAddToStoryboard(FrameworkElement currElement, DControlAnimation animation, double toValue, Storyboard sb, IEasingFunction easingFunction = null)
        {
            double fromValue = 0;
            // Fades in from 0 unless isSameOpacity is set, which starts at toValue and so holds
            // the opacity steady.
            if (animation.isSameOpacity)
            {
                fromValue = toValue;
            }

            if (easingFunction == null)
            {
                easingFunction = new PowerEase { EasingMode = EasingMode.EaseOut };
            }
            DoubleAnimation doubleAnim = DoubleAnimationUtil.initDoubleAnimation(animation, fromValue, toValue, easingFunction);

            // With a delay, the element is hidden first so it does not show at its current opacity
            // before the fade begins.
            if (animation.delaySeconds > 0)
            {
                currElement.Opacity = 0;
            }

            Storyboard.SetTarget(doubleAnim, currElement);
            Storyboard.SetTargetProperty(doubleAnim, new PropertyPath("(UIElement.Opacity)"));

            sb.Children.Add(doubleAnim);
        }

    }
}
