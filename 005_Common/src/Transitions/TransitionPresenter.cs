/*
 * Keeps its own child collection. Normally it holds one ContentPresenter hosting Content. During a
 * transition it holds the old host, the new host and any temporary effect elements. Each Content
 * change wraps the value in a fresh host and either swaps it in at once or inserts it and starts
 * the transition. onTransitionCompleted then prunes everything except the current host. Layout
 * stacks all children over the full area.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Common.Transitions
{
    /// <summary>
    /// 显示Content的容器：Content改变时用Transition从旧内容切换到新内容，
    /// 效果结束（EndTransition）后移除旧内容；没有Transition时立即替换。
    /// </summary>
    public class TransitionPresenter : FrameworkElement
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(TransitionPresenter),
                new UIPropertyMetadata(null, onContentChanged));

        public static readonly DependencyProperty TransitionProperty =
            DependencyProperty.Register("Transition", typeof(Transition), typeof(TransitionPresenter),
                new UIPropertyMetadata(null));

        private readonly UIElementCollection children;
        private ContentPresenter currentHost;

        public TransitionPresenter()
        {
            // Passing this as both visual parent and logical parent makes every child a visual and
            // logical child of the presenter, exposed through the overrides below.
            children = new UIElementCollection(this, this);
            currentHost = new ContentPresenter();
            children.Add(currentHost);
        }

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public Transition Transition
        {
            get { return (Transition)GetValue(TransitionProperty); }
            set { SetValue(TransitionProperty, value); }
        }

        private static void onContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TransitionPresenter)d).changeContent(e.NewValue);
        }

        private void changeContent(object newContent)
        {
            // A transition still running is cut short: only the current content stays.
            removeAllBut(currentHost);
            // currentHost is switched before the effect starts, so it always names the newest
            // host.
            ContentPresenter oldHost = currentHost;
            ContentPresenter newHost = new ContentPresenter();
            currentHost = newHost;

            Transition transition = Transition;
            // The swap is immediate when there is no transition, when the old host is empty (such
            // as the first content), or when the presenter is not loaded and so not shown yet.
            if (transition == null || oldHost.Content == null || !IsLoaded)
            {
                children.Remove(oldHost);
                // Clearing the old host releases its content from this presenter.
                oldHost.Content = null;
                newHost.Content = newContent;
                children.Add(newHost);
                return;
            }

            newHost.Content = newContent;
            // Children later in the collection draw on top, so Add puts the new host above and
            // Insert(0) puts it beneath.
            if (transition.IsNewContentTopmost)
                children.Add(newHost);
            else
                children.Insert(0, newHost);
            // ClearValue in onTransitionCompleted restores the presenter's own setting.
            ClipToBounds = transition.ClipToBounds;
            // Once this call returns, the effect owns the timing, and removal happens only when it
            // calls EndTransition.
            transition.BeginTransition(this, oldHost, newHost);
        }

        /// <summary>
        /// 切换效果临时加在最上层的元素（如3D效果的Viewport3D），切换结束时移除
        /// </summary>
        internal void addTransitionElement(UIElement element)
        {
            // Appended last, so it draws above both hosts.
            children.Add(element);
        }

        internal void onTransitionCompleted(ContentPresenter oldHost)
        {
            // A stale completion, whose old host has already been removed by a newer change, must
            // not prune the current transition.
            if (!children.Contains(oldHost)) return;
            removeAllBut(currentHost);
            ClearValue(ClipToBoundsProperty);
        }

        private void removeAllBut(ContentPresenter keep)
        {
            // Iterating backwards keeps RemoveAt from shifting entries not yet visited.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                UIElement child = children[i];
                if (child == keep) continue;
                children.RemoveAt(i);
                ContentPresenter host = child as ContentPresenter;
                // Hosts have their content released. Other elements, such as a viewport, are only
                // removed.
                if (host != null) host.Content = null;
            }
        }

        protected override int VisualChildrenCount
        {
            get { return children.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return children[index];
        }

        protected override System.Collections.IEnumerator LogicalChildren
        {
            get { return children.GetEnumerator(); }
        }

        /// <summary>
        /// The desired size is the largest child in each dimension: 800×600 and 1024×500 give
        /// 1024×600.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size desired = new Size();
            foreach (UIElement child in children)
            {
                child.Measure(availableSize);
                desired.Width = System.Math.Max(desired.Width, child.DesiredSize.Width);
                desired.Height = System.Math.Max(desired.Height, child.DesiredSize.Height);
            }
            return desired;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in children)
            {
                // Every child gets the same full rectangle, so the hosts overlap exactly.
                child.Arrange(new Rect(finalSize));
            }
            return finalSize;
        }
    }
}
