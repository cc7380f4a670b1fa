/*
 * Layout of one list control's item template: overall width, height and background image id, then
 * four blocks (image, title, date, description), each with a show flag and width, height, left and
 * top values; the title, date and description blocks also carry font size, colour, weight,
 * alignment, family and line height. DataToEntity fills it from a cListTemplate row by column
 * name, so a column missing from the row leaves 0, false or null.
 */
namespace Model.vo.Work
{
    public class CListTemplate
    {
        public int templateWidth { get; set; }
        public int templateHeight { get; set; }
        public int templateBackgroundImageId { get; set; }
        public bool isShowImage { get; set; }
        public int imageWidth { get; set; }
        public int imageHeight { get; set; }
        public int imageLeft { get; set; }
        public int imageTop { get; set; }
        public bool isShowTitle { get; set; }
        public int titleWidth { get; set; }
        public int titleHeight { get; set; }
        public int titleLeft { get; set; }
        public int titleTop { get; set; }
        public int titleFontSize { get; set; }
        /// <summary>
        /// Colour, weight, alignment and family are kept as the row's text, with no parsing here.
        /// </summary>
        public string titleFontColor { get; set; }
        public string titleFontWeight { get; set; }
        public string titleFontTextAlignment { get; set; }
        public string titleFontFamily { get; set; }
        public int titleFontLineHeight { get; set; }
        public bool isShowDate { get; set; }
        public int dateWidth { get; set; }
        public int dateHeight { get; set; }
        public int dateLeft { get; set; }
        public int dateTop { get; set; }
        public int dateFontSize { get; set; }
        public string dateFontColor { get; set; }
        public string dateFontWeight { get; set; }
        public string dateFontTextAlignment { get; set; }
        public string dateFontFamily { get; set; }
        public int dateFontLineHeight { get; set; }
        public bool isShowDescription { get; set; }
        public int descriptionWidth { get; set; }
        public int descriptionHeight { get; set; }
        public int descriptionLeft { get; set; }
        public int descriptionTop { get; set; }
        public int descriptionFontSize { get; set; }
        public string descriptionFontColor { get; set; }
        public string descriptionFontWeight { get; set; }
        public string descriptionFontTextAlignment { get; set; }
        public string descriptionFontFamily { get; set; }
        public int descriptionFontLineHeight { get; set; }
    }
}
