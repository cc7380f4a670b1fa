/*
 * Hosts one page in its own TransitionPresenter and tags that presenter with a CFrameTag naming
 * the control it belongs to.
 */
using System.Windows.Controls;
using Common.Data;
using Common.Transitions;
using Model;
using Model.dto;

namespace ShowBox.control
{
    /// <summary>
    /// 框架控件：mainFrame中显示一个页面，链接可以指定显示到某个框架（showInWhichCFrame为框架控件的id）
    /// </summary>
    public class CFrame : UserControl
    {
        public TransitionPresenter mainFrame;

        public CFrame(DControl dControl, DPage dPage, PageQueryString pageQueryString)
        {
            mainFrame = new TransitionPresenter();
            mainFrame.Tag = new CFrameTag { currDControl = dControl };
            mainFrame.Content = new PageTemplate(dPage, mainFrame, pageQueryString);
            // The Viewbox scales the page to whatever size the frame control is given.
            Content = new Viewbox { Child = mainFrame };
        }
    }
}
