/*
 * Swaps presenter content by squashing the old content vertically to nothing while sliding the new
 * content up into place from one content-height below. Both animations run for 600 ms with an
 * ease-out curve. BeginTransition gives each presenter a fresh Style whose setter supplies the
 * transform type the animation path expects. It then clones and starts one storyboard per
 * presenter and records each clone in a dependency property on that presenter. A shared flag makes
 * the storyboard that finishes second call EndTransition, and OnTransitionEnded reads the stored
 * clones back to stop them and clears both styles.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Common.Transitions
{
    public class CompressToLeftTransition : Transition
    {
        #region Dependency Properties
        /// <summary>
        /// Set on the new ContentPresenter during BeginTransition so OnTransitionEnded can find and
        /// stop the running clone; defaults to null.
        /// </summary>
        public static readonly DependencyProperty NewContentStoryboardProperty =
            DependencyProperty.Register("NewContentStoryboard", typeof(Storyboard), typeof(CompressToLeftTransition),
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
        /// Set on the old ContentPresenter during BeginTransition and read back in
        /// OnTransitionEnded to stop that presenter's clone; defaults to null.
        /// </summary>
        public static readonly DependencyProperty OldContentStoryboardProperty =
            DependencyProperty.Register("OldContentStoryboard", typeof(Storyboard), typeof(CompressToLeftTransition),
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
            // The presenter's Content must be a FrameworkElement: any other type makes this cast
            // throw, and null content fails when ActualWidth is read.
            FrameworkElement oldElement = ((FrameworkElement)oldContent.Content);
            
            Double width = oldElement.ActualWidth;
            // The new content starts this many pixels below its place, read from the old content's
            // laid-out size; for a 400 px tall page the Y offset runs 400 → 0.
            Double height = oldElement.ActualHeight;

            Storyboard oldStoryboard = new Storyboard();
            //将原内容动画纵向压缩
            DoubleAnimation oldRenderTransformScaleAnimation = new DoubleAnimation();
            // This path only resolves when the target's RenderTransform is a ScaleTransform, which
            // the style set below supplies. With the default render origin at the top-left, ScaleY
            // shrinking 1 → 0 collapses the content toward its top edge.
            Storyboard.SetTargetProperty(oldRenderTransformScaleAnimation, new PropertyPath("RenderTransform.(ScaleTransform.ScaleY)"));
            oldRenderTransformScaleAnimation.From = 1;
            oldRenderTransformScaleAnimation.To = 0;
            oldRenderTransformScaleAnimation.Duration = TimeSpan.FromMilliseconds(600);
            // PowerEase defaults to power 2, so with EaseOut most of the movement happens early
            // and it slows into the end.
            oldRenderTransformScaleAnimation.EasingFunction = new PowerEase { EasingMode = EasingMode.EaseOut };
            oldStoryboard.Children.Add(oldRenderTransformScaleAnimation);
            
            //将下一个内容动画从下方移动到原位
            Storyboard newStoryboard = new Storyboard();
            DoubleAnimation newRenderTransformTranslationYAnimation = new DoubleAnimation();
            Storyboard.SetTargetProperty(newRenderTransformTranslationYAnimation, new PropertyPath("RenderTransform.(TranslateTransform.Y)"));
            newRenderTransformTranslationYAnimation.From = height;
            newRenderTransformTranslationYAnimation.To = 0;
            newRenderTransformTranslationYAnimation.Duration = TimeSpan.FromMilliseconds(600);
            newRenderTransformTranslationYAnimation.EasingFunction = new PowerEase { EasingMode = EasingMode.EaseOut };
            newStoryboard.Children.Add(newRenderTransformTranslationYAnimation);

            // Start the transition
            if (oldStoryboard != null ||
                newStoryboard != null)
            {
                //New 2D rendering and animation transform
                Setter oldStyleSetter = new Setter();
                oldStyleSetter.Property = UIElement.RenderTransformProperty;
                // A ScaleTransform at scale 1 matches the From value, so the old content looks
                // unchanged until the animation moves it.
                oldStyleSetter.Value = new ScaleTransform(1, 1);

                Style oldStyle = new Style();
                oldStyle.Setters.Add(oldStyleSetter);

                // Assigning Style replaces any style the presenter had until OnTransitionEnded
                // clears it.
                oldContent.Style = oldStyle;

                Setter newStyleSetter = new Setter();
                newStyleSetter.Property = UIElement.RenderTransformProperty;
                // A TranslateTransform at (0,0) is what the Y path on the new storyboard targets.
                newStyleSetter.Value = new TranslateTransform(0, 0);

                Style newStyle = new Style();
                newStyle.Setters.Add(newStyleSetter);

                newContent.Style = newStyle;

                // done starts true only if one storyboard is missing, so that single storyboard
                // ends the transition when it completes. With both present, the first Completed
                // only sets the flag and the second calls EndTransition, so it runs once, after
                // both animations.
                bool done = (oldStoryboard == null || newStoryboard == null);

                if (oldStoryboard != null)
                {
                    // The clone is the instance that is stored, subscribed and begun, so the Stop
                    // in OnTransitionEnded acts on the animation actually running.
                    oldStoryboard = oldStoryboard.Clone();
                    oldContent.SetValue(OldContentStoryboardProperty, oldStoryboard);
                    oldStoryboard.Completed += delegate(object sender, EventArgs e)
                    {
                        if (done) EndTransition(transitionElement, oldContent, newContent);
                        done = true;
                    };
                    // Passing true makes the storyboard controllable on this presenter, which
                    // Stop(oldContent) in OnTransitionEnded needs in order to take effect.
                    oldStoryboard.Begin(oldContent, true);
                }

                if (newStoryboard != null)
                {
                    newStoryboard = newStoryboard.Clone();
                    newContent.SetValue(NewContentStoryboardProperty, newStoryboard);
                    newStoryboard.Completed += delegate(object sender, EventArgs e)
                    {
                        if (done) EndTransition(transitionElement, oldContent, newContent);
                        done = true;
                    };
                    newStoryboard.Begin(newContent, true);
                }
               
                
            }
            else
            {
                EndTransition(transitionElement, oldContent, newContent);
            }

        }
        #endregion

        #region OnTransitionEnded
        /// <summary>
        /// Stops each stored storyboard on the presenter it was begun on, which drops its animated
        /// values. It then clears the local Style so the transforms added in BeginTransition no
        /// longer apply.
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
