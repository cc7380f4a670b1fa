/*
 * Handles navigation for one PageTemplate and the messages it receives. A link either replaces the
 * page inside the TransitionPresenter that shows it, or opens the linked page as a dialog that
 * zooms out from a point to the middle of the page. At most one dialog is open per InsertToPage.
 * Its canvases, the control that opened it and its start point are kept in fields so that
 * closeFrameDialog can animate it back. Received messages can come as a link or as a text code,
 * and the codes are sent to navigation, dialog, shutdown or the page's controls.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Bll;
using Common.Data;
using Common.Transitions;
using Common.util;
using Model;
using Model.dto;
using ShowBox.control;
using ShowBox.manage;
using ShowBox.util;

namespace ShowBox
{
    /// <summary>
    /// 页面的跳转、弹窗和收到的消息
    /// </summary>
    public class InsertToPage
    {
        /// <summary>
        /// The page this instance acts on. Its container holds the dialog, and its mqServer and
        /// pageCfg are used throughout.
        /// </summary>
        private readonly PageTemplate pageTemplate;
        private readonly DPageBll dPageBll = new DPageBll();
        private readonly CfgBigScreenBll cfgBigScreenBll = new CfgBigScreenBll();

        //打开的弹窗
        private Canvas frameDialogCanvas;
        private Border frameDialogBorder;
        private Canvas innerCanvas;
        private DControl dialogDControl;
        /// <summary>
        /// The dialog's start point, kept so the close animation can shrink the dialog back to
        /// where it came from.
        /// </summary>
        private double startTranslateX;
        private double startTranslateY;

        public InsertToPage(PageTemplate pageTemplate)
        {
            this.pageTemplate = pageTemplate;
        }

        /// <summary>
        /// 在显示本页面的TransitionPresenter中换成linkToPageId页面，切换效果取目标页面的pageSwitchType
        /// </summary>
        public void linkToPageWithPageSwitchType(DControl dControl, PageQueryString pageQueryString)
        {
            // A linkToPageId with no page does nothing, so the current page stays.
            DPage toDPage = dPageBll.get(dControl.linkToPageId);
            if (toDPage == null) return;
            TransitionPresenter presenter = pageTemplate.mainFrame;
            // The transition is set before Content is replaced, so the change uses the target
            // page's effect.
            presenter.Transition = PageSwitchTypeUtil.getInTransition(presenter, toDPage.pageSwitchType);
            presenter.Content = new PageTemplate(toDPage, presenter, pageQueryString);
        }

        /// <summary>
        /// 把linkToPageId页面作为弹窗打开：从点击的控件处放大到页面中间
        /// </summary>
        public void insertFrameDialog(DControl dControl, object sender)
        {
            DPage toDPage = dPageBll.get(dControl.linkToPageId);
            if (toDPage == null) return;
            // An open dialog is removed before the new one is built, so fields that still point at
            // it are not overwritten.
            if (frameDialogCanvas != null)
            {
                ShowFrameDialogUtil.deleteTheFrameDialogAnimation(frameDialogCanvas, frameDialogBorder, innerCanvas, dialogDControl, pageTemplate.container, pageTemplate.mqServer);
            }
            int parentWidth = pageTemplate.pageCfg.screenWidth;
            int parentHeight = pageTemplate.pageCfg.screenHeight;
            // The dialog's own size, from the target page and the parent screen size. It is used
            // below to scale and center it.
            Cfg dialogCfg = PageWidthUtil.getPageCfg(toDPage, parentWidth, parentHeight);

            frameDialogCanvas = new Canvas { Name = "frameDialogCanvas" };
            // Z-index 10001 puts the dialog canvas above the page's controls in the same
            // container.
            Panel.SetZIndex(frameDialogCanvas, 10001);
            frameDialogBorder = new Border { Width = parentWidth, Height = parentHeight, IsEnabled = false };
            // Half-transparent black (alpha 128) that covers the whole parent page behind the
            // dialog.
            frameDialogBorder.Background = new SolidColorBrush(Color.FromArgb(128, 0, 0, 0));
            frameDialogBorder.MouseLeftButtonUp += (s, e) => closeFrameDialog();
            frameDialogCanvas.Children.Add(frameDialogBorder);

            // The dialog grows out of the clicked element when it is in this window; otherwise (a
            // received link, or a click on another screen) it starts at its control's place.
            FrameworkElement element = sender as FrameworkElement;
            // With a null sender, which is how received links and message codes call this method,
            // the start point is the control's stored left and top.
            Point start = element != null && element.FindCommonVisualAncestor(pageTemplate.container) != null
                ? element.TranslatePoint(new Point(0, 0), pageTemplate.container) : new Point(dControl.left, dControl.top);
            startTranslateX = start.X;
            startTranslateY = start.Y;

            innerCanvas = new Canvas { Width = dialogCfg.screenWidth, Height = dialogCfg.screenHeight };
            TransformGroup transformGroup = new TransformGroup();
            // The starting scale shrinks the dialog to the control's size. A 200x100 control and a
            // 1000x500 dialog give 0.2 by 0.2, so the dialog starts out covering the control.
            transformGroup.Children.Add(new ScaleTransform(dControl.width / innerCanvas.Width, dControl.height / innerCanvas.Height));
            // Scale comes before Translate in the group, so the translation is in parent
            // coordinates and is not scaled.
            transformGroup.Children.Add(new TranslateTransform(start.X, start.Y));
            transformGroup.Children.Add(new RotateTransform());
            innerCanvas.RenderTransform = transformGroup;
            CFrame frameDialog = new CFrame(dControl, toDPage, null) { Name = "frameDialog", Width = innerCanvas.Width, Height = innerCanvas.Height };
            innerCanvas.Children.Add(frameDialog);

            // The close button's place comes from the dialog size, the parent size and the row
            // with id 1 of the big-screen config.
            Point closePosition = CloseButtonUtil.getCloseButtonPosition(dialogCfg, parentWidth, parentHeight, cfgBigScreenBll.get(1));
            Button closeButton = new Button { Content = "×", FontSize = 30, Width = 50, Height = 50 };
            Canvas.SetLeft(closeButton, closePosition.X);
            Canvas.SetTop(closeButton, closePosition.Y);
            closeButton.Click += (s, e) => closeFrameDialog();
            innerCanvas.Children.Add(closeButton);
            frameDialogCanvas.Children.Add(innerCanvas);
            pageTemplate.container.Children.Add(frameDialogCanvas);

            // Kept so that closing or replacing the dialog can work with the control that opened
            // it.
            dialogDControl = dControl;

            // The pauseScroll message names the control's id and goes through the page's mqServer.
            pageTemplate.mqServer.SendMsg(new VideoControlMessage(dControl.id, "pauseScroll"));
            ShowFrameDialogUtil.showAnimation(frameDialogBorder, innerCanvas, dControl,
                (parentWidth - innerCanvas.Width) / 2, (parentHeight - innerCanvas.Height) / 2, 1, 1);
        }

        public void closeFrameDialog()
        {
            // A second call while no dialog is open does nothing.
            if (frameDialogCanvas == null) return;
            ShowFrameDialogUtil.closeAnimation(frameDialogCanvas, frameDialogBorder, innerCanvas, dialogDControl, pageTemplate.container, startTranslateX, startTranslateY, pageTemplate.mqServer);
            // The field is cleared when the close animation starts, so a new insertFrameDialog
            // does not try to delete this dialog again.
            frameDialogCanvas = null;
        }

        /// <summary>
        /// 收到的消息（已按屏幕过滤）：其它电脑的跳转，或25种消息代码
        /// </summary>
        public void ReceiveMessageLinkTo(MessageDto messageDto, ScreenCfg screenCfg, PageTemplate pageTemplate)
        {
            // A message that carries a DControl is a link. One that does not carries a text code.
            DControl dControl = messageDto.dControl;
            if (dControl != null)
            {
                // A linkToPageId of 0 or less means there is nothing to open.
                if (!(dControl.linkToPageId > 0)) return;
                // The target is looked up from the screen's first page and the frame named by
                // showInWhichCFrame. It starts from the pageTemplate passed in, not from this
                // instance's own page.
                PageTemplate toPageTemplate = PageTemplateUtil.getPageTemplateOfScreen(
                    PageTemplateUtil.getScreenFirstPageTemplate(screenCfg.id, pageTemplate), dControl.showInWhichCFrame, pageTemplate.mainFrame);
                if (toPageTemplate == null) return;
                if (dControl.isDialogLink)
                    toPageTemplate.insertToPage.insertFrameDialog(dControl, null);
                else
                    toPageTemplate.insertToPage.linkToPageWithPageSwitchType(dControl, null);
                return;
            }

            string code = messageDto.messageCode;
            if (code == null) return;
            // "gotoPageDialog" is tested before "gotoPage" because "gotoPageDialog12" also starts
            // with "gotoPage" and would otherwise be read as a plain page link.
            if (code.StartsWith("gotoPageDialog"))
            {
                insertFrameDialog(codeLink(code, "gotoPageDialog"), null);
            }
            else if (code.StartsWith("gotoPage"))
            {
                linkToPageWithPageSwitchType(codeLink(code, "gotoPage"), null);
            }
            else if (code.StartsWith("closePageDialog"))
            {
                closeFrameDialog();
            }
            else if (code.StartsWith("computerShutDown"))
            {
                // The "/s /t 0" arguments to shutdown turn the computer off with no delay.
                Process.Start("shutdown", "/s /t 0");
            }
            else if (code.StartsWith("softShutDown"))
            {
                Application.Current.Shutdown();
            }
            else if (code.StartsWith("releaseScreenSaver"))
            {
                ScreenSaverUtil.WakeUp();
            }
            else
            {
                // Page-turn, image, scroll, video and volume codes go to the page's controls.
                this.pageTemplate.mqServer.SendMsg(new VideoControlMessage(0, code));
                foreach (UIElement child in this.pageTemplate.container.Children)
                {
                    CList cList = child as CList;
                    if (cList == null) continue;
                    // Only CList children respond to the two page-turn codes, and they use this
                    // page's query string.
                    if (code.StartsWith("gotoPreviousPage")) cList.gotoPreviousPage(this.pageTemplate.pageQueryString);
                    else if (code.StartsWith("gotoNextPage")) cList.gotoNextPage(this.pageTemplate.pageQueryString);
                }
            }
        }

        //消息代码带的页面id，如 gotoPage12；弹窗从页面中间打开
        private DControl codeLink(string code, string pre)
        {
            // Builds a link from a code such as "gotoPage12": Substring after "gotoPage" gives
            // "12", so linkToPageId is 12.
            DControl link = new DControl();
            link.linkToPageId = Common.DataUtil.ToInt(code.Substring(pre.Length));
            // With a null sender insertFrameDialog starts from left and top. On a 1920x1080 page
            // that is (960, 540), so the dialog opens from the middle.
            link.left = pageTemplate.pageCfg.screenWidth / 2;
            link.top = pageTemplate.pageCfg.screenHeight / 2;
            return link;
        }
    }
}
