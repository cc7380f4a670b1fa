/*
 * Copies DControl data field by field, either into a fresh DControl or into a DControlDto, and
 * extends the DTO copy with three DTO-only members. createFrom and convert assign the same fields
 * in the same order, and createFromDto reuses convert before adding url, storageIdOfMouseDownUrl
 * and pageQueryString. Every copy is a plain assignment, so no value is checked or changed on the
 * way, and a null argument fails with NullReferenceException on the first field read.
 */
using Model.dto;
using Model;

namespace Common.util
{
    public class DControlUtil
    {
        /// <summary>
        /// Builds a new DControl whose listed fields equal the source's. Reference-typed fields are
        /// shared rather than duplicated, so mutating such an object through the copy also changes
        /// it for the original. A DControl member not assigned here keeps the value a new DControl
        /// starts with, so a field added to DControl must be added both here and in convert to
        /// survive copying.
        /// </summary>
        public static DControl createFrom(DControl dControl)
        {
            DControl n = new DControl();
            // id and pageId are copied unchanged, so the copy and the source match on them until a
            // caller reassigns them.
            n.id = dControl.id;
            n.pageId = dControl.pageId;
            n.name = dControl.name;
            n.width = dControl.width;
            n.height = dControl.height;
            n.left = dControl.left;
            n.top = dControl.top;
            n.type = dControl.type;
            n.content = dControl.content;
            n.idx = dControl.idx;

            // Link and playback values are copied without checking that the referenced page or
            // video ids exist.
            n.linkToPageId = dControl.linkToPageId;
            n.isClickShow = dControl.isClickShow;
            n.linkToVideoId = dControl.linkToVideoId;
            n.autoplay = dControl.autoplay;
            n.loop = dControl.loop;
            n.turnPictureSpeed = dControl.turnPictureSpeed;
            n.linkToWeb = dControl.linkToWeb;

            n.storageId = dControl.storageId;

            n.isShowTurnPictureArrow = dControl.isShowTurnPictureArrow;
            n.opacity = dControl.opacity;

            n.parentId = dControl.parentId;
            n.contentWidth = dControl.contentWidth;
            n.contentHeight = dControl.contentHeight;
            n.backgroundImageId = dControl.backgroundImageId;
            n.isTab = dControl.isTab;
            n.rowNum = dControl.rowNum;
            n.spacing = dControl.spacing;

            n.rotateAngle = dControl.rotateAngle;
            n.isDialogLink = dControl.isDialogLink;
            n.showInWhichCFrame = dControl.showInWhichCFrame;

            // Font values pass through unchanged, including nulls or zero sizes; how they are
            // interpreted is decided wherever the control is rendered.
            n.fontFamily = dControl.fontFamily;
            n.fontSize = dControl.fontSize;
            n.fontLineHeight = dControl.fontLineHeight;
            n.fontColor = dControl.fontColor;
            n.fontWeight = dControl.fontWeight;
            n.fontTextAlignment = dControl.fontTextAlignment;

            n.storageIdOfCover = dControl.storageIdOfCover;
            n.screenCfgId = dControl.screenCfgId;
            n.isHideVideoConsoleOfFirstLoad = dControl.isHideVideoConsoleOfFirstLoad;

            // The mouse-down image, serial port code, clip, fly-screen flag and exePath are copied
            // as given; exePath is not checked for existence.
            n.storageIdOfMouseDown = dControl.storageIdOfMouseDown;
            n.isMouseDown = dControl.isMouseDown;
            n.serialPortCode = dControl.serialPortCode;
            n.clip = dControl.clip;
            n.isFlyScreen = dControl.isFlyScreen;
            n.exePath = dControl.exePath;

            // A long run of display, data-source and 3D view values (lookDirection, upDirection,
            // position, light) follows, all straight assignments.
            n.isNotShowImagesPoint = dControl.isNotShowImagesPoint;
            n.isDialogFlyScreen = dControl.isDialogFlyScreen;
            n.smallImageWidth = dControl.smallImageWidth;
            n.smallImageHeight = dControl.smallImageHeight;
            n.startDays = dControl.startDays;
            n.manyLoop = dControl.manyLoop;
            n.noAudio = dControl.noAudio;
            n.isNotShowHorizontalScrollBar = dControl.isNotShowHorizontalScrollBar;
            n.isNotShowVerticalScrollBar = dControl.isNotShowVerticalScrollBar;
            n.stretch = dControl.stretch;
            n.dataSourcePageId = dControl.dataSourcePageId;
            n.pageSize = dControl.pageSize;
            n.orderByType = dControl.orderByType;
            n.isAudioRotate = dControl.isAudioRotate;
            n.folderId = dControl.folderId;
            n.lookDirection = dControl.lookDirection;
            n.upDirection = dControl.upDirection;
            n.position = dControl.position;
            n.light = dControl.light;
            n.radius = dControl.radius;
            n.borderThickness = dControl.borderThickness;
            n.borderBrush = dControl.borderBrush;

            // Each padding side is copied separately, so the four sides keep their own values.
            n.paddingLeft = dControl.paddingLeft;
            n.paddingTop = dControl.paddingTop;
            n.paddingRight = dControl.paddingRight;
            n.paddingBottom = dControl.paddingBottom;

            // Slider settings and currentSheetIndex; the index is copied as is, not reset to a
            // starting value.
            n.sliderLineHeight = dControl.sliderLineHeight;
            n.sliderLineDefaultColor = dControl.sliderLineDefaultColor;
            n.sliderLinePassedColor = dControl.sliderLinePassedColor;
            n.sliderThumbStorageImageId = dControl.sliderThumbStorageImageId;
            n.sliderThumbWidth = dControl.sliderThumbWidth;
            n.sliderThumbHeight = dControl.sliderThumbHeight;
            n.currentSheetIndex = dControl.currentSheetIndex;

            // Page playback values are copied like the rest, with no defaults applied.
            n.bookAudioId = dControl.bookAudioId;
            n.isShowPageChildren = dControl.isShowPageChildren;
            n.pageAutoplay = dControl.pageAutoplay;
            n.pageLoop = dControl.pageLoop;
            n.pagePlaySpeed = dControl.pagePlaySpeed;

            n.isScrollDown = dControl.isScrollDown;
            n.isLocked = dControl.isLocked;
            n.isShowCloseAppWhenOpenExe = dControl.isShowCloseAppWhenOpenExe;
            n.isTransparent = dControl.isTransparent;

            // The list ends here, and convert ends with the same three fields, so comparing the
            // two methods' last lines is a quick check that both lists are complete.
            n.heightWidthPercent = dControl.heightWidthPercent;
            n.showPart = dControl.showPart;
            n.isShowImagesTitle = dControl.isShowImagesTitle;

            return n;
        }

