/*
 * A DControl extended with a url, a mouse-down storage id kept as text, and paging state.
 */
using Model;

namespace Model.dto
{
    public class DControlDto : DControl
    {
        public string url { get; set; }
        public string storageIdOfMouseDownUrl { get; set; }
        public PageQueryString pageQueryString { get; set; }
    }
}
