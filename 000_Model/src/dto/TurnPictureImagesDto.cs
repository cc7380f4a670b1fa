/*
 * One image item of a picture control, with its stored image id, link flag, order idx, url and
 * title.
 */
namespace Model.dto
{
    public class TurnPictureImagesDto
    {
        public int id { get; set; }
        public int dControlId { get; set; }
        public int storageImageId { get; set; }
        public bool isLink { get; set; }
        public int idx { get; set; }
        public string url { get; set; }
        public string storageImageTitle { get; set; }
    }
}
