/*
 * Page row of dPage: name, parent and order, creation time, size and placement with radius, clip
 * and transparency, background image or video with repeat and no-audio flags, pv, and cList image,
 * keywords, description, date and text fields.
 */
namespace Model
{
    public class DPage
    {
        public int id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// DPageDal selects child pages by this value; getNextPage then orders them by idx or by
        /// createTime.
        /// </summary>
        public int parentId { get; set; }
        public int idx { get; set; }
        public string createTime { get; set; }
        public int backgroundImageId { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public int pageSwitchType { get; set; }
        public int backgroundVideoId { get; set; }
        public bool isRepeatBackgroundVideo { get; set; }
        public string messageCode { get; set; }
        public int pv { get; set; }
        public int cListImageId { get; set; }
        public string cListKeywords { get; set; }
        public string cListDescription { get; set; }
        public string cListDate { get; set; }
        public string cListAllWords { get; set; }
        public int left { get; set; }
        public int top { get; set; }
        public int radius { get; set; }
        public string clip { get; set; }
        public bool isTransparent { get; set; }
        public bool isBackgroundVideoNoAudio { get; set; }
    }
}
