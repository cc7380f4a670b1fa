/*
 * Adds nothing to the inherited DTO; only the type is distinct.
 */
using Model.dto;

namespace Common.Data
{
    public class MarqueLayerItemData : TurnPictureImagesDto
    {
    }
}
