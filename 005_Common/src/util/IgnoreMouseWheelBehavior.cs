/*
 * Stops an element from consuming the mouse wheel and passes the wheel on to its visual parent, so
 * an enclosing scroll area scrolls instead.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Common.util
{
    //屏蔽鼠标滚轮
    public sealed class IgnoreMouseWheelBehavior : Behavior<UIElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            // Subscribes to the tunnelling preview event, so it runs before the element's own
            // wheel handling; OnDetaching removes the same handler.
            AssociatedObject.PreviewMouseWheel += AssociatedObject_PreviewMouseWheel;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseWheel -= AssociatedObject_PreviewMouseWheel;
            base.OnDetaching();
        }

        static void AssociatedObject_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var originalSource = sender as DependencyObject;
            if (originalSource == null)
                return;

            // At the visual root, or under a parent that is not a UIElement, the event is left
            // untouched.
            var parent = VisualTreeHelper.GetParent(originalSource) as UIElement;
            if (parent == null)
                return;

            parent.RaiseEvent(new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent
            });

            // Marking the preview handled keeps the element itself from acting on the wheel.
            e.Handled = true;
        }
    }
}
