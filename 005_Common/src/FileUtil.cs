/*
 * Loads images through one private helper that reads the whole file into memory, can decode at a
 * reduced width, and freezes the result. The public readers and the thumbnail writer all go
 * through it. The class also builds project paths under the program directory and creates folders
 * for files.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Common
{
    /// <summary>
    /// 文件与图片工具
    /// </summary>
    public class FileUtil
    {
        /// <summary>
        /// 文件存在则返回path，否则返回defaultPath（目录不算文件）
        /// </summary>
        public static string notExistsShowDefault(string path, string defaultPath)
        {
            // File.Exists returns false for null or empty paths and for paths it cannot check, so
            // those cases also yield defaultPath.
            return File.Exists(path) ? path : defaultPath;
        }

        /// <summary>
        /// 读取整张图片，读完即释放文件
        /// </summary>
        public static BitmapImage readImage(string path)
        {
            // A width of 0 skips DecodePixelWidth and decodes the image at full size.
            return loadImage(path, 0);
        }

        /// <summary>
        /// 按宽度解码读取图片，已冻结，可在其它线程使用
        /// </summary>
        public static ImageSource readImage2(string path, int decodePixelWidth)
        {
            return loadImage(path, decodePixelWidth);
        }

        public static void readImage2Image(Image image, string path, int decodePixelWidth, Stretch stretch)
        {
            image.Source = readImage2(path, decodePixelWidth);
            image.Stretch = stretch;
        }

        private static BitmapImage loadImage(string path, int decodePixelWidth)
        {
            BitmapImage bitmap = new BitmapImage();
            // FileShare.ReadWrite lets the read succeed even while another process has the file
            // open for writing.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                bitmap.BeginInit();
                // OnLoad makes EndInit decode every pixel before the using block closes the
                // stream. Without it, the bitmap would later read from a disposed stream.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                // Setting only the width keeps the aspect ratio: a 4000×3000 source decoded at
                // width 400 becomes 400×300.
                if (decodePixelWidth > 0) bitmap.DecodePixelWidth = decodePixelWidth;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
            }
            bitmap.Freeze();
            return bitmap;
        }

        /// <summary>
        /// 项目文件夹（程序目录下以项目名命名），结尾不带分隔符
        /// </summary>
        public static string getFullProjectPath(string projectName)
        {
            // BaseDirectory ends with a separator, so the name is appended directly: "C:\app\" +
            // "demo" gives "C:\app\demo".
            return AppDomain.CurrentDomain.BaseDirectory + projectName;
        }

        public static string getDirectory(string filePath)
        {
            return Path.GetDirectoryName(filePath);
        }

        public static string getFilename(string filePath)
        {
            return Path.GetFileName(filePath);
        }

        /// <summary>
        /// 创建文件所在的文件夹
        /// </summary>
        public static void createDirectoryIfNotExits(string fileFullPath)
        {
            // CreateDirectory creates every missing parent and does nothing if the folder exists.
            // The path must include a directory part, since a bare file name gives an empty
            // directory name.
            Directory.CreateDirectory(getDirectory(fileFullPath));
        }

        /// <summary>
        /// 生成宽度为width的缩略图，保存为 目标文件名_宽度.png
        /// </summary>
        public static void cutImage(string sourceFilePath, string targetFilePath, int width)
        {
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            // targetFilePath "thumbs\pic" with width 200 writes "thumbs\pic_200.png".
            // FileMode.Create overwrites an existing file, and the target folder must already
            // exist.
            encoder.Frames.Add(BitmapFrame.Create(loadImage(sourceFilePath, width)));
            using (FileStream stream = new FileStream(targetFilePath + "_" + width + ".png", FileMode.Create))
            {
                encoder.Save(stream);
            }
        }
    }
}
