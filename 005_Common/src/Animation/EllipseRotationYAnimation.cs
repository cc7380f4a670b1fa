/*
 * A DoubleAnimation whose interpolated value is read as an angle and projected onto the vertical
 * axis of an ellipse. It is the sine counterpart of EllipseRotationXAnimation.
 */
using System.Windows;
using System.Windows.Media.Animation;
using Common.util;

namespace Common.Animation
{
    /// <summary>
    /// 椭圆运动的Y分量：动画值为角度，输出 Height·sin(StartAngle+角度)
    /// </summary>
    public class EllipseRotationYAnimation : DoubleAnimation
    {
        /// <summary>
        /// Vertical half-axis. With the default of 0, every frame outputs 0.
        /// </summary>
        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register("Height", typeof(double), typeof(EllipseRotationYAnimation), new PropertyMetadata(0.0));

        public static readonly DependencyProperty StartAngleProperty =
            DependencyProperty.Register("StartAngle", typeof(double), typeof(EllipseRotationYAnimation), new PropertyMetadata(0.0));

        public double Height
        {
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        protected override double GetCurrentValueCore(double defaultOriginValue, double defaultDestinationValue, AnimationClock animationClock)
        {
            double angle = base.GetCurrentValueCore(defaultOriginValue, defaultDestinationValue, animationClock);
            // With Height 50, StartAngle 0 and an interpolated 0, the output is 50·sin(0) = 0, so
            // the point starts level with the centre.
            return Height * MathUtil.getSinVal(StartAngle + angle);
        }

        /// <summary>
        /// Returning this type keeps the sine override in Freezable copies of the animation.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new EllipseRotationYAnimation();
        }
    }
}
