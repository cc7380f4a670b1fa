/*
 * One event of a control for one screen: link target page, target frame, dialog flag, in and out
 * message codes and a video position in seconds; DControlEventDal finds a row by control, screen
 * and position together.
 */
namespace Model
{
    public class DControlEvent
    {
        public int id { get; set; }
        public int dControlId { get; set; }
        public int screenCfgId { get; set; }
        public int linkToPageId { get; set; }
        public int showInWhichCFrame { get; set; }
        public bool isDialogLink { get; set; }
        public string messageCode { get; set; }
        public string messageCodeOut { get; set; }
        public int videoPositionSeconds { get; set; }
        public bool isMouseDown { get; set; }
        //图片控件的项的事件：该项（turnPictureImages）的id
        public int turnPictureImagesId { get; set; }
    }
}
