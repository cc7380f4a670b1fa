/*
 * Turn-picture image data plus a translation offset and rotation angle for each item.
 */
using Model.dto;

namespace Common.Data
{

    /**
     * 自定义项目的数据类
     * 这是直接用类型。只是加了那三个属性
     * */
    public class StarAroundItemData : TurnPictureImagesDto
    {

        public double translateTransformX { get; set; }
        public double translateTransformY { get; set; }
        public double angle { get; set; }
    }
}
