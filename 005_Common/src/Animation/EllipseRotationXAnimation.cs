/*
 * A DoubleAnimation whose interpolated value is treated as an angle and turned into the horizontal
 * offset of a point on an ellipse. If the Y counterpart runs with the same timing and StartAngle,
 * the two outputs together trace the ellipse.
 */
using System.Windows;
using System.Windows.Media.Animation;
using Common.util;

namespace Common.Animation
{
    /// <summary>
    /// 椭圆运动的X分量：动画值为角度，输出 Width·cos(StartAngle+角度)
    /// </summary>
    public class EllipseRotationXAnimation : DoubleAnimation
    {
        /// <summary>
        /// Horizontal half-axis. It defaults to 0, so the output stays 0 until Width is set.
        /// </summary>
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(double), typeof(EllipseRotationXAnimation), new PropertyMetadata(0.0));

        public static readonly DependencyProperty StartAngleProperty =
            DependencyProperty.Register("StartAngle", typeof(double), typeof(EllipseRotationXAnimation), new PropertyMetadata(0.0));

        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        protected override double GetCurrentValueCore(double defaultOriginValue, double defaultDestinationValue, AnimationClock animationClock)
        {
            double angle = base.GetCurrentValueCore(defaultOriginValue, defaultDestinationValue, animationClock);
            // The base class interpolates From/To as usual, and that result is offset by
            // StartAngle and projected. With Width 100, StartAngle 0 and an interpolated 0, the
            // output is 100·cos(0) = 100.
            return Width * MathUtil.getCosVal(StartAngle + angle);
        }

        /// <summary>
        /// Freezable clones are made through this method, so it must return this type for copies to
        /// keep the cosine override.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new EllipseRotationXAnimation();
        }
    }
}
