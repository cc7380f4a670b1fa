/*
 * Copies the identifiers, link flag, index and url of a carousel image DTO into a new
 * StarAroundItemData, leaving its title unset.
 */
using Common.Data;
using Model.dto;

namespace Common.util
{
    public class StarAroundItemDataUtil
    {
        /// <summary>
        /// A null dto throws on the first field read.
        /// </summary>
        public static StarAroundItemData convert(TurnPictureImagesDto dto)
        {
            StarAroundItemData itemData = new StarAroundItemData();
            itemData.id = dto.id;
            itemData.dControlId = dto.dControlId;
            itemData.storageImageId = dto.storageImageId;
            itemData.isLink = dto.isLink;
            itemData.idx = dto.idx;
            itemData.url = dto.url;
            return itemData;
        }
    }
}
