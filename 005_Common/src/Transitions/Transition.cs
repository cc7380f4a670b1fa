/*
 * Defines the contract between TransitionPresenter and its effects. The presenter reads the two
 * properties to order the new host and set clipping, then calls BeginTransition. The effect must
 * later call EndTransition, which runs the subclass cleanup hook and then hands the old host back
 * to the presenter for removal. Because this is a DependencyObject, both settings can be set from
 * XAML or bound.
 */
using System.Windows;
using System.Windows.Controls;

namespace Common.Transitions
{
    /// <summary>
    /// 页面切换效果的基类。TransitionPresenter在Content改变时调用BeginTransition，
    /// 子类在效果结束时调用EndTransition，旧内容随即被移除。
    /// 基类本身没有效果，立即结束。
    /// </summary>
    public class Transition : DependencyObject
    {
        /// <summary>
        /// 新内容是否在旧内容之上
        /// </summary>
        public static readonly DependencyProperty IsNewContentTopmostProperty =
            DependencyProperty.Register("IsNewContentTopmost", typeof(bool), typeof(Transition),
                new FrameworkPropertyMetadata(true));

        /// <summary>
        /// 切换期间是否裁剪到TransitionPresenter的范围
        /// </summary>
        public static readonly DependencyProperty ClipToBoundsProperty =
            DependencyProperty.Register("ClipToBounds", typeof(bool), typeof(Transition),
                new FrameworkPropertyMetadata(false));

        /// <summary>
        /// True adds the new host above the old one; false inserts it beneath.
        /// </summary>
        public bool IsNewContentTopmost
        {
            get { return (bool)GetValue(IsNewContentTopmostProperty); }
            set { SetValue(IsNewContentTopmostProperty, value); }
        }

        /// <summary>
        /// Copied onto the presenter only while the transition runs.
        /// </summary>
        public bool ClipToBounds
        {
            get { return (bool)GetValue(ClipToBoundsProperty); }
            set { SetValue(ClipToBoundsProperty, value); }
        }

        /// <summary>
        /// Overrides should start their effect and call EndTransition once it finishes. Until then,
        /// the old content stays in the presenter until the next content change.
        /// </summary>
        protected internal virtual void BeginTransition(TransitionPresenter transitionElement, ContentPresenter oldContent, ContentPresenter newContent)
        {
            EndTransition(transitionElement, oldContent, newContent);
        }

        /// <summary>
        /// 效果结束：先调用OnTransitionEnded清理，再让TransitionPresenter移除旧内容
        /// </summary>
        protected void EndTransition(TransitionPresenter transitionElement, ContentPresenter oldContent, ContentPresenter newContent)
        {
            // Cleanup runs while the old host is still attached, so subclasses can reset whatever
            // they animated.
            OnTransitionEnded(transitionElement, oldContent, newContent);
            // If a newer content change has already removed this old host, the presenter ignores
            // the call, so a late EndTransition from a superseded effect does nothing.
            transitionElement.onTransitionCompleted(oldContent);
        }

        /// <summary>
        /// No-op by default.
        /// </summary>
        protected virtual void OnTransitionEnded(TransitionPresenter transitionElement, ContentPresenter oldContent, ContentPresenter newContent)
        {
        }
    }
}
