/*
 * ScrollViewer.VerticalOffset cannot be animated, so this animates an attached VerticalOffset
 * instead. Its change callback pushes each frame's value into ScrollToVerticalOffset. TimeDuration
 * can be set per viewer and defaults to 400 ms.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Common.util
{
    /// <summary>
    /// ScrollViewer的动画滚动：VerticalOffset只读，用附加属性做动画，变化时滚动
    /// </summary>
    public class ScrollAnimationBehavior
    {
        public static readonly DependencyProperty TimeDurationProperty =
            DependencyProperty.RegisterAttached("TimeDuration", typeof(TimeSpan), typeof(ScrollAnimationBehavior),
                new PropertyMetadata(TimeSpan.FromMilliseconds(400)));

        public static readonly DependencyProperty VerticalOffsetProperty =
            DependencyProperty.RegisterAttached("VerticalOffset", typeof(double), typeof(ScrollAnimationBehavior),
                new PropertyMetadata(0.0, onVerticalOffsetChanged));

        private static void onVerticalOffsetChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            ScrollViewer scrollViewer = target as ScrollViewer;
            // Targets that are not a ScrollViewer are ignored.
            scrollViewer?.ScrollToVerticalOffset((double)e.NewValue);
        }

        public static void scrollToVertical(ScrollViewer scrollViewer, double toOffset)
        {
            // The animation starts from the viewer's real offset rather than the attached value,
            // so manual scrolling since the last animation does not cause a jump.
            DoubleAnimation animation = new DoubleAnimation(scrollViewer.VerticalOffset, toOffset,
                new Duration((TimeSpan)scrollViewer.GetValue(TimeDurationProperty)));
            // Ease-out covers most of the distance early: a scroll from 0 to 300 slows as it
            // approaches 300.
            animation.EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut };
            // A new call replaces any running animation. When the animation finishes it holds its
            // end value on the attached property.
            scrollViewer.BeginAnimation(VerticalOffsetProperty, animation);
        }
    }
}