        /// <summary>
        /// Maps a DControl onto a new DControlDto with exactly the fields createFrom copies. The
        /// DTO-only members url, storageIdOfMouseDownUrl and pageQueryString keep their initial
        /// values here; createFromDto fills them when the source is already a DTO. Reference-typed
        /// fields are shared with the source, as in createFrom.
        /// </summary>
        public static DControlDto convert(DControl dControl)
        {
            DControlDto dControlDto = new DControlDto();

            // The order matches createFrom, so a line missing from either method shows up when the
            // two are compared side by side.
            dControlDto.id = dControl.id;
            dControlDto.pageId = dControl.pageId;
            dControlDto.name = dControl.name;
            dControlDto.width = dControl.width;
            dControlDto.height = dControl.height;
            dControlDto.left = dControl.left;
            dControlDto.top = dControl.top;
            dControlDto.type = dControl.type;
            dControlDto.content = dControl.content;
            dControlDto.idx = dControl.idx;

            dControlDto.linkToPageId = dControl.linkToPageId;
            dControlDto.isClickShow = dControl.isClickShow;
            dControlDto.linkToVideoId = dControl.linkToVideoId;
            dControlDto.autoplay = dControl.autoplay;
            dControlDto.loop = dControl.loop;
            dControlDto.turnPictureSpeed = dControl.turnPictureSpeed;
            dControlDto.linkToWeb = dControl.linkToWeb;

            dControlDto.storageId = dControl.storageId;

            dControlDto.isShowTurnPictureArrow = dControl.isShowTurnPictureArrow;
            dControlDto.opacity = dControl.opacity;

            dControlDto.parentId = dControl.parentId;
            dControlDto.contentWidth = dControl.contentWidth;
            dControlDto.contentHeight = dControl.contentHeight;
            dControlDto.backgroundImageId = dControl.backgroundImageId;
            dControlDto.isTab = dControl.isTab;
            dControlDto.rowNum = dControl.rowNum;
            dControlDto.spacing = dControl.spacing;

            dControlDto.rotateAngle = dControl.rotateAngle;
            dControlDto.isDialogLink = dControl.isDialogLink;
            dControlDto.showInWhichCFrame = dControl.showInWhichCFrame;

            dControlDto.fontFamily = dControl.fontFamily;
            dControlDto.fontSize = dControl.fontSize;
            dControlDto.fontLineHeight = dControl.fontLineHeight;
            dControlDto.fontColor = dControl.fontColor;
            dControlDto.fontWeight = dControl.fontWeight;
            dControlDto.fontTextAlignment = dControl.fontTextAlignment;

            dControlDto.storageIdOfCover = dControl.storageIdOfCover;
            dControlDto.screenCfgId = dControl.screenCfgId;
            dControlDto.isHideVideoConsoleOfFirstLoad = dControl.isHideVideoConsoleOfFirstLoad;
            dControlDto.storageIdOfMouseDown = dControl.storageIdOfMouseDown;
            dControlDto.isMouseDown = dControl.isMouseDown;
            dControlDto.serialPortCode = dControl.serialPortCode;
            dControlDto.clip = dControl.clip;
            dControlDto.isFlyScreen = dControl.isFlyScreen;
            dControlDto.exePath = dControl.exePath;

            dControlDto.isNotShowImagesPoint = dControl.isNotShowImagesPoint;
            dControlDto.isDialogFlyScreen = dControl.isDialogFlyScreen;
            dControlDto.smallImageWidth = dControl.smallImageWidth;
            dControlDto.smallImageHeight = dControl.smallImageHeight;
            dControlDto.startDays = dControl.startDays;
            dControlDto.manyLoop = dControl.manyLoop;
            dControlDto.noAudio = dControl.noAudio;
            dControlDto.isNotShowHorizontalScrollBar = dControl.isNotShowHorizontalScrollBar;
            dControlDto.isNotShowVerticalScrollBar = dControl.isNotShowVerticalScrollBar;
            dControlDto.stretch = dControl.stretch;
            dControlDto.dataSourcePageId = dControl.dataSourcePageId;
            dControlDto.pageSize = dControl.pageSize;
            dControlDto.orderByType = dControl.orderByType;
            dControlDto.isAudioRotate = dControl.isAudioRotate;
            dControlDto.folderId = dControl.folderId;
            dControlDto.lookDirection = dControl.lookDirection;
            dControlDto.upDirection = dControl.upDirection;
            dControlDto.position = dControl.position;
            dControlDto.light = dControl.light;
            dControlDto.radius = dControl.radius;
            dControlDto.borderThickness = dControl.borderThickness;
            dControlDto.borderBrush = dControl.borderBrush;

            dControlDto.paddingLeft = dControl.paddingLeft;
            dControlDto.paddingTop = dControl.paddingTop;
            dControlDto.paddingRight = dControl.paddingRight;
            dControlDto.paddingBottom = dControl.paddingBottom;

            dControlDto.sliderLineHeight = dControl.sliderLineHeight;
            dControlDto.sliderLineDefaultColor = dControl.sliderLineDefaultColor;
            dControlDto.sliderLinePassedColor = dControl.sliderLinePassedColor;
            dControlDto.sliderThumbStorageImageId = dControl.sliderThumbStorageImageId;
            dControlDto.sliderThumbWidth = dControl.sliderThumbWidth;
            dControlDto.sliderThumbHeight = dControl.sliderThumbHeight;
            dControlDto.currentSheetIndex = dControl.currentSheetIndex;

            dControlDto.bookAudioId = dControl.bookAudioId;
            dControlDto.isShowPageChildren = dControl.isShowPageChildren;
            dControlDto.pageAutoplay = dControl.pageAutoplay;
            dControlDto.pageLoop = dControl.pageLoop;
            dControlDto.pagePlaySpeed = dControl.pagePlaySpeed;

            dControlDto.isScrollDown = dControl.isScrollDown;
            dControlDto.isLocked = dControl.isLocked;
            dControlDto.isShowCloseAppWhenOpenExe = dControl.isShowCloseAppWhenOpenExe;
            dControlDto.isTransparent = dControl.isTransparent;

            dControlDto.heightWidthPercent = dControl.heightWidthPercent;
            dControlDto.showPart = dControl.showPart;
            dControlDto.isShowImagesTitle = dControl.isShowImagesTitle;

            return dControlDto;
        }

        /// <summary>
        /// Duplicates a DControlDto by passing it to convert, which accepts it where a DControl is
        /// expected. It then copies the three members convert cannot reach, since convert reads
        /// only through its DControl parameter. Without these assignments the copy would lose them.
        /// </summary>
        public static DControlDto createFromDto(DControlDto dControlDto)
        {
            // The result is a new object, so assigning its fields leaves dControlDto untouched;
            // reference-typed values are still shared.
            DControlDto n = DControlUtil.convert(dControlDto);

            // These assignments must follow convert, because convert starts from a fresh
            // DControlDto that has these members at their initial values.
            n.url = dControlDto.url;
            n.storageIdOfMouseDownUrl = dControlDto.storageIdOfMouseDownUrl;
            n.pageQueryString = dControlDto.pageQueryString;
           
            return n;
        }
    }
}
