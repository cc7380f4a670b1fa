/*
 * Breaks the old content into a grid of textured squares in a 3D viewport and flings them outward
 * from the mouse position, spinning each piece, while fading the shared brush out over Duration.
 * BeginTransition3D builds one mesh with four corners and two triangles per piece. For each piece
 * it precomputes a linear velocity, an angular velocity and a center. A DispatcherTimer ticking
 * about 60 times a second then rewrites every corner in place and lowers the brush opacity. It
 * calls EndTransition once the opacity drops below one step.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace Common.Transitions
{
    public class ExplosionTransition : Transition3D
    {
        #region Dependency Properties

        /// <summary>
        /// Must hold a TimeSpan, because BeginTransition3D reads Duration.TimeSpan, which throws
        /// for Automatic or Forever; defaults to 1.5 s.
        /// </summary>
        public static readonly DependencyProperty DurationProperty;

        #endregion

        #region Constructors

        static ExplosionTransition()
        {
            DurationProperty = DependencyProperty.Register("Duration",
                typeof(Duration), typeof(ExplosionTransition),
                new UIPropertyMetadata(new Duration(TimeSpan.FromSeconds(1.5))));
            // Defaults ClipToBounds to true for this type, so pieces flying past the presenter's
            // edges are cut off.
            ClipToBoundsProperty.OverrideMetadata(
                typeof(ExplosionTransition),
                new FrameworkPropertyMetadata(true));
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

        protected override void BeginTransition3D(TransitionPresenter transitionElement,
            ContentPresenter oldContent, ContentPresenter newContent, Viewport3D viewport)
        {
            Size size = transitionElement.RenderSize;
            // The explosion starts from the mouse position relative to the presenter, placed at a
            // Z depth of half the presenter width.
            var center = Mouse.GetPosition(transitionElement);
            Point3D centerPoint = new Point3D(center.X, center.Y,
                .5 * size.Width);

            // Divide the old content into a number of pieces
            int width = 10;
            int height = 10;

            // The longer side gets 10 pieces and the shorter side is scaled and truncated: 800×600
            // gives height = (int)(10×600/800) = 7, so 10×7 = 70 pieces of 80 × about 85.7 px.
            if (size.Width > size.Height)
                height = (int)(width * size.Height / size.Width);
            else
                width = (int)(height * size.Width / size.Height);

            double deltaU = 1.0 / width;
            double deltaV = 1.0 / height;
            // right and down are the edge vectors of one piece in presenter coordinates; deltaU
            // and deltaV are the same step in 0–1 texture space.
            Vector3D right = new Vector3D(
            size.Width * deltaU, 0, 0);
            Vector3D down = new Vector3D(
                0, size.Height * deltaV, 0);

            Brush cloneBrush = CreateBrush(oldContent);
            Material material = new DiffuseMaterial(cloneBrush);
            Vector3D[] velocities = new Vector3D[width * height];
            Vector3D[] angularVelocities = new Vector3D[width * height];
            Point3D[] centers = new Point3D[width * height];

            Point3DCollection positions =
                new Point3DCollection(4 * width * height);
            PointCollection textureCoordinates =
                new PointCollection(4 * width * height);
            Int32Collection triangleIndices =
                new Int32Collection(6 * width * height);
            int count = 0;

            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    // This is the top-left corner of piece (i, j). Corners go top-left, top-right,
                    // bottom-right, bottom-left, and the texture coordinates below follow the same
                    // order, so each piece shows its own slice of the brush.
                    Point3D point1 = (Point3D)(i * right + j * down);
                    positions.Add(point1);
                    positions.Add(point1 + right);
                    positions.Add(point1 + right + down);
                    positions.Add(point1 + down);

                    textureCoordinates.Add(new Point(i * deltaU, j * deltaV));
                    textureCoordinates.Add(new Point((i + 1) * deltaU, j * deltaV));
                    textureCoordinates.Add(new Point((i + 1) * deltaU, (j + 1) * deltaV));
                    textureCoordinates.Add(new Point(i * deltaU, (j + 1) * deltaV));

                    // Two triangles per quad, (0,2,1) and (0,3,2) relative to count; because
                    // BackMaterial is also set, both faces render whichever way they end up
                    // facing.
                    triangleIndices.Add(count);
                    triangleIndices.Add(count + 2);
                    triangleIndices.Add(count + 1);
                    triangleIndices.Add(count);
                    triangleIndices.Add(count + 3);
                    triangleIndices.Add(count + 2);

                    Vector3D vector1 = positions[count] - centerPoint;
                    Vector3D vector2 = positions[count + 1] - centerPoint;
                    Vector3D vector3 = positions[count + 2] - centerPoint;
                    Vector3D vector4 = positions[count + 3] - centerPoint;
                    // Each corner's offset from the origin point is divided by its squared length.
                    // This leaves a vector pointing away from that point with magnitude
                    // 1/distance, so corners near the mouse are pushed hardest.
                    vector1 /= vector1.LengthSquared;
                    vector2 /= vector2.LengthSquared;
                    vector3 /= vector3.LengthSquared;
                    vector4 /= vector4.LengthSquared;

                    // count/4 is the piece index because count advances by 4 per piece. The
                    // velocity, in pixels per tick, is the sum of the four corner pushes scaled by
                    // twice the width.
                    velocities[count / 4] = 2 * size.Width *
                        (vector1 + vector2 + vector3 + vector4);
                    Point3D center3D = centers[count / 4] =
                        (Point3D)((i + .5) * right + (j + .5) * down);
                    // Each push is crossed with its corner's offset from the piece center and the
                    // four results are summed. The timer uses the sum's direction as the rotation
                    // axis and its length as the angle in degrees per tick.
                    angularVelocities[count / 4] = 200 * (
                        Vector3D.CrossProduct(vector1, positions[count] - center3D) +
                        Vector3D.CrossProduct(vector2, positions[count + 1] - center3D) +
                        Vector3D.CrossProduct(vector3, positions[count + 2] - center3D) +
                        Vector3D.CrossProduct(vector4, positions[count + 3] - center3D));
                    count += 4;
                }
            }

            MeshGeometry3D mesh = new MeshGeometry3D();
            mesh.Positions = positions;
            mesh.TextureCoordinates = textureCoordinates;
            mesh.TriangleIndices = triangleIndices;

            GeometryModel3D model = new GeometryModel3D(mesh, material);
            // Using the same material on the back face keeps pieces visible when they rotate to
            // show their reverse side.
            model.BackMaterial = material;
            ModelVisual3D visual = new ModelVisual3D();
            visual.Content = model;
            viewport.Children.Add(visual);

            DispatcherTimer timer = new DispatcherTimer();
            int tickCount = 0;
            // Linearly decrement the opacity over the duration
            double opacityDelta =
                1.0 / (Duration.TimeSpan.TotalSeconds * 60);

            timer.Interval = TimeSpan.FromSeconds(1.0 / 60);
            timer.Tick += delegate
            {
                tickCount++;
                cloneBrush.Opacity = 1.0 - (tickCount * opacityDelta);
                // With the default, the opacity reaches 0 at tick 90, which is below the step, so
                // the timer stops and the transition ends. DispatcherTimer ticks are not exact, so
                // the real time can run past Duration.
                if (cloneBrush.Opacity < opacityDelta)
                {
                    timer.Stop();
                    EndTransition(transitionElement, oldContent, newContent);
                }
                else
                {
                    // The collection is detached while its corners are rewritten, so the mesh sees
                    // a single change when it is reassigned below.
                    mesh.Positions = null;
                    // One rotation and transform are reused for every piece and retargeted per
                    // piece by setting its axis, angle and center.
                    AxisAngleRotation3D rotation = new AxisAngleRotation3D();
                    RotateTransform3D transform = new RotateTransform3D(rotation);

                    for (int i = 0; i < positions.Count; i += 4)
                    {
                        Vector3D v = velocities[i / 4];
                        rotation.Axis = angularVelocities[i / 4];
                        rotation.Angle = angularVelocities[i / 4].Length;
                        transform.CenterX = centers[i / 4].X;
                        transform.CenterY = centers[i / 4].Y;
                        transform.CenterZ = centers[i / 4].Z;
                        // Each corner is rotated about the piece's current center and then moved
                        // by the piece velocity. The center moves too, so the next tick rotates
                        // about the moved piece.
                        positions[i] = transform.Transform(positions[i]) + v;
                        positions[i + 1] = transform.Transform(positions[i + 1]) + v;
                        positions[i + 2] = transform.Transform(positions[i + 2]) + v;
                        positions[i + 3] = transform.Transform(positions[i + 3]) + v;
                        centers[i / 4] += v;
                    }

                    mesh.Positions = positions;
                }
            };

                timer.Start();
        }

        #endregion
    }
}
