using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Common.Transitions
{
    public class FadeTransition : Transition
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="Duration" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register("Duration",
                typeof(Duration), typeof(FadeTransition),
                new UIPropertyMetadata(Duration.Automatic));
        #endregion

        #region Constructors

        /// <summary>
        /// New content stays beneath the old, so fading the old content out reveals it.
        /// </summary>
        static FadeTransition()
        {
            IsNewContentTopmostProperty.OverrideMetadata(
                typeof(FadeTransition),
                new FrameworkPropertyMetadata(false));         
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the duration of the transition.
        /// </summary>
        /// <value>The duration of the transition.</value>
        public Duration Duration
        {
            get { return (Duration)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }
        #endregion

        #region Methods
        protected internal override void BeginTransition(
            TransitionPresenter transitionElement, ContentPresenter oldContent, ContentPresenter newContent)
        {
            // Start a new animation for the old content
            DoubleAnimation animation = new DoubleAnimation(0, Duration);
            // Completed is hooked before the animation starts, so EndTransition runs once the fade
            // finishes.
            animation.Completed += delegate
            {
                // When the animation has completed, end the transition
                EndTransition(transitionElement, oldContent, newContent);
            };

            // This animates from the current opacity to 0. The default Duration.Automatic resolves
            // to one second for a DoubleAnimation.
            oldContent.BeginAnimation(UIElement.OpacityProperty, animation);
        }

        /// <summary>
        /// Called when the transition has completed and before the old
        /// content is discarded.
        /// </summary>
        /// <param name="transitionElement">
        /// The <see cref="TransitionPresenter" />.
        /// </param>
        /// <param name="oldContent">The old <see cref="UIElement" />.</param>
        /// <param name="newContent">The new <see cref="UIElement" />.</param>
        protected override void OnTransitionEnded(
            TransitionPresenter transitionElement, ContentPresenter oldContent, ContentPresenter newContent)
        {
            // Clear the opacity animation
            oldContent.BeginAnimation(UIElement.OpacityProperty, null);
        }
        #endregion
    }
}
