using System;

using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace Common.util
{
    public class ShotUtil
    {
        public static string shot(FrameworkElement ui)
        {
            // One fixed file under the app directory, overwritten on every capture.
            string shotFilename = AppDomain.CurrentDomain.BaseDirectory + Common.Data.Params.shotImage;

            try
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(shotFilename, FileMode.Create))
                {
                    
                    //创建一个用于渲染BitmapSource的类型
                    RenderTargetBitmap bmp = new RenderTargetBitmap((int)ui.ActualWidth, (int)ui.ActualHeight, 96d, 96d, PixelFormats.Default);
                    //将UserControl的可视化UI绘制到RenderTargetBitmap中
                    bmp.Render(ui);
                    
                    // 注意，从WPF 4.0开始，Render方法不再保证“背景”是透明的，因为现在我们可以通过设置Control的Background（具有透明）来达到目的。
                    //创建编码器
                    PngBitmapEncoder pbe = new PngBitmapEncoder();
                    //添加一个编码帧
                    pbe.Frames.Add(BitmapFrame.Create(bmp));
                    //保存到数据流中
                    pbe.Save(fs);
                    //关闭数据流
                    fs.Close();
                    // The shot path, or the placeholder image path if the file is missing.
                    return FileUtil.notExistsShowDefault(shotFilename, AppDomain.CurrentDomain.BaseDirectory + Common.Data.Params.ImageNotExists);

                }
            }
            catch (Exception e)
            {
                Console.WriteLine("截图失败：" + e.Message);
                // The shot file may already exist, empty or half written, so a failure returns the
                // placeholder image path itself.
                return AppDomain.CurrentDomain.BaseDirectory + Common.Data.Params.ImageNotExists;
            }

        }
    }
}
