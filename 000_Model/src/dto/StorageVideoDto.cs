namespace Model.dto
{
    public class StorageVideoDto
    {
        public int id { get; set; }
        public string origFilename { get; set; }
        public string url { get; set; }
        public long size { get; set; }
        public string ext { get; set; }
        public string createTime { get; set; }
        public int duration { get; set; }
        public int storageImageId { get; set; }
        public int folderId { get; set; }
        public int idx { get; set; }
    }
}
