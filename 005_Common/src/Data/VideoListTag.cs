using Model;

namespace Common.Data
{
    /// <summary>
    /// 视频列表的TAG
    /// </summary>
    public class VideoListTag
    {
        /// <summary>
        /// 视频列表选择
        /// </summary>
        public bool isSelected { get; set; }

        /// <summary>
        /// 对应的视频
        /// </summary>
        public StorageVideo storageVideo { get; set; }
    }
}
