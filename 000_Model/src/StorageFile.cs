/*
 * Holds only the url of a stored file looked up by id.
 */
namespace Model
{
    public class StorageFile
    {
        public string url { get; set; }
    }
}
