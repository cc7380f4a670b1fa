-- 项目数据库 <项目>\db\showbox.db 与模版 Resources\showbox.db 的结构（最新版本）

CREATE TABLE cfg (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    screenWidth INTEGER DEFAULT 0,
    screenHeight INTEGER DEFAULT 0,
    isButtonAudioEnabled INTEGER DEFAULT 0,
    buttonAudioStorageFileId INTEGER DEFAULT 0,
    buttonAudiouUrl TEXT,
    isFlyScreenAudioEnabled INTEGER DEFAULT 0,
    flyScreenAudioStorageFileId INTEGER DEFAULT 0,
    flyScreenAudioUrl TEXT,
    manyScreenCommunicationMode INTEGER DEFAULT 0
);
CREATE TABLE cfgUdp (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    name TEXT,
    ip TEXT,
    port INTEGER DEFAULT 0,
    isHex INTEGER DEFAULT 0,
    isEnabled INTEGER DEFAULT 0
);
CREATE TABLE cfgSerialPort (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    name TEXT,
    baudRate INTEGER DEFAULT 0,
    dataBit INTEGER DEFAULT 0,
    parity INTEGER DEFAULT 0,
    stopBits INTEGER DEFAULT 0,
    receiveBitsPerTimes INTEGER DEFAULT 0,
    isEnabled INTEGER DEFAULT 0,
    isHex INTEGER DEFAULT 0
);
CREATE TABLE cfgMessageTranslate (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    messageCode TEXT,
    toMessageCode TEXT
);
CREATE TABLE cfgBigScreen (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    dialogCloseBtnPosition INTEGER DEFAULT 0
);
CREATE TABLE screenCfg (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    diyName TEXT,
    ip TEXT,
    port INTEGER DEFAULT 0,
    wpfScreenWidth REAL DEFAULT 0,
    wpfScreenHeight REAL DEFAULT 0
);
CREATE TABLE dPage (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    name TEXT,
    parentId INTEGER DEFAULT 0,
    idx INTEGER DEFAULT 0,
    createTime TEXT,
    backgroundImageId INTEGER DEFAULT 0,
    width INTEGER DEFAULT 0,
    height INTEGER DEFAULT 0,
    pageSwitchType INTEGER DEFAULT 0,
    backgroundVideoId INTEGER DEFAULT 0,
    isRepeatBackgroundVideo INTEGER DEFAULT 0,
    messageCode TEXT,
    pv INTEGER DEFAULT 0,
    cListImageId INTEGER DEFAULT 0,
    cListKeywords TEXT,
    cListDescription TEXT,
    cListDate TEXT,
    cListAllWords TEXT,
    "left" INTEGER DEFAULT 0,
    "top" INTEGER DEFAULT 0,
    radius INTEGER DEFAULT 0,
    clip TEXT,
    isTransparent INTEGER DEFAULT 0,
    isBackgroundVideoNoAudio INTEGER DEFAULT 0
);
-- dControl.type：1 按钮，2 CFrame（框架，显示linkToPageId所指的页面），3 CList（列表），4 MarqueVertical（纵向滚动图片），
-- 5 StarAround（环绕图片），6 CPassTime（天数），7 打开程序（exePath）；opacity为百分比
CREATE TABLE dControl (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    pageId INTEGER DEFAULT 0,
    name TEXT,
    width INTEGER DEFAULT 0,
    height INTEGER DEFAULT 0,
    "left" INTEGER DEFAULT 0,
    "top" INTEGER DEFAULT 0,
    "type" INTEGER DEFAULT 0,
    content TEXT,
    idx INTEGER DEFAULT 0,
    linkToPageId INTEGER DEFAULT 0,
    isClickShow INTEGER DEFAULT 0,
    linkToVideoId INTEGER DEFAULT 0,
    autoplay INTEGER DEFAULT 0,
    loop INTEGER DEFAULT 0,
    turnPictureSpeed INTEGER DEFAULT 0,
    linkToWeb TEXT,
    storageId INTEGER DEFAULT 0,
    isShowTurnPictureArrow INTEGER DEFAULT 0,
    opacity INTEGER DEFAULT 100,
    parentId INTEGER DEFAULT 0,
    contentWidth INTEGER DEFAULT 0,
    contentHeight INTEGER DEFAULT 0,
    backgroundImageId INTEGER DEFAULT 0,
    isTab INTEGER DEFAULT 0,
    rowNum INTEGER DEFAULT 0,
    spacing INTEGER DEFAULT 0,
    rotateAngle INTEGER DEFAULT 0,
    isDialogLink INTEGER DEFAULT 0,
    showInWhichCFrame INTEGER DEFAULT 0,
    fontFamily TEXT,
    fontSize INTEGER DEFAULT 0,
    fontLineHeight INTEGER DEFAULT 0,
    fontColor TEXT,
    fontWeight TEXT,
    fontTextAlignment TEXT,
    storageIdOfCover INTEGER DEFAULT 0,
    screenCfgId INTEGER DEFAULT 0,
    isHideVideoConsoleOfFirstLoad INTEGER DEFAULT 0,
    storageIdOfMouseDown INTEGER DEFAULT 0,
    isMouseDown INTEGER DEFAULT 0,
    serialPortCode TEXT,
    clip TEXT,
    isFlyScreen INTEGER DEFAULT 0,
    exePath TEXT,
    isNotShowImagesPoint INTEGER DEFAULT 0,
    isDialogFlyScreen INTEGER DEFAULT 0,
    smallImageWidth INTEGER DEFAULT 0,
    smallImageHeight INTEGER DEFAULT 0,
    startDays INTEGER DEFAULT 0,
    manyLoop INTEGER DEFAULT 0,
    noAudio INTEGER DEFAULT 0,
    isNotShowHorizontalScrollBar INTEGER DEFAULT 0,
    isNotShowVerticalScrollBar INTEGER DEFAULT 0,
    stretch INTEGER DEFAULT 0,
    dataSourcePageId INTEGER DEFAULT 0,
    pageSize INTEGER DEFAULT 0,
    orderByType INTEGER DEFAULT 0,
    isAudioRotate INTEGER DEFAULT 0,
    folderId INTEGER DEFAULT 0,
    lookDirection TEXT,
    upDirection TEXT,
    "position" TEXT,
    light TEXT,
    radius INTEGER DEFAULT 0,
    borderThickness INTEGER DEFAULT 0,
    borderBrush TEXT,
    paddingLeft INTEGER DEFAULT 0,
    paddingTop INTEGER DEFAULT 0,
    paddingRight INTEGER DEFAULT 0,
    paddingBottom INTEGER DEFAULT 0,
    sliderLineHeight INTEGER DEFAULT 0,
    sliderLineDefaultColor TEXT,
    sliderLinePassedColor TEXT,
    sliderThumbStorageImageId INTEGER DEFAULT 0,
    sliderThumbWidth INTEGER DEFAULT 0,
    sliderThumbHeight INTEGER DEFAULT 0,
    currentSheetIndex INTEGER DEFAULT 0,
    bookAudioId INTEGER DEFAULT 0,
    isShowPageChildren INTEGER DEFAULT 0,
    pageAutoplay INTEGER DEFAULT 0,
    pageLoop INTEGER DEFAULT 0,
    pagePlaySpeed INTEGER DEFAULT 0,
    isScrollDown INTEGER DEFAULT 0,
    isLocked INTEGER DEFAULT 0,
    isShowCloseAppWhenOpenExe INTEGER DEFAULT 0,
    isTransparent INTEGER DEFAULT 0,
    heightWidthPercent INTEGER DEFAULT 0,
    showPart INTEGER DEFAULT 0,
    isShowImagesTitle INTEGER DEFAULT 0
);
-- 图片控件的项（turnPictureImages）的事件：dControlEvent.turnPictureImagesId为该项的id
CREATE TABLE dControlEvent (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    dControlId INTEGER DEFAULT 0,
    screenCfgId INTEGER DEFAULT 0,
    linkToPageId INTEGER DEFAULT 0,
    showInWhichCFrame INTEGER DEFAULT 0,
    isDialogLink INTEGER DEFAULT 0,
    messageCode TEXT,
    messageCodeOut TEXT,
    videoPositionSeconds INTEGER DEFAULT 0,
    isMouseDown INTEGER DEFAULT 0,
    relatedParam INTEGER DEFAULT 0,
    turnPictureImagesId INTEGER DEFAULT 0
);
CREATE TABLE dControlAnimation (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    dControlId INTEGER DEFAULT 0,
    "type" INTEGER DEFAULT 0,
    durationSeconds INTEGER DEFAULT 0,
    delaySeconds INTEGER DEFAULT 0,
    isSameSpeed INTEGER DEFAULT 0,
    playTimes INTEGER DEFAULT 0,
    isSameOpacity INTEGER DEFAULT 0
);
CREATE TABLE turnPictureImages (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    dControlId INTEGER DEFAULT 0,
    storageImageId INTEGER DEFAULT 0,
    isLink INTEGER DEFAULT 0,
    idx INTEGER DEFAULT 0
);
CREATE TABLE cListTemplate (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    dControlId INTEGER DEFAULT 0,
    templateWidth INTEGER DEFAULT 0,
    templateHeight INTEGER DEFAULT 0,
    templateBackgroundImageId INTEGER DEFAULT 0,
    isShowImage INTEGER DEFAULT 0,
    imageWidth INTEGER DEFAULT 0,
    imageHeight INTEGER DEFAULT 0,
    imageLeft INTEGER DEFAULT 0,
    imageTop INTEGER DEFAULT 0,
    isShowTitle INTEGER DEFAULT 0,
    titleWidth INTEGER DEFAULT 0,
    titleHeight INTEGER DEFAULT 0,
    titleLeft INTEGER DEFAULT 0,
    titleTop INTEGER DEFAULT 0,
    titleFontSize INTEGER DEFAULT 0,
    titleFontColor TEXT,
    titleFontWeight TEXT,
    titleFontTextAlignment TEXT,
    titleFontFamily TEXT,
    titleFontLineHeight INTEGER DEFAULT 0,
    isShowDate INTEGER DEFAULT 0,
    dateWidth INTEGER DEFAULT 0,
    dateHeight INTEGER DEFAULT 0,
    dateLeft INTEGER DEFAULT 0,
    dateTop INTEGER DEFAULT 0,
    dateFontSize INTEGER DEFAULT 0,
    dateFontColor TEXT,
    dateFontWeight TEXT,
    dateFontTextAlignment TEXT,
    dateFontFamily TEXT,
    dateFontLineHeight INTEGER DEFAULT 0,
    isShowDescription INTEGER DEFAULT 0,
    descriptionWidth INTEGER DEFAULT 0,
    descriptionHeight INTEGER DEFAULT 0,
    descriptionLeft INTEGER DEFAULT 0,
    descriptionTop INTEGER DEFAULT 0,
    descriptionFontSize INTEGER DEFAULT 0,
    descriptionFontColor TEXT,
    descriptionFontWeight TEXT,
    descriptionFontTextAlignment TEXT,
    descriptionFontFamily TEXT,
    descriptionFontLineHeight INTEGER DEFAULT 0
);
CREATE TABLE storageFile (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    url TEXT
);
CREATE TABLE storageImage (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    url TEXT,
    title TEXT,
    actualWidth INTEGER DEFAULT 0,
    actualHeight INTEGER DEFAULT 0
);
CREATE TABLE storageVideo (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    origFilename TEXT,
    url TEXT,
    size INTEGER DEFAULT 0,
    ext TEXT,
    createTime TEXT,
    duration INTEGER DEFAULT 0,
    storageImageId INTEGER DEFAULT 0,
    folderId INTEGER DEFAULT 0,
    idx INTEGER DEFAULT 0
);

-- 程序读取时不检查null的行
INSERT INTO cfg (id, screenWidth, screenHeight, manyScreenCommunicationMode) VALUES (1, 1920, 1080, 1);
INSERT INTO cfgUdp (id, name, ip, port) VALUES (1, 'UDP', '127.0.0.1', 6001);
INSERT INTO cfgSerialPort (id, name, baudRate, dataBit, parity, stopBits, receiveBitsPerTimes) VALUES (1, 'COM1', 9600, 8, 0, 1, 1);
INSERT INTO cfgBigScreen (id, dialogCloseBtnPosition) VALUES (1, 0);
INSERT INTO screenCfg (id, diyName, ip, port, wpfScreenWidth, wpfScreenHeight) VALUES (1, '屏幕1', '127.0.0.1', 6000, 1920, 1080);
INSERT INTO dPage (id, name, parentId, idx, width, height) VALUES (1, '首页', 0, 1, 1920, 1080);
