/*
 * Adds per-item size and a margin, kept as text, to the image DTO.
 */
using Model.dto;

namespace Common.Data
{
    /// <summary>
    /// 滚动图片的每一项，width、height、margin供XAML绑定
    /// </summary>
    public class MarqueItemData : TurnPictureImagesDto
    {
        public int width { get; set; }
        public int height { get; set; }
        public string margin { get; set; }
    }
}
