/*
 * Carries a current page number, passed along with page queries.
 */
namespace Model.dto
{
    public class PageQueryString
    {
        public int currPage { get; set; }
    }
}
