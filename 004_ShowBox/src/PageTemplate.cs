/*
 * Builds the UI of one page. It sets the page size, a background image or video, and each control
 * of the page as a WPF element placed at its stored position in a Grid, with its animations
 * loaded. Clicks on buttons and list or picture items turn into the control's events: a link or an
 * internal message for each target screen, then an optional outgoing UDP or serial message. The
 * page owns its own MqServer, and its InsertToPage handles links and dialogs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Bll;
using Common;
using Common.MQ;
using Common.control;
using Common.Transitions;
using Common.util;
using Model;
using Model.dto;
using ShowBox.control;
using ShowBox.UDP;
using ShowBox.util;

namespace ShowBox
{
    /// <summary>
    /// 显示一个页面：背景图、container中按idx顺序放置的控件，以及页面内的消息总线mqServer
    /// </summary>
    public class PageTemplate : UserControl
    {
        /// <summary>
        /// The Grid serves as an absolute layout: each control is aligned top-left and placed by
        /// its Margin.
        /// </summary>
        public Grid container;
        public DPage dPage;
        public InsertToPage insertToPage;
        /// <summary>
        /// Each page has its own message bus, shared with its video, marquee and star controls and
        /// used by InsertToPage.
        /// </summary>
        public MqServer mqServer = new MqServer();
        public Cfg pageCfg;
        //显示本页面的TransitionPresenter（窗口的或框架的）
        public TransitionPresenter mainFrame;
        public PageQueryString pageQueryString;

        /// <summary>
        /// Field initializers run before the constructor, so creating a page needs
        /// App.localStorage.currentProject to be set already.
        /// </summary>
        private readonly string projectPath = FileUtil.getFullProjectPath(App.localStorage.currentProject.name);
        private readonly DPageBll dPageBll = new DPageBll();
        private readonly StorageImageBll storageImageBll = new StorageImageBll();
        private readonly DControlBll dControlBll = new DControlBll();
        private readonly TurnPictureImagesBll turnPictureImagesBll = new TurnPictureImagesBll();
        private readonly DControlAnimationBll dControlAnimationBll = new DControlAnimationBll();
        private readonly DControlEventBll dControlEventBll = new DControlEventBll();
        private readonly ScreenCfgBll screenCfgBll = new ScreenCfgBll();
        private readonly CfgUdpBll cfgUdpBll = new CfgUdpBll();
        private readonly CfgSerialPortBll cfgSerialPortBll = new CfgSerialPortBll();

        public PageTemplate(DPage dPage, TransitionPresenter mainFrame, PageQueryString pageQueryString)
        {
            this.dPage = dPage;
            this.mainFrame = mainFrame;
            // A null query string is replaced with an empty one, so the controls and CList always
            // get an object.
            this.pageQueryString = pageQueryString ?? new PageQueryString();
            pageCfg = PageWidthUtil.getPageCfg(dPage, App.localStorage.cfg);
            Width = pageCfg.screenWidth;
            Height = pageCfg.screenHeight;

            container = new Grid();
            // ClipToBounds hides any part of a control or animation that goes outside the page.
            container.ClipToBounds = true;
            if (dPage.backgroundImageId > 0)
            {
                container.Background = getImageBrush(dPage.backgroundImageId);
            }
            // The video is added before any control, so it sits behind them in the Grid's drawing
            // order.
            if (dPage.backgroundVideoId > 0)
            {
                container.Children.Add(new PageVideo(dPage, mqServer, projectPath));
            }
            Content = container;
            // insertToPage is created before the controls, and the click handlers of the controls
            // use it through this page.
            insertToPage = new InsertToPage(this);

            foreach (DControl dControl in dControlBll.getByPageId(dPage.id))
            {
                FrameworkElement element = createElement(dControl);
                // Unknown types, and frames whose linked page is missing, return null and are
                // skipped.
                if (element == null) continue;
                element.Width = dControl.width;
                element.Height = dControl.height;
                element.HorizontalAlignment = HorizontalAlignment.Left;
                element.VerticalAlignment = VerticalAlignment.Top;
                element.Margin = new Thickness(dControl.left, dControl.top, 0, 0);
                // The DControl is kept in Tag for code that later finds controls by their element.
                element.Tag = dControl;
                // Each element gets its own empty TransformGroup before loadAllAnimation runs on
                // it.
                element.RenderTransform = new TransformGroup();
                container.Children.Add(element);
                AnimationUtil.loadAllAnimation(element, dControl, dControlAnimationBll.getByDControlId(dControl.id), pageCfg);
            }
        }

        //控件类型见 db/showbox.sql 中 dControl 表的说明
        private FrameworkElement createElement(DControl dControl)
        {
            if (dControl.type == 1)
            {
                // The events are read when the button is clicked, not when the page is built.
                return createButton(dControl, (sender, e) => runEvents(dControl, sender, dControlEventBll.getByDControlId(dControl.id)));
            }
            else if (dControl.type == 2)
            {
                DPage framePage = dPageBll.get(dControl.linkToPageId);
                // A frame whose linkToPageId matches no page is left out.
                return framePage == null ? null : new CFrame(dControl, framePage, null);
            }
            else if (dControl.type == 3)
            {
                CList cList = new CList(dControl, pageQueryString);
                cList.CListItemEvent += (link, width, height, point, query, sender) =>
                    UDPTCPUtil.linkOrSendMessage(link, null, getScreenCfg(), this, mainFrame, sender, query);
                return cList;
            }
            else if (dControl.type == 4)
            {
                MarqueVertical marqueVertical = new MarqueVertical(dControl, false, getPictures(dControl), pageCfg, mqServer);
                // Clicks on marquee and star items run only the events tied to the clicked image,
                // through runItemEvents.
                marqueVertical.MarqueVerticalItemEvent += (dto, width, height, point, pageId, sender) => runItemEvents(dControl, dto, sender);
                return marqueVertical;
            }
            else if (dControl.type == 5)
            {
                StarAround starAround = new StarAround(dControl, getPictures(dControl), false, pageCfg, mqServer);
                starAround.StarAroundItemEvent += (dto, width, height, point, pageId, sender) => runItemEvents(dControl, dto, sender);
                return starAround;
            }
            else if (dControl.type == 6)
            {
                return new CPassTime(dControl, pageCfg);
            }
            else if (dControl.type == 7)
            {
                return createButton(dControl, (sender, e) => openExe(dControl));
            }
            // Types other than 1 to 7 produce no element.
            return null;
        }

        private Button createButton(DControl dControl, RoutedEventHandler click)
        {
            Button button = new Button();
            button.Content = dControl.content;
            // A storage id of 0 or less keeps the default button look.
            if (dControl.storageId > 0)
            {
                button.Background = getImageBrush(dControl.storageId);
                button.BorderThickness = new Thickness(0);
            }
            // Pressing scales the button to 95%, and releasing plays the sound and scales it back
            // to 100%.
            button.PreviewMouseLeftButtonDown += (sender, e) => CurrentProjectUtil.buttonScaleTo95(button);
            button.PreviewMouseLeftButtonUp += (sender, e) => CurrentProjectUtil.playButtonSoundAndScaleTo100(button);
            button.Click += click;
            return button;
        }

        /// <summary>
        /// 打开程序；需要时在程序目录中启动CloseApp，传入该程序的进程名，以便关闭它
        /// </summary>
        private void openExe(DControl dControl)
        {
            // A blank exePath does nothing.
            if (string.IsNullOrWhiteSpace(dControl.exePath)) return;
            // UseShellExecute lets the shell open the path, so it can be a program or a file with
            // an associated program.
            Process.Start(new ProcessStartInfo(dControl.exePath) { UseShellExecute = true });
            if (dControl.isShowCloseAppWhenOpenExe)
            {
                // CloseApp gets the process name without folder or extension:
                // "C:\\apps\\player.exe" becomes "player".
                Process.Start(AppDomain.CurrentDomain.BaseDirectory + "CloseApp.exe", Path.GetFileNameWithoutExtension(dControl.exePath));
            }
        }

        //控件的图片：存储图片加上项目路径，内置图片由控件设置
        private List<TurnPictureImagesDto> getPictures(DControl dControl)
        {
            List<TurnPictureImagesDto> list = turnPictureImagesBll.getByDControlId(dControl.id);
            foreach (TurnPictureImagesDto dto in list)
            {
                // Only stored images (id greater than 0) get the project path prefix. Built-in
                // images with negative ids keep their url as it is.
                if (dto.storageImageId > 0) dto.url = projectPath + dto.url;
            }
            return list;
        }

        //点击的图片是链接时，执行该项（turnPictureImagesId）的事件
        private void runItemEvents(DControl dControl, TurnPictureImagesDto dto, object sender)
        {
            // A click on an image that is not marked as a link does nothing.
            if (!dto.isLink) return;
            // Only the events whose turnPictureImagesId equals the clicked image's id are run.
            runEvents(dControl, sender, dControlEventBll.getByDControlId(dControl.id).FindAll(ev => ev.turnPictureImagesId == dto.id));
        }

        //本页面所在窗口的屏幕
        private ScreenCfg getScreenCfg()
        {
            Window window = Window.GetWindow(this);
            // The page must be hosted in a PreviewWindow or a MainWindow.
            return window is PreviewWindow ? ((PreviewWindow)window).screenCfg : ((MainWindow)window).screenCfg;
        }

        /// <summary>
        /// 控件的事件，每个屏幕一行：跳转或发送对内消息，再按设置对外发送messageCodeOut
        /// </summary>
        private void runEvents(DControl dControl, object sender, List<DControlEvent> dControlEventList)
        {
            // All screens are read once per click, and each event is matched to its target screen
            // by screenCfgId.
            List<ScreenCfg> screenCfgList = screenCfgBll.findAll();
            foreach (DControlEvent dControlEvent in dControlEventList)
            {
                ScreenCfg toScreenCfg = screenCfgList.Find(s => s.id == dControlEvent.screenCfgId);
                // An event whose screen no longer exists is skipped entirely, including its
                // outgoing message.
                if (toScreenCfg == null) continue;
                DControl link = DControlUtil.createFrom(dControl);
                // The event's target settings are set on the object createFrom returns, so each
                // event can link to its own page, dialog or frame.
                link.linkToPageId = dControlEvent.linkToPageId;
                link.isDialogLink = dControlEvent.isDialogLink;
                link.showInWhichCFrame = dControlEvent.showInWhichCFrame;
                UDPTCPUtil.linkOrSendMessage(link, dControlEvent.messageCode, toScreenCfg, this, mainFrame, sender);
                sendMessageOut(dControlEvent.messageCodeOut);
            }
        }

        private void sendMessageOut(string messageCodeOut)
        {
            // A blank outgoing code sends nothing.
            if (string.IsNullOrWhiteSpace(messageCodeOut)) return;
            CfgUdp cfgUdp = cfgUdpBll.get(1);
            // The UDP and serial settings both come from their row with id 1. When both are
            // enabled, the same code is sent over each.
            if (cfgUdp.isEnabled)
            {
                UDPUtil.sendMessageOut(new DControlUDP { ip = cfgUdp.ip, port = cfgUdp.port, isHex = cfgUdp.isHex, messageCode = messageCodeOut });
            }
            CfgSerialPort cfgSerialPort = cfgSerialPortBll.get(1);
            if (cfgSerialPort.isEnabled)
            {
                DControlSerialPort dControlSerialPort = new DControlSerialPort
                {
                    name = cfgSerialPort.name, baudRate = cfgSerialPort.baudRate, dataBit = cfgSerialPort.dataBit, parity = cfgSerialPort.parity,
                    stopBits = cfgSerialPort.stopBits, isHex = cfgSerialPort.isHex, messageCode = messageCodeOut
                };
                // getSerialPort takes the port from the shared list of opened ports in
                // LocalStorage.
                SerialPortUtil.sendOneMessage(SerialPortUtil.getSerialPort(App.localStorage.serialPortList, dControlSerialPort), dControlSerialPort);
            }
        }

        //存储的图片url相对于项目文件夹
        public ImageBrush getImageBrush(int storageImageId)
        {
            StorageImage storageImage = storageImageBll.get(storageImageId);
            // A missing image record gives a null brush, which leaves the background unset.
            if (storageImage == null) return null;
            // If the file is gone from the project folder, the default "image not found" picture
            // in the program folder is used.
            string url = FileUtil.notExistsShowDefault(projectPath + storageImage.url, AppDomain.CurrentDomain.BaseDirectory + Common.Data.Params.ImageNotExists);
            // Stretch.Fill fills the whole control without keeping the image's aspect ratio.
            return new ImageBrush(FileUtil.readImage(url)) { Stretch = Stretch.Fill };
        }
    }
}
