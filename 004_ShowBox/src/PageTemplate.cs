using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Bll;
using Common;
using Common.MQ;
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
        public Grid container;
        public DPage dPage;
        public InsertToPage insertToPage;
        public MqServer mqServer = new MqServer();
        public Cfg pageCfg;
        //显示本页面的TransitionPresenter（窗口的或框架的）
        public TransitionPresenter mainFrame;
        public PageQueryString pageQueryString;

        private readonly string projectPath = FileUtil.getFullProjectPath(App.localStorage.currentProject.name);
        private readonly DPageBll dPageBll = new DPageBll();
        private readonly StorageImageBll storageImageBll = new StorageImageBll();
        private readonly DControlBll dControlBll = new DControlBll();
        private readonly DControlAnimationBll dControlAnimationBll = new DControlAnimationBll();
        private readonly DControlEventBll dControlEventBll = new DControlEventBll();
        private readonly ScreenCfgBll screenCfgBll = new ScreenCfgBll();
        private readonly CfgUdpBll cfgUdpBll = new CfgUdpBll();
        private readonly CfgSerialPortBll cfgSerialPortBll = new CfgSerialPortBll();

        public PageTemplate(DPage dPage, TransitionPresenter mainFrame, PageQueryString pageQueryString)
        {
            this.dPage = dPage;
            this.mainFrame = mainFrame;
            this.pageQueryString = pageQueryString ?? new PageQueryString();
            pageCfg = PageWidthUtil.getPageCfg(dPage, App.localStorage.cfg);
            Width = pageCfg.screenWidth;
            Height = pageCfg.screenHeight;

            container = new Grid();
            container.ClipToBounds = true;
            if (dPage.backgroundImageId > 0)
            {
                container.Background = getImageBrush(dPage.backgroundImageId);
            }
            Content = container;
            insertToPage = new InsertToPage(this);

            foreach (DControl dControl in dControlBll.getByPageId(dPage.id))
            {
                FrameworkElement element = createElement(dControl);
                if (element == null) continue;
                element.Width = dControl.width;
                element.Height = dControl.height;
                element.HorizontalAlignment = HorizontalAlignment.Left;
                element.VerticalAlignment = VerticalAlignment.Top;
                element.Margin = new Thickness(dControl.left, dControl.top, 0, 0);
                element.Tag = dControl;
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
                return createButton(dControl);
            }
            else if (dControl.type == 2)
            {
                DPage framePage = dPageBll.get(dControl.linkToPageId);
                return framePage == null ? null : new CFrame(dControl, framePage, null);
            }
            return null;
        }

        private Button createButton(DControl dControl)
        {
            Button button = new Button();
            button.Content = dControl.content;
            if (dControl.storageId > 0)
            {
                button.Background = getImageBrush(dControl.storageId);
                button.BorderThickness = new Thickness(0);
            }
            button.PreviewMouseLeftButtonDown += (sender, e) => CurrentProjectUtil.buttonScaleTo95(button);
            button.PreviewMouseLeftButtonUp += (sender, e) => CurrentProjectUtil.playButtonSoundAndScaleTo100(button);
            button.Click += (sender, e) => runEvents(dControl, button);
            return button;
        }

        /// <summary>
        /// 控件的事件，每个屏幕一行：跳转或发送对内消息，再按设置对外发送messageCodeOut
        /// </summary>
        private void runEvents(DControl dControl, object sender)
        {
            List<ScreenCfg> screenCfgList = screenCfgBll.findAll();
            foreach (DControlEvent dControlEvent in dControlEventBll.getByDControlId(dControl.id))
            {
                ScreenCfg toScreenCfg = screenCfgList.Find(s => s.id == dControlEvent.screenCfgId);
                if (toScreenCfg == null) continue;
                DControl link = DControlUtil.createFrom(dControl);
                link.linkToPageId = dControlEvent.linkToPageId;
                link.isDialogLink = dControlEvent.isDialogLink;
                link.showInWhichCFrame = dControlEvent.showInWhichCFrame;
                UDPTCPUtil.linkOrSendMessage(link, dControlEvent.messageCode, toScreenCfg, this, mainFrame, sender);
                sendMessageOut(dControlEvent.messageCodeOut);
            }
        }

        private void sendMessageOut(string messageCodeOut)
        {
            if (string.IsNullOrWhiteSpace(messageCodeOut)) return;
            CfgUdp cfgUdp = cfgUdpBll.get(1);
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
                SerialPortUtil.sendOneMessage(SerialPortUtil.getSerialPort(App.localStorage.serialPortList, dControlSerialPort), dControlSerialPort);
            }
        }

        //存储的图片url相对于项目文件夹
        public ImageBrush getImageBrush(int storageImageId)
        {
            StorageImage storageImage = storageImageBll.get(storageImageId);
            if (storageImage == null) return null;
            string url = FileUtil.notExistsShowDefault(projectPath + storageImage.url, AppDomain.CurrentDomain.BaseDirectory + Common.Data.Params.ImageNotExists);
            return new ImageBrush(FileUtil.readImage(url)) { Stretch = Stretch.Fill };
        }
    }
}
