/*
 * Turn-picture image data plus display settings for each carousel item: pixel size, title font
 * family, size, line height, colour, weight and alignment, background height, and a
 * title-visibility setting held as a string.
 */
using Model.dto;

namespace Common.Data
{
    //图片轮播的每一项的类
    /**
 * 自定义项目的数据类
 * 这是直接用类型。只是加了一些显示属性
 * */
    public class TurnPictureItemData : TurnPictureImagesDto
    {

        public int width { get; set; }
        public int height { get; set; }

        public string fontFamily { get; set; }
        public int fontSize { get; set; }
        public int fontLineHeight { get; set; }
        public string fontColor { get; set; }
        public string fontWeight { get; set; }
        public string fontTextAlignment { get; set; }

        public int bgHeight { get; set; }

        public string isShowImagesTitle { get; set; }
    }
}
