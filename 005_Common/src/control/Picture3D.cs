/*
 * A 3D element that shows one picture as a curved panel on a cylinder of a given radius. It also
 * stores a target rotation and translation that place the panel in a flat grid of layers. The
 * constructor loads the texture, shrinking very wide pictures, and builds a 5 by 5 vertex mesh
 * along the arc. It splits the mesh into triangles, puts the material on the front, back or both
 * faces, and installs an identity transform group. The target transforms are computed from the
 * index but are only stored in public fields, not applied.
 */
using System;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Common.Data;

namespace Common.control
{
    class Picture3D : UIElement3D
    {
        /// <summary>
        /// Holds the item's data as a dependency property typed to MarqueItemData.
        /// </summary>
        public static readonly DependencyProperty TagProperty =
           DependencyProperty.Register("Tag",
           typeof(MarqueItemData),
           typeof(Picture3D),
           new UIPropertyMetadata(null));
        public MarqueItemData Tag
        {
            get { return (MarqueItemData)GetValue(TagProperty); }
            set { SetValue(TagProperty, value); }
        }

        public int index;
        public double startAlpha;
        public double startY;
        public double raduis;
        public double top;
        public double width, height;
        public MeshGeometry3D mesh;
        public ImageBrush brush;
        public DiffuseMaterial material;
        public GeometryModel3D geomod;

        public RotateTransform3D desRotateTransform3D;
        public TranslateTransform3D desTranslateTransform3D;
        /// <summary>
        /// The source is stretched to exactly width by height at 96 dpi, so callers must work out a
        /// height that keeps the aspect ratio.
        /// </summary>
        public static BitmapSource CreateResizedImage(ImageSource source, int width, int height)
        {
            Rect rect = new Rect(0, 0, width, height);

            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                drawingContext.DrawImage(source, rect);
            }

            var resizedImage = new RenderTargetBitmap(
                (int)rect.Width, (int)rect.Height,
                96, 96, PixelFormats.Default);
            resizedImage.Render(drawingVisual);

            return resizedImage;
        }
        /// <summary>
        /// 5 by 5 vertices give 4 by 4 quads, which is 32 triangles and 96 indices.
        /// </summary>
        public int sample_W = 5;
        public int sample_H = 5;
        /// <summary>
        /// The target grid is 10 columns by 8 rows, so each layer holds 80 panels.
        /// </summary>
        private int plainWidth = 10;
        private int plainHeight = 8;
        public Picture3D(int index, double top, double startAlpha, double startY, double radius,
            double preWidth, double preHeight, string textureUrl, int showPart)
        {
            this.index = index;
            this.top = top;
            this.startAlpha = startAlpha;
            this.startY = startY;
            this.raduis = radius;
            // Stylus flicks and focus are switched off on the element.
            this.SetValue(Stylus.IsFlicksEnabledProperty, false);
            this.SetValue(UIElement3D.FocusableProperty, false);

            brush = new ImageBrush();
            BitmapImage realImg = new BitmapImage(new Uri((textureUrl), UriKind.Relative));
            // Only a picture wider than 5120 is redrawn at 512 wide, keeping its aspect ratio:
            // 6000 by 3000 becomes 512 by 256.
            if (realImg.Width > 10 * 512)
            {
                int width = 512;
                int height = (int)(width * realImg.Height / realImg.Width);
                brush.ImageSource = CreateResizedImage(realImg, width, height);
            }
            else
            {
                brush.ImageSource = realImg;
            }
            material = new DiffuseMaterial();
            material.Brush = brush;
            this.width = preWidth;
            this.height = preHeight;
            //generate mesh
            mesh = new MeshGeometry3D();
            // Arc width over radius gives an angle, e.g. width 300 and radius 1000 give 0.3 rad
            // and, over the 4 steps between 5 vertices, a step of 0.075 rad.
            double dPerW = width / radius / (sample_W - 1);
            // Rows are spaced evenly in height: a height of 200 gives 50 units per row.
            double dPerH = height / (sample_H - 1);
            for (int i = 0; i < sample_W; i++)
            {
                for (int j = 0; j < sample_H; j++)
                {
                    // Vertex i*sample_H + j: column i moves along the arc at a decreasing angle
                    // from startAlpha, and row j drops from startY; u and v run from 0 to 1, so
                    // the whole picture covers the panel.
                    Point3D pt = new Point3D(radius * Math.Cos(-dPerW * i + startAlpha), -j * dPerH + startY, radius * Math.Sin(-dPerW * i + startAlpha));
                    mesh.Positions.Add(pt);
                    mesh.TextureCoordinates.Add(new Point(i * 1.0 / (sample_W - 1), j * 1.0 / (sample_H - 1)));
                }
            }
            for (int i = 0; i < sample_W - 1; i++)
            {
                for (int j = 0; j < sample_H - 1; j++)
                {
                    // Each quad is split into two triangles; their winding order decides which
                    // side counts as the front face for Material and BackMaterial.
                    mesh.TriangleIndices.Add((i + 1) * sample_H + j + 1);
                    mesh.TriangleIndices.Add((i + 1) * sample_H + j);
                    mesh.TriangleIndices.Add((i + 0) * sample_H + j);

                    mesh.TriangleIndices.Add((i + 0) * sample_H + j);
                    mesh.TriangleIndices.Add((i + 0) * sample_H + j + 1);
                    mesh.TriangleIndices.Add((i + 1) * sample_H + j + 1);
                }
            }
            // Choose which side of the plane is rendered.
            geomod = new GeometryModel3D();
            geomod.Geometry = mesh;
            // showPart 1 paints the front only, 2 the back only, and any other value both.
            if (showPart == 1)
            {
                geomod.Material = material;
            }
            else if (showPart == 2)
            {
                geomod.BackMaterial = material;
            }
            else {
                geomod.Material = material;
                geomod.BackMaterial = material;
            }
            this.Visual3DModel = geomod;

            //Add a rotate + translate transform to hold the current target transform
            Transform3DGroup tfGroup = new Transform3DGroup();
            // The applied transform starts at no rotation and zero offset.
            tfGroup.Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 1, 0), 0)));
            tfGroup.Children.Add(new TranslateTransform3D(0, 0, 0));
            Transform = tfGroup;

            // The target angle is converted to degrees: startAlpha of π/2 gives 0°, π gives 90°.
            desRotateTransform3D = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 1, 0), (this.startAlpha - Math.PI / 2) * 180 / Math.PI));
            desTranslateTransform3D = new TranslateTransform3D();
            // The index splits into layer, row and column; e.g. index 93 gives layer 1, and 93 %
            // 80 = 13 gives row 1, column 3.
            int a = index / (this.plainHeight * this.plainWidth);
            int b = (index % (this.plainHeight * this.plainWidth)) / this.plainWidth;
            int c = (index % (this.plainHeight * this.plainWidth)) % this.plainWidth;
            // Each layer sits five panel widths further back behind the radius: layer 1, preWidth
            // 300 and radius 1000 give Z = -2500.
            desTranslateTransform3D.OffsetZ = -(a) * preWidth * 5 - radius;
            // Since width was set to preWidth, the centring term is zero; column 3 with preWidth
            // 300 gives X = (3 - 5) * 300 = -600.
            desTranslateTransform3D.OffsetX = (c - this.plainWidth / 2) * preWidth + (preWidth - width) / 2;
            desTranslateTransform3D.OffsetY = this.top - b * preWidth - (preHeight - height) / 2 - startY;
        }
    }
}
