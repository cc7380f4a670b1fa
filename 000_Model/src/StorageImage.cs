/*
 * Url and actual width and height of a stored image.
 */
namespace Model
{
    public class StorageImage
    {
        public string url { get; set; }
        public int actualWidth { get; set; }
        public int actualHeight { get; set; }
    }
}
