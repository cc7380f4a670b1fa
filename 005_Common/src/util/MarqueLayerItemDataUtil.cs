/*
 * Copies every field of a carousel image DTO, image title included, into a new
 * MarqueLayerItemData.
 */
using Common.Data;
using Model.dto;

namespace Common.util
{
    public class MarqueLayerItemDataUtil
    {
        /// <summary>
        /// A null dto throws NullReferenceException on the first field read.
        /// </summary>
        public static MarqueLayerItemData convert(TurnPictureImagesDto dto)
        {
            MarqueLayerItemData itemData = new MarqueLayerItemData();
            itemData.id = dto.id;
            itemData.dControlId = dto.dControlId;
            itemData.storageImageId = dto.storageImageId;
            itemData.isLink = dto.isLink;
            itemData.idx = dto.idx;
            itemData.url = dto.url;
            itemData.storageImageTitle = dto.storageImageTitle;
            return itemData;
        }
    }
}
