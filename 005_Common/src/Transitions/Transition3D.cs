/*
 * Prepares a 3D stage for effects. A Viewport3D the size of the presenter gets a perspective
 * camera mapped to pixels and a white ambient light. It is added above the content, the subclass
 * then builds its models, and finally the old host is hidden. The viewport is added through
 * addTransitionElement, so the presenter's cleanup removes it along with the old host when the
 * transition completes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;

namespace Common.Transitions
{
    /// <summary>
    /// 3D切换效果的基类：在TransitionPresenter上放一个Viewport3D，
    /// 其相机把z=0平面上的(0..宽, 0..高，y向下)正好对到TransitionPresenter的像素上。
    /// 旧内容被隐藏，子类用CreateBrush得到它的画面。Viewport3D在切换结束时随旧内容一起移除。
    /// </summary>
    public abstract class Transition3D : Transition
    {
        //相机的水平视角
        private const double FIELD_OF_VIEW = 60;

        /// <summary>
        /// RenderSize is read at the start, so the stage matches the presenter's size when the
        /// transition begins.
        /// </summary>
        protected internal override void BeginTransition(TransitionPresenter transitionElement, ContentPresenter oldContent, ContentPresenter newContent)
        {
            Size size = transitionElement.RenderSize;
            Viewport3D viewport = new Viewport3D();
            // The overlay does not take mouse input during the effect.
            viewport.IsHitTestVisible = false;
            viewport.Width = size.Width;
            viewport.Height = size.Height;

            // The camera sits in front of the middle of the content plane and looks along +z with
            // y pointing down, so x runs to the right and y downwards as on screen.
            double distance = size.Width / 2 / Math.Tan(FIELD_OF_VIEW / 2 * Math.PI / 180);
            // With width 800 and a 60° view, distance = 400 / tan(30°) ≈ 692.8. At that distance
            // the view spans exactly 800 units at z = 0, so one unit equals one pixel.
            viewport.Camera = new PerspectiveCamera(
                new Point3D(size.Width / 2, size.Height / 2, -distance),
                new Vector3D(0, 0, 1), new Vector3D(0, -1, 0), FIELD_OF_VIEW);
            ModelVisual3D light = new ModelVisual3D();
            light.Content = new AmbientLight(Colors.White);
            // White ambient light shows material brushes at full brightness with no directional
            // shading.
            viewport.Children.Add(light);

            transitionElement.addTransitionElement(viewport);
            BeginTransition3D(transitionElement, oldContent, newContent, viewport);
            // The old host is hidden only after the subclass has built its scene, so brushes
            // captured inside BeginTransition3D are taken while the content is still visible.
            oldContent.Visibility = Visibility.Hidden;
        }

        protected abstract void BeginTransition3D(TransitionPresenter transitionElement, ContentPresenter oldContent, ContentPresenter newContent, Viewport3D viewport);

        /// <summary>
        /// 旧内容当前画面的画刷
        /// </summary>
        protected static Brush CreateBrush(ContentPresenter content)
        {
            // RenderTargetBitmap needs positive whole-pixel sizes: 0 × 300.4 becomes 1 × 301. At
            // 96 DPI, one bitmap pixel equals one layout unit. The brush is a static snapshot, so
            // later changes to the content do not appear in it.
            int width = Math.Max(1, (int)Math.Ceiling(content.ActualWidth));
            int height = Math.Max(1, (int)Math.Ceiling(content.ActualHeight));
            RenderTargetBitmap bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(content);
            return new ImageBrush(bitmap);
        }
    }
}
