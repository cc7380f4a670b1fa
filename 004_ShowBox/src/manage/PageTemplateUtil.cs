/*
 * Resolves which PageTemplate a display action targets. getScreenFirstPageTemplate picks the
 * top-level template shown by the window whose screenCfg id matches, and otherwise returns the
 * caller's template. getPageTemplateOfScreen then narrows that to a template hosted inside a
 * CFrame, either one named by id or the one owning the given mainFrame. seekPageTemplate does the
 * depth-first search through nested CFrames that both branches rely on.
 */
using System.Windows;
using Common.util;
using Common.Data;
using Common.Transitions;
using System.Windows.Controls;

namespace ShowBox.manage
{
    public class PageTemplateUtil
    {
        public static PageTemplate getScreenFirstPageTemplate(int screenCfgId, PageTemplate currPageTemplate)
        {

            // Windows are matched by runtime type name, so a window whose type has another name is
            // skipped. The first window in list order with a matching id wins.
            foreach (Window win in App.appWindowList)
            {

                string type = win.GetType().Name;

                if (type == "PreviewWindow")
                {

                    PreviewWindow preWin = (PreviewWindow)win;

                    if (preWin.screenCfg.id == screenCfgId)
                    {
                        return (PageTemplate)preWin.mainFrame.Content;
                    }
                    continue;

                }
                else if (type == "MainWindow")
                {

                    MainWindow mainWin = (MainWindow)win;

                    if (mainWin.screenCfg.id == screenCfgId)
                    {
                        return (PageTemplate)mainWin.mainFrame.Content;
                    }
                    continue;

                }

            }

            // Reached when no open window shows that screen.
            return currPageTemplate;
        }

        public static PageTemplate getPageTemplateOfScreen(PageTemplate screenFirstPageTemplate, int showInWhichCFrame, TransitionPresenter mainFrame)
        {

            PageTemplate currAppPageTemplate = screenFirstPageTemplate;

            // showInWhichCFrame selects the mode. -1 keeps the screen's top-level template, and a
            // positive value is a CFrame id. Any other value, such as 0 or another negative, falls
            // through to use the CFrame that owns mainFrame.
            if (showInWhichCFrame == -1)
            {
                return currAppPageTemplate;
            }
            else
            {

                #region specify a C_Frame ID

                if (showInWhichCFrame > 0)
                {
                    // Unlike the current-frame branch below, this returns null when no CFrame has
                    // that id.
                    return seekPageTemplate(screenFirstPageTemplate, showInWhichCFrame);
                }

                #endregion

                #region specify current c_frame

                object cfTag = mainFrame.Tag;
                if (cfTag == null || !(cfTag is CFrameTag))
                    return currAppPageTemplate;

                CFrameTag currentCFrameTag = (CFrameTag)cfTag;

                Model.DControl currDCFrame = currentCFrameTag.currDControl;
                // A missing control, or an id of zero or less, means mainFrame is not inside an
                // identifiable CFrame, so the top-level template is kept.
                if (currDCFrame == null || !(currDCFrame.id > 0))
                    return currAppPageTemplate;

                PageTemplate findPageTemplate = seekPageTemplate(screenFirstPageTemplate, currDCFrame.id);
                if (findPageTemplate != null)
                {
                    currAppPageTemplate = findPageTemplate;
                }
                return currAppPageTemplate;

                #endregion
            }
        }

        private static PageTemplate seekPageTemplate(PageTemplate appPageTemplate, int showInWhichCFrame)
        {

            PageTemplate findPageTemplate = null;

            // Only two kinds of direct child are examined: a CFrame placed directly in the
            // container, or a CFrame named frameDialog inside the canvas named frameDialogCanvas.
            foreach (FrameworkElement item in appPageTemplate.container.Children)
            {
                ShowBox.control.CFrame cframe = null;

                if (item is ShowBox.control.CFrame)
                {
                    cframe = (ShowBox.control.CFrame)item;
                }
                else if (item is Canvas && item.Name == "frameDialogCanvas")
                {
                    cframe = FrameworkElementUtil.GetChildObject<ShowBox.control.CFrame>(item, "frameDialog");
                }

                if (cframe != null)
                {

                    // Both casts require every found CFrame's mainFrame to carry a CFrameTag and
                    // to show a PageTemplate.
                    CFrameTag cfTag = (CFrameTag)cframe.mainFrame.Tag;

                    if (cfTag.currDControl.id == showInWhichCFrame)
                    {
                        findPageTemplate = (PageTemplate)cframe.mainFrame.Content;
                        break;
                    }
                    else
                    {

                        // On a mismatch the search descends into this frame's template before
                        // trying the next sibling. The search is therefore depth-first and returns
                        // the first match in child order.
                        PageTemplate pagetemp = (PageTemplate)cframe.mainFrame.Content;

                        //子模版
                        findPageTemplate = seekPageTemplate(pagetemp, showInWhichCFrame);
                        if (findPageTemplate != null)
                        {
                            break;
                        }
                    }

                }

            }

            return findPageTemplate;
        }

    }
}
