namespace Model.dto
{
    public class PageQueryString
    {
        public int currPage { get; set; }
        //搜索关键字，匹配页面的cListKeywords和cListAllWords
        public string keywords { get; set; }
    }
}
