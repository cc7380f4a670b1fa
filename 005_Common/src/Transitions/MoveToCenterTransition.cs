/*
 * Brings the new content in by sliding it up from below at 30% size and then growing it to full
 * size about its center; the old content is not animated. BeginTransition builds one storyboard of
 * three animations that target the children of a TransformGroup. It installs a Style on the new
 * presenter that supplies that group and a center origin, then starts a clone there. The
 * storyboard's Completed calls EndTransition, and OnTransitionEnded stops any storyboards stored
 * on the two presenters and clears their styles.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Common.Transitions
{
    public class MoveToCenterTransition : Transition
    {
        #region Dependency Properties
        /// <summary>
        /// Set on the new ContentPresenter in BeginTransition so OnTransitionEnded can stop the
        /// running clone; defaults to null.
        /// </summary>
        public static readonly DependencyProperty NewContentStoryboardProperty =
            DependencyProperty.Register("NewContentStoryboard", typeof(Storyboard), typeof(MoveToCenterTransition),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the <see cref="Storyboard" /> of the 
        /// animation that affects the new <see cref="UIElement" />.
        /// </summary>
        /// <value>The new content storyboard.</value>
        public Storyboard NewContentStoryboard
        {
            get { return (Storyboard)GetValue(NewContentStoryboardProperty); }
            set { SetValue(NewContentStoryboardProperty, value); }
        }
        #endregion

        #region Dependency Properties
        /// <summary>
        /// Read back from the old ContentPresenter in OnTransitionEnded and stopped if it is set;
        /// defaults to null.
        /// </summary>
        public static readonly DependencyProperty OldContentStoryboardProperty =
            DependencyProperty.Register("OldContentStoryboard", typeof(Storyboard), typeof(MoveToCenterTransition),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the <see cref="Storyboard" /> of the 
        /// animation that affects the old <see cref="UIElement" />.
        /// </summary>
        /// <value>The old content storyboard.</value>
        public Storyboard OldContentStoryboard
        {
            get { return (Storyboard)GetValue(OldContentStoryboardProperty); }
            set { SetValue(OldContentStoryboardProperty, value); }
        }
        #endregion

        #region BeginTransition
        protected internal override void BeginTransition(TransitionPresenter transitionElement, ContentPresenter oldContent, ContentPresenter newContent)
        {
            // The presenter's Content must be a FrameworkElement, because any other type makes
            // this cast throw.
            FrameworkElement oldElement = ((FrameworkElement)oldContent.Content);
            
            Double width = oldElement.ActualWidth;
            Double height = oldElement.ActualHeight;

            Storyboard oldStoryboard = new Storyboard();
            //将新内容从下方移动到中间并放大
            DoubleAnimation oldRenderTransformTranslationYAnimation = new DoubleAnimation();
            // Index [1] must be the TranslateTransform and [0] the ScaleTransform, matching the
            // order the group is built in below; reordering the group breaks these paths.
            Storyboard.SetTargetProperty(oldRenderTransformTranslationYAnimation, new PropertyPath("RenderTransform.(TransformGroup.Children)[1].(TranslateTransform.Y)"));
            // The content starts 65% of the old content's height below its place: for a 400 px
            // tall page, Y runs 260 → 0 over the first second.
            oldRenderTransformTranslationYAnimation.From = height*0.65;
            oldRenderTransformTranslationYAnimation.To = 0;
            oldRenderTransformTranslationYAnimation.Duration = TimeSpan.FromMilliseconds(1000);
            oldRenderTransformTranslationYAnimation.EasingFunction = new PowerEase { EasingMode = EasingMode.EaseOut };
            oldStoryboard.Children.Add(oldRenderTransformTranslationYAnimation);


            DoubleAnimation oldRenderTransformScaleXAnimation = new DoubleAnimation();
            Storyboard.SetTargetProperty(oldRenderTransformScaleXAnimation, new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));
            oldRenderTransformScaleXAnimation.From = 0.3;
            oldRenderTransformScaleXAnimation.To = 1;
            // The scale animations wait until 1200 ms, 200 ms after the slide ends, and run for
            // 1500 ms. The storyboard therefore completes at 2700 ms, which is when EndTransition
            // is called.
            oldRenderTransformScaleXAnimation.BeginTime=TimeSpan.FromMilliseconds(1200);
            oldRenderTransformScaleXAnimation.Duration = TimeSpan.FromMilliseconds(1500);
            oldStoryboard.Children.Add(oldRenderTransformScaleXAnimation);

            DoubleAnimation oldRenderTransformScaleYAnimation = new DoubleAnimation();
            Storyboard.SetTargetProperty(oldRenderTransformScaleYAnimation, new PropertyPath("RenderTransform.(TransformGroup.Children)[0].(ScaleTransform.ScaleY)"));
            oldRenderTransformScaleYAnimation.From = 0.3;
            oldRenderTransformScaleYAnimation.To = 1;
            oldRenderTransformScaleYAnimation.BeginTime = TimeSpan.FromMilliseconds(1200);
            oldRenderTransformScaleYAnimation.Duration = TimeSpan.FromMilliseconds(1500);
            oldStoryboard.Children.Add(oldRenderTransformScaleYAnimation);

            // Start the transition
            if (oldStoryboard != null)
            {
                Style oldStyle = new Style();

                Setter oldStyleSetter = new Setter();
                oldStyleSetter.Property = UIElement.RenderTransformProperty;
                //提前设置动画起始状态
                TransformGroup group = new TransformGroup();
                    // A scale of 0.3 in the style matches the scale animations' From value, so the
                    // content already shows small during the slide, before those animations begin.
                    ScaleTransform oldScaleTransform = new ScaleTransform(0.3, 0.3);
                    TranslateTransform oldTranslate = new TranslateTransform(0, 0);

                group.Children.Add(oldScaleTransform);
                group.Children.Add(oldTranslate);
                oldStyleSetter.Value = group;


                oldStyle.Setters.Add(oldStyleSetter);


                Setter oldStyleSetter2 = new Setter();
                oldStyleSetter2.Property = UIElement.RenderTransformOriginProperty;
                // An origin of (0.5, 0.5) makes the scale grow from the element's center instead
                // of its top-left corner.
                oldStyleSetter2.Value = new Point(0.5d, 0.5d);

                oldStyle.Setters.Add(oldStyleSetter2);


                // Assigning Style replaces any style the new presenter had, until
                // OnTransitionEnded clears it.
                newContent.Style = oldStyle;

                oldStoryboard = oldStoryboard.Clone();
                // Stored as the new-content storyboard because it is begun on newContent, the
                // presenter it must later be stopped on.
                newContent.SetValue(NewContentStoryboardProperty, oldStoryboard);
                oldStoryboard.Completed += delegate(object sender, EventArgs e)
                {
                    EndTransition(transitionElement, oldContent, newContent);
                };
                // Passing true makes the storyboard controllable, which Stop(newContent) in
                // OnTransitionEnded needs in order to act on it.
                oldStoryboard.Begin(newContent, true);
            }
             else
             {
                EndTransition(transitionElement, oldContent, newContent);
            }

        }
        #endregion

        #region OnTransitionEnded
        /// <summary>
        /// Stops whichever storyboards are recorded on each presenter, on the presenter they were
        /// begun on. It then clears both local styles so the TransformGroup and origin no longer
        /// apply.
        /// </summary>
        protected override void OnTransitionEnded(TransitionPresenter transitionElement, ContentPresenter oldContent, ContentPresenter newContent)
        {
            // Force the storyboard to end now, instead of waiting for the garbage collector to call it's Completed handler
            Storyboard oldStoryboard = (Storyboard)oldContent.GetValue(OldContentStoryboardProperty);
            if (oldStoryboard != null)
                oldStoryboard.Stop(oldContent);

            oldContent.ClearValue(FrameworkElement.StyleProperty);
            oldContent = null;


            Storyboard newStoryboard = (Storyboard)newContent.GetValue(NewContentStoryboardProperty);
            if (newStoryboard != null)
                newStoryboard.Stop(newContent);

            newContent.ClearValue(FrameworkElement.StyleProperty);


        }
        #endregion
    }
}
