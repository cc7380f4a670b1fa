/*
 * Renders the pages of a PDF to JPEG files with Aspose.Pdf, writing them into the directory
 * FileUtil.getDirectory gives for the source path. One output size is worked out from the first
 * page to fit half the screen width by the full screen height, and that size is reused for every
 * page.
 */
using System;

using System.IO;

namespace Common.util
{
    public class PdfUtil
    {
        public static void pdf2JpgByAspose(string sourcePdfPath, int screenWidth, int screenHeight)
        {
            string targetDirectory = FileUtil.getDirectory(sourcePdfPath);
            Aspose.Pdf.Document pdf = new Aspose.Pdf.Document(sourcePdfPath);
            // Integer division: an odd screen width drops the half pixel, so 1921 gives 960.
            int deviceWidth = Convert.ToInt32(screenWidth / 2);
            int deviceHeight = screenHeight;
            if (pdf.Pages.Count > 0)
            {
                Aspose.Pdf.Rectangle rectangle = pdf.Pages[1].GetPageRect(true);
                double a = deviceWidth / rectangle.Width;
                double b = deviceHeight / rectangle.Height;
                // Fits the first page into a half-screen-width by screen-height box and changes
                // only the scaled side. On a 1920x1080 screen, for a 595x842 page, b is about 1.283,
                // so the width becomes 763 and the height stays screenHeight.
                if (a <= b)
                {
                    deviceHeight = Convert.ToInt32(rectangle.Height * a);
                }
                else
                {
                    deviceWidth = Convert.ToInt32(rectangle.Width * b);
                }
            }

            // Created before any output file is opened, since FileStream fails when the folder is
            // missing.
            Directory.CreateDirectory(targetDirectory);
            Aspose.Pdf.Devices.JpegDevice imageDevice = new Aspose.Pdf.Devices.JpegDevice(deviceWidth, deviceHeight);
            for (int pageCount = 1; pageCount <= pdf.Pages.Count; pageCount++)
            {
                // Pads to four digits, so page 7 becomes P0007.jpg; Aspose page indexes start at
                // 1.
                string num = ("0000" + pageCount.ToString());
                num = num.Substring(num.Length - 4);
                string output = Path.Combine(targetDirectory, string.Format("P{0}.jpg", num));
                System.IO.FileStream imageStream = new System.IO.FileStream(output, System.IO.FileMode.Create);
                try
                {
                    imageDevice.Process(pdf.Pages[pageCount], imageStream);
                    imageStream.Close();
                }
                catch (Exception e)
                {
                    imageStream.Close();
                    File.Delete(output);
                }
                
            }
            pdf.Dispose();
        }
    }
}
