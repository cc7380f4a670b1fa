/*
 * Copies the seven fields of a TurnPictureImagesDto one by one into a new Data.MarqueItemData. The
 * dto must not be null, and a field added to either type is not carried over unless it is assigned
 * here.
 */
using Model;

namespace Common.util
{
    /// <summary>
    /// 单轮播图数据工具
    /// </summary>
    public class MarqueItemDataUtil
    {
        /// <summary>
        /// dto转换
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public static Data.MarqueItemData convert(Model.dto.TurnPictureImagesDto dto)
        {
            Data.MarqueItemData one = new Data.MarqueItemData();

            one.id = dto.id;
            one.dControlId = dto.dControlId;
            one.storageImageId = dto.storageImageId;
            one.isLink = dto.isLink;
            one.idx = dto.idx;
            one.url = dto.url;
            one.storageImageTitle = dto.storageImageTitle;

            return one;
        }
    }
}
