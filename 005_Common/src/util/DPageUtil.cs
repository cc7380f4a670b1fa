/*
 * Duplicates a DPage by copying its fields one by one into a new instance; nothing is read from or
 * written to storage.
 */
using Model;
using Model.dto;

namespace Common.util
{
    public class DPageUtil
    {
        /// <summary>
        /// Returns a new DPage whose listed fields, including id and createTime, equal the
        /// source's. Reference-typed fields are shared, any DPage member not listed keeps its
        /// initial value, and a null dPage throws NullReferenceException.
        /// </summary>
        public static DPage createFrom(DPage dPage)
        {
            DPage n = new DPage();
            n.id = dPage.id;
            n.name = dPage.name;
            n.parentId = dPage.parentId;
            n.idx = dPage.idx;
            n.createTime = dPage.createTime;
            n.backgroundImageId = dPage.backgroundImageId;
            n.width = dPage.width;
            n.height = dPage.height;
            n.pageSwitchType = dPage.pageSwitchType;
            n.backgroundVideoId = dPage.backgroundVideoId;
            n.isRepeatBackgroundVideo = dPage.isRepeatBackgroundVideo;
            n.messageCode = dPage.messageCode;
            n.pv = dPage.pv;

            n.cListImageId = dPage.cListImageId;
            n.cListKeywords = dPage.cListKeywords;
            n.cListDescription = dPage.cListDescription;
            n.cListDate = dPage.cListDate;
            n.cListAllWords = dPage.cListAllWords;

            n.left = dPage.left;
            n.top = dPage.top;
            n.radius = dPage.radius;
            n.clip = dPage.clip;

            n.isTransparent = dPage.isTransparent;

            n.isBackgroundVideoNoAudio = dPage.isBackgroundVideoNoAudio;

            return n;
        }
    }
}
