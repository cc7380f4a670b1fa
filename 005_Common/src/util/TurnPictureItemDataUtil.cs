/*
 * Copies a carousel image DTO field for field, title included, into a new TurnPictureItemData; a
 * null dto throws on the first read.
 */
using Common.Data;
using Model.dto;

namespace Common.util
{
    public class TurnPictureItemDataUtil
    {
        public static TurnPictureItemData convert(TurnPictureImagesDto dto)
        {
            TurnPictureItemData itemData = new TurnPictureItemData();
            itemData.id = dto.id;
            itemData.dControlId = dto.dControlId;
            itemData.storageImageId = dto.storageImageId;
            itemData.isLink = dto.isLink;
            itemData.idx = dto.idx;
            itemData.storageImageTitle = dto.storageImageTitle;
            itemData.url = dto.url;
            return itemData;
        }
    }
}
