/*
 * Returns the image items of one picture control through TurnPictureImagesDal.
 */
using Dal;
using Model.dto;
using System.Collections.Generic;

namespace Bll
{
    public class TurnPictureImagesBll
    {
        private readonly TurnPictureImagesDal turnPictureImagesDal = new TurnPictureImagesDal();

        public List<TurnPictureImagesDto> getByDControlId(int dControlId)
        {
            return turnPictureImagesDal.getByDControlId(dControlId);
        }
    }
}
