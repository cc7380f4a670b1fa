/*
 * Fallback resource paths are relative, use backslashes and have no leading separator, so they
 * must be appended to a directory path. The carousel list is a static readonly array rather than a
 * constant.
 */
namespace Common.Data
{
    /// <summary>
    /// 常量：占位文件（相对程序目录）与试用天数
    /// </summary>
    public class Params
    {
        public const string ImageNotExists = "Resources\\image-not-exists.png";
        public const string CListImageNotExists = "Resources\\clist-image-not-exists.png";
        public const string ButtonAudioNotExists = "Resources\\button.wav";
        /// <summary>
        /// Used in the same way as the other fallbacks, when the configured audio file is missing.
        /// </summary>
        public const string FlyScreenAudioNotExists = "Resources\\fly-screen.wav";
        //内置轮播图片，storageImageId为-1到-6
        public static readonly string[] TurnPictureNotExists = {
            "Resources\\turn-picture-1.png", "Resources\\turn-picture-2.png", "Resources\\turn-picture-3.png",
            "Resources\\turn-picture-4.png", "Resources\\turn-picture-5.png", "Resources\\turn-picture-6.png" };
        //截图文件
        public const string shotImage = "shot.png";
        //试用天数
        public const int freeDays = 30;
    }
}
