/*
 * Builds a window for editing one control's events at a single video position, in seconds, with
 * one tab per screen configuration. The constructor takes the control from the element's Tag and
 * calls loadPageData, which reads any stored event for each screen and builds that tab's fields.
 * Each field's name ends with the screen id, so Submit_Button_Click can find it again and insert
 * or update one event per screen. The target page is chosen from a popup tree of pages. The tree
 * loads 15 child pages per level, and the pagination rows rebuild a level in place.
 */
using Bll;
using Model;
using Common.util;
using Model.dto;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace ShowBoxDesigner.ManageWin
{
    public partial class EditVideoPositionSecondsLinkToWindow : Window
    {
        DPageBll dPageBll = new DPageBll();
        DControlBll dControlBll = new DControlBll();
        ScreenCfgBll screenCfgBll = new ScreenCfgBll();
        DControlEventBll dControlEventBll = new DControlEventBll();
        /// <summary>
        /// The element whose Tag holds the control being edited; it is kept but only its Tag is
        /// read.
        /// </summary>
        private readonly FrameworkElement currElement;
        /// <summary>
        /// The control whose id, together with a screen id and videoPositionSeconds, identifies
        /// each stored event edited here.
        /// </summary>
        private readonly DControl currDControl;
        /// <summary>
        /// The video position the events belong to; the same value is used in every lookup and
        /// every save.
        /// </summary>
        private int videoPositionSeconds = 0;

        public EditVideoPositionSecondsLinkToWindow(FrameworkElement currElement, int videoPositionSeconds)
        {
            // Set before loadPageData runs, because every event lookup there uses it.
            this.videoPositionSeconds = videoPositionSeconds;
			// Must run before loadPageData, which adds the tab control to mainGrid, a XAML element
			// that exists only after this call.
			InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.currElement = currElement;
            // Precondition: the element's Tag must hold a DControl, since loadPageData reads
            // currDControl.id for every screen.
            this.currDControl = (DControl)currElement.Tag;

            //设置窗口数据【跳转页面设置】
            loadPageData();

            // Saving happens only through this button; the handler writes every tab and then
            // closes the window.
            Submit_Button.Click += Submit_Button_Click;
        }


        //其它非跳转页面控件的弹出框，点击窗口时候[关闭]
        void this_PreviewMouseDown(object sender, RoutedEventArgs e)
        {
            // Clicks inside the page tree also reach the container grid, because routed events
            // from popup content pass through the popup's parent. They are let through so the
            // popup stays open while a page is chosen.
            if (e.Source.GetType().Name == "TreeView")
            {
                return;
            }

            // The sender is the tab's container Grid, because this handler is attached only to
            // those grids in loadPageData.
            Grid mainGrid = (Grid)sender;

            //关闭现有的弹出框
            foreach (var currChildren in mainGrid.Children)
            {
                // Only popups are closed; each tab's grid holds one, the page selector added by
                // initTextbox_linkToPageId.
                if (currChildren is Popup)
                {
                    Popup popup = (Popup)currChildren;
                    popup.IsOpen = false;
                }
            }
        }

        ///////////////////////////////////////////////////////////////////////////////绘制页面跳转行为开始
        /// <summary>
        /// 窗口数据【跳转页面设置】
        /// </summary>
        void loadPageData()
        {
            // One tab is created per screen configuration; with none, the tab control is added
            // empty and Submit saves nothing.
            List<ScreenCfg> screenCfgs = screenCfgBll.findAll();
            TabControl pageTabControl = new TabControl();
            pageTabControl.Width = 900;
            pageTabControl.Height = 500;
            pageTabControl.TabStripPlacement = Dock.Top;
            pageTabControl.BorderThickness = new Thickness(0, 1, 0, 0);
            pageTabControl.Padding = new Thickness(0, 0, 0, 0);
            pageTabControl.HorizontalAlignment = HorizontalAlignment.Left;
            pageTabControl.VerticalAlignment = VerticalAlignment.Top;
            foreach (ScreenCfg screenCfg in screenCfgs)
            {
                // A null result means no event is stored yet for this control, screen and
                // position, so the tab shows defaults: no page, frame 0, unchecked box and empty
                // messages.
                DControlEvent dControlEvent = dControlEventBll.getByDControlIdScreenCfgIdVideoPositionSeconds(currDControl.id, screenCfg.id, videoPositionSeconds);

                TabItem tabItem = new TabItem();
                tabItem.Header = screenCfg.diyName;
                // Submit_Button_Click reads the screen id back from this Tag to build the field
                // names and the stored event.
                tabItem.Tag = screenCfg.id;
                tabItem.Padding = new Thickness(15,5,15,5);
                Grid containerGrid = new Grid();
                containerGrid.Background = Brushes.White;
                tabItem.Content = containerGrid;

                // Attached to the bubbling MouseDown despite the handler's name, so a click
                // anywhere on the tab closes an open page popup.
                containerGrid.MouseDown += this_PreviewMouseDown;

                int currLinkToPageId = 0;
                int currShowInWhichCFrame = 0;
                bool isDialogLink = false;
                string messageCode = "";
                string messageCodeOut = "";
                if (dControlEvent != null)
                {
                    currLinkToPageId = dControlEvent.linkToPageId;
                    currShowInWhichCFrame = dControlEvent.showInWhichCFrame;
                    isDialogLink = dControlEvent.isDialogLink;
                    messageCode = dControlEvent.messageCode;
                    messageCodeOut = dControlEvent.messageCodeOut;
                }

                #region 弹出框选择器 - 页面
                //(window1)textbox
                Label label1 = new Label();
                label1.Content = "请选择页面：";
                label1.Margin = new Thickness(0 + 127, 50, 0, 0);
                label1.Width = 110;
                label1.Height = 30;
                label1.HorizontalAlignment = HorizontalAlignment.Left;
                label1.VerticalAlignment = VerticalAlignment.Top;
                containerGrid.Children.Add(label1);
                TextBox textBox = new TextBox();
                // Field names are a prefix plus the screen id, for example "linkToPageId3" for
                // screen 3. Submit_Button_Click matches on exactly these strings.
                textBox.Name = "" + "linkToPageId" + screenCfg.id;
                textBox.Margin = new Thickness(0 + 135, 80, 0, 0);
                textBox.Width = 250;
                textBox.Height = 30;
                textBox.Padding = new Thickness(5);
                TextBlock.SetLineHeight(textBox, 30);
                // Read-only because the page is set only through the tree popup; the chosen page
                // id is kept in the Tag and the text is just its name.
                textBox.IsReadOnly = true;
                textBox.HorizontalAlignment = HorizontalAlignment.Left;
                textBox.VerticalAlignment = VerticalAlignment.Top;
                textBox.VerticalContentAlignment = VerticalAlignment.Center;
                containerGrid.Children.Add(textBox);


                CheckBox checkBox = new CheckBox();
                // Uses the same prefix-plus-screen-id naming, so Submit can read the dialog flag.
                checkBox.Name = "" + "isDialogLink" + screenCfg.id;
                checkBox.Margin = new Thickness(0 + 285 + 135, 90, 0, 0);
                checkBox.Content = "弹窗";
                checkBox.HorizontalAlignment = HorizontalAlignment.Left;
                checkBox.VerticalAlignment = VerticalAlignment.Top;
                containerGrid.Children.Add(checkBox);

                #region 绘制消息输入框
                Label label4 = new Label();
                label4.Content = "显示到此窗口：";
                label4.Margin = new Thickness(0 + 135, 130, 0, 0);
                label4.Width = 140;
                label4.Height = 30;
                label4.HorizontalAlignment = HorizontalAlignment.Left;
                label4.VerticalAlignment = VerticalAlignment.Top;
                containerGrid.Children.Add(label4);
                ComboBox comboBoxShowInWhichCFrame = new ComboBox();
                // The selected item's Tag, not its text, holds the frame value that is saved.
                comboBoxShowInWhichCFrame.Name = "" + "showInWhichCFrame" + screenCfg.id;
                comboBoxShowInWhichCFrame.Margin = new Thickness(0 + 135, 160, 0, 0);
                comboBoxShowInWhichCFrame.MinWidth = 200;
                comboBoxShowInWhichCFrame.Height = 30;
                comboBoxShowInWhichCFrame.HorizontalAlignment = HorizontalAlignment.Left;
                comboBoxShowInWhichCFrame.VerticalAlignment = VerticalAlignment.Top;
                comboBoxShowInWhichCFrame.VerticalContentAlignment = VerticalAlignment.Center;
                containerGrid.Children.Add(comboBoxShowInWhichCFrame);

                Label label3 = new Label();
                label3.Content = "对内发送消息：";
                label3.Margin = new Thickness(0 + 135, 210, 0, 0);
                label3.Width = 140;
                label3.Height = 30;
                label3.HorizontalAlignment = HorizontalAlignment.Left;
                label3.VerticalAlignment = VerticalAlignment.Top;
                containerGrid.Children.Add(label3);
                TextBox textBox3 = new TextBox();
                // Free text saved unchanged as messageCode; an empty box saves an empty string.
                textBox3.Name = "" + "messageCode" + screenCfg.id;
                textBox3.Margin = new Thickness(0 + 135, 240, 0, 0);
                textBox3.MinWidth = 200;
                textBox3.Height = 30;
                textBox3.HorizontalAlignment = HorizontalAlignment.Left;
                textBox3.VerticalAlignment = VerticalAlignment.Top;
                textBox3.VerticalContentAlignment = VerticalAlignment.Center;
                containerGrid.Children.Add(textBox3);

                Label label31 = new Label();
                label31.Content = "注：两个屏幕之间发送UDP消息；";
                label31.Margin = new Thickness(0 + 135, 270, 0, 0);
                label31.Height = 30;
                label31.Foreground = FontUtil.getFontColor("FF838282", "000000");
                label31.HorizontalAlignment = HorizontalAlignment.Left;
                label31.VerticalAlignment = VerticalAlignment.Top;
                containerGrid.Children.Add(label31);



                Label label5 = new Label();
                label5.Content = "对外发送消息：";
                label5.Margin = new Thickness(0 + 135, 310, 0, 0);
                label5.Width = 140;
                label5.Height = 30;
                label5.HorizontalAlignment = HorizontalAlignment.Left;
                label5.VerticalAlignment = VerticalAlignment.Top;
                containerGrid.Children.Add(label5);
                TextBox textBox5 = new TextBox();
                // Free text saved unchanged as messageCodeOut.
                textBox5.Name = "" + "messageCodeOut" + screenCfg.id;
                textBox5.Margin = new Thickness(0 + 135, 340, 0, 0);
                textBox5.MinWidth = 200;
                textBox5.Height = 30;
                textBox5.HorizontalAlignment = HorizontalAlignment.Left;
                textBox5.VerticalAlignment = VerticalAlignment.Top;
                textBox5.VerticalContentAlignment = VerticalAlignment.Center;
                containerGrid.Children.Add(textBox5);

                Label label41 = new Label();
                label41.Content = "注：向外部设备发送UDP消息，或串口消息；";
                label41.Margin = new Thickness(0 + 135, 370, 0, 0);
                label41.Height = 30;
                label41.Foreground = FontUtil.getFontColor("FF838282", "000000");
                label41.HorizontalAlignment = HorizontalAlignment.Left;
                label41.VerticalAlignment = VerticalAlignment.Top;
                label41.ToolTip = "设置-对外发送&接收串口消息；设置-对外发送UDP消息；";
                containerGrid.Children.Add(label41);
                #endregion
                #endregion
                //回显数据
                initTextbox_linkToPageId(containerGrid, textBox, currLinkToPageId);
                //绘制显示窗口下拉框
                initCombox_showInWhichCFrame(comboBoxShowInWhichCFrame, currShowInWhichCFrame);

                // The stored values are applied after the fields are built. The page box and frame
                // list are filled by the two init calls just above.
                checkBox.IsChecked = isDialogLink;
                textBox3.Text = messageCode;
                textBox5.Text = messageCodeOut;
                pageTabControl.Items.Add(tabItem);
            }

            // The tab control goes straight into mainGrid, where Submit_Button_Click later looks
            // for it.
            mainGrid.Children.Add(pageTabControl);
        }


        void Submit_Button_Click(object sender, RoutedEventArgs e)
        {
            // Only TabControl children are read; any other elements in mainGrid are skipped.
            foreach (FrameworkElement windowsUIElement in mainGrid.Children)
            {
                if (!(windowsUIElement is TabControl))
                {
                    continue;
                }
                TabControl tabControl = (TabControl)windowsUIElement;
                foreach (TabItem tabItem in tabControl.Items)//循环具体屏幕
                {
                    // The Tag was set from screenCfg.id in loadPageData, so this yields the id
                    // used in the field names.
                    int screenCfgId = Convert.ToInt32(tabItem.Tag);

                    //获取行为管理-跳转页面的数据
                    int linkToPageId = 0;
                    // These defaults are saved if a matching field is missing or has no value,
                    // such as a combo box with nothing selected.
                    int showInWhichCFrame = 0;
                    bool isDialogLink = false;
                    string messageCode = "";
                    string messageCodeOut = "";

                    Grid containerGrid = (Grid)tabItem.Content;
                    foreach (FrameworkElement windowsUIElement1 in containerGrid.Children)
                    {
                        // A field is found only by its full name, so a field from another screen's
                        // tab never matches here.
                        if (windowsUIElement1.Name == ("" + "linkToPageId" + screenCfgId))
                        {
                            TextBox textBox = (TextBox)windowsUIElement1;
                            object tag = textBox.Tag;
                            if (tag != null)
                            {
                                // The Tag is an int, set either by initTextbox_linkToPageId or
                                // from the chosen tree item; 0 means no page.
                                linkToPageId = (int)tag;
                            }
                        }

                        if (windowsUIElement1.Name == ("" + "showInWhichCFrame" + screenCfgId))
                        {
                            ComboBox combox = (ComboBox)windowsUIElement1;
                            // SelectedItem is null when no entry was preselected and the user
                            // chose none; showInWhichCFrame then stays 0.
                            ComboBoxItem combobBoxItem = (ComboBoxItem)combox.SelectedItem;
                            if (combobBoxItem != null)
                            {
                                showInWhichCFrame = (int)combobBoxItem.Tag;
                            }
                        }

                        if (windowsUIElement1.Name == ("" + "isDialogLink" + screenCfgId))
                        {
                            CheckBox checkBox = (CheckBox)windowsUIElement1;
                            isDialogLink = (bool)checkBox.IsChecked;
                        }

                        if (windowsUIElement1.Name == ("" + "messageCode" + screenCfgId))
                        {
                            TextBox textBox = (TextBox)windowsUIElement1;
                            messageCode = textBox.Text;
                        }

                        if (windowsUIElement1.Name == ("" + "messageCodeOut" + screenCfgId))
                        {
                            TextBox textBox = (TextBox)windowsUIElement1;
                            messageCodeOut = textBox.Text;
                        }
                    }

                    // The lookup is repeated at save time to decide between updating the existing
                    // row and inserting a new one.
                    DControlEvent dControlEvent = dControlEventBll.getByDControlIdScreenCfgIdVideoPositionSeconds(currDControl.id, screenCfgId, videoPositionSeconds);
                    if (dControlEvent != null)//更新
                    {
                        dControlEvent.linkToPageId = linkToPageId;
                        dControlEvent.showInWhichCFrame = showInWhichCFrame;
                        dControlEvent.isDialogLink = isDialogLink;
                        dControlEvent.messageCode = messageCode;
                        dControlEvent.videoPositionSeconds = videoPositionSeconds;
                        // This window always stores the event with isMouseDown false.
                        dControlEvent.isMouseDown = false;
                        dControlEvent.messageCodeOut = messageCodeOut;
                        dControlEventBll.update(dControlEvent);
                    }
                    else//添加
                    {
                        // A new event also gets the control and screen ids, which an existing row
                        // already carries.
                        dControlEvent = new DControlEvent();
                        dControlEvent.dControlId = currDControl.id;
                        dControlEvent.screenCfgId = screenCfgId;
                        dControlEvent.linkToPageId = linkToPageId;
                        dControlEvent.showInWhichCFrame = showInWhichCFrame;
                        dControlEvent.isDialogLink = isDialogLink;
                        dControlEvent.messageCode = messageCode;
                        dControlEvent.videoPositionSeconds = videoPositionSeconds;
                        dControlEvent.isMouseDown = false;
                        dControlEvent.messageCodeOut = messageCodeOut;
                        dControlEventBll.insert(dControlEvent);
                    }
                }
            }

            // Closes only after every tab of every screen has been written.
            Close();
        }

        //回显data-super-target-page-id选择器
        void initTextbox_linkToPageId(Grid grid, TextBox textBoxLinkToPageId, int currLinkToPageId)
        {
            // A positive id shows that page's name. Otherwise the box shows the placeholder and
            // Tag 0, which Submit saves as no page.
            if (currLinkToPageId > 0)
            {
                DPage currDPage = dPageBll.get(currLinkToPageId);
                // If the page is not found, the text stays null but the Tag keeps the id, so an
                // unchanged submit saves that id again.
                textBoxLinkToPageId.Text = currDPage?.name;
                textBoxLinkToPageId.Tag = currLinkToPageId;
            }
            else
            {
                textBoxLinkToPageId.Text = "-- 请选择 --";
                textBoxLinkToPageId.Tag = (int)0;
            }

            // Page id 1 is used as the root of the tree; its name and id are read below, so it
            // must exist.
            DPage rootDPage = dPageBll.get(1);

            //创建弹框
            Popup popup = new Popup();
            // The popup and tree are named after the text box, so each screen's tab gets distinct
            // names.
            popup.Name = "popup_" + textBoxLinkToPageId.Name;
            popup.AllowsTransparency = true;
            popup.IsOpen = false;
            popup.HorizontalAlignment = HorizontalAlignment.Left;
            popup.VerticalAlignment = VerticalAlignment.Top;
            popup.Margin = new Thickness(0);
            // RelativePoint places the popup at the offsets set when it opens, measured from the
            // text box.
            popup.Placement = PlacementMode.RelativePoint;
            grid.Children.Add(popup);
            TreeView treeView = new TreeView();
            treeView.Name = "treeview_" + textBoxLinkToPageId.Name;
            // Matches the text box width of 250, so the tree lines up under the box.
            treeView.Width = textBoxLinkToPageId.Width;
            // The lambda captures this tab's text box and popup, so each screen's tree writes only
            // to its own field.
            treeView.SelectedItemChanged += (sender1, e1) => treeView_SelectedItemChanged(sender1, textBoxLinkToPageId, popup);
            popup.Child = treeView;
            //请选择
            TreeViewItem treeViewItem_0 = new TreeViewItem();
            treeViewItem_0.IsExpanded = true;
            treeViewItem_0.Header = "-- 请选择 --";
            // Choosing this entry sets the box Tag to 0, which clears the page link.
            treeViewItem_0.Tag = (int)0;
            treeViewItem_0.Padding = new Thickness(5);
            treeView.Items.Add(treeViewItem_0);
            
            TreeViewItem treeViewItem = new TreeViewItem();
            treeViewItem.IsExpanded = true;
            treeViewItem.Header = rootDPage.name;
            treeViewItem.Tag = (int)rootDPage.id;
            treeViewItem.Padding = new Thickness(5);
            // Fills the whole tree recursively, showing the first page of children at every level.
            getTreeViewItemChildren(treeViewItem, 1);
            treeView.Items.Add(treeViewItem);

            // PreviewMouseDown still fires on a read-only box, so clicking it toggles the popup.
            textBoxLinkToPageId.PreviewMouseDown += (sender1, e1) => textBoxLinkToPageId_PreviewMouseDown(popup, treeView, textBoxLinkToPageId);
        }

        //打开data-super-target-page-id选择器
        void textBoxLinkToPageId_PreviewMouseDown(Popup popup, TreeView treeView, TextBox textBox)
        {
            bool isOpen = popup.IsOpen;
            // A second click on the box closes an open popup instead of opening it again.
            if (isOpen)
            {
                popup.IsOpen = false;
                return;
            }

            popup.PlacementTarget = textBox;
            double x = 0;
            // An offset equal to the box height (30) places the tree just below the box.
            double y = textBox.Height;
            popup.VerticalOffset = y;
            popup.HorizontalOffset = x;

            // The tree's Height is never set, so it is NaN (auto) and the popup sizes itself to
            // the tree.
            popup.Height = treeView.Height;
            popup.Width = treeView.Width;

            popup.IsOpen = true;
        }

        void treeView_SelectedItemChanged(object sender, TextBox textBox, Popup popup)
        {
            TreeView treeView = sender as TreeView;
            TreeViewItem selectedTreeViewItem = treeView.SelectedItem as TreeViewItem;
            // Selecting a pagination row gives a DockPanel, not a TreeViewItem, so nothing changes
            // and the popup stays open.
            if (selectedTreeViewItem == null)
            {
                return;
            }
            textBox.Text = selectedTreeViewItem.Header.ToString();
            // This Tag is the page id that Submit_Button_Click reads; the header is only shown.
            textBox.Tag = selectedTreeViewItem.Tag;
            popup.IsOpen = false;
        }

        //绘制页面分类树形列表
        TreeViewItem getTreeViewItemChildren(TreeViewItem currItem, int currPage)
        {
            // The item's Tag holds its page id, which becomes the parent id for the child query.
            int parentId = (int)currItem.Tag;
            int pageSize = 15;
            // Asks for one page of at most 15 child pages of parentId. A null result adds no
            // children and no pagination row.
            List<DPage> pages = dPageBll.getNextPage(currPage, pageSize, parentId, 2);
            if (pages == null)
            {
                return null;
            }

            foreach (DPage page in pages)
            {
                TreeViewItem item1 = new TreeViewItem();
                item1.Header = page.name;
                item1.Tag = (int)page.id;
                item1.Padding = new Thickness(5);
                item1.IsExpanded = true;
                currItem.Items.Add(item1);

                // Depth-first recursion: each child loads page 1 of its own children, so deep
                // trees issue one query per page shown.
                getTreeViewItemChildren(item1, 1);
            }

            // If, for example, the count comes back as 3, a pagination row reading "1/3" is added
            // as the item's last child.
            int pageCount = dPageBll.getPageCount(pageSize, parentId);
            if (pageCount > 1)
            {
                PaginationDto paginationDto = new PaginationDto();
                paginationDto.pageSize = pageSize;
                paginationDto.parentId = parentId;
                paginationDto.currPage = currPage;
                paginationDto.pageCount = pageCount;

                // A new DTO is built on each call, so a rebuilt level gets a fresh row showing the
                // new page.
                DockPanel pagination = createPagination(paginationDto);
                currItem.Items.Add(pagination);
            }

            return currItem;
        }

        //创建分页
        DockPanel createPagination(PaginationDto paginationDto)
        {

            DockPanel dockPanel = new DockPanel();
            // The handlers do not use this name; they find the page label by its name "PageNum".
            dockPanel.Name = "pagination";
            dockPanel.Margin = new Thickness(5, 0, 0, 0);

            Button button0 = new Button();
            button0.Name = "HomeButton";
            button0.Content = "首页";
            button0.Height = 30;
            button0.Background = Brushes.Transparent;
            button0.BorderThickness = new Thickness(0);
            button0.FontSize = 12;
            button0.Click += homeButton_Click;
            dockPanel.Children.Add(button0);

            Button button1 = new Button();
            button1.Name = "PreviousButton";
            button1.Content = "<";
            button1.Width = 20;
            button1.Height = 30;
            button1.Background = Brushes.Transparent;
            button1.BorderThickness = new Thickness(0);
            button1.FontSize = 16;
            button1.Padding = new Thickness(5, 0, 5, 0);
            button1.Click += previousButton_Click;
            dockPanel.Children.Add(button1);

            TextBlock textBlock = new TextBlock();
            textBlock.Name = "PageNum";
            // Shows the position as "current/total", for example "2/4".
            textBlock.Text = paginationDto.currPage + "/" + paginationDto.pageCount;
            textBlock.Padding = new Thickness(0, 0, 0, 0);
            textBlock.Height = 30;
            textBlock.FontSize = 12;
            textBlock.TextAlignment = TextAlignment.Center;
            textBlock.LineHeight = 24;
            textBlock.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
            textBlock.Margin = new Thickness(0, 0, 0, 0);
            // The DTO in this Tag carries the paging state that the four button handlers read
            // back.
            textBlock.Tag = paginationDto;
            // The label swallows mouse and touch presses, so clicking the page text neither
            // selects the tree item nor closes the popup.
            textBlock.PreviewMouseDown += pageNum_PreviewMouseDown;
            textBlock.PreviewTouchDown += pageNum_PreviewTouchDown;
            dockPanel.Children.Add(textBlock);

            Button button2 = new Button();
            button2.Name = "NextButton";
            button2.Content = ">";
            button2.Width = 20;
            button2.Height = 30;
            button2.Background = Brushes.Transparent;
            button2.BorderThickness = new Thickness(0);
            button2.FontSize = 16;
            button2.Padding = new Thickness(5, 0, 5, 0);
            button2.Click += nextButton_Click;
            dockPanel.Children.Add(button2);

            Button button3 = new Button();
            button3.Name = "LastButton";
            button3.Content = "尾页";
            button3.Height = 30;
            button3.Background = Brushes.Transparent;
            button3.BorderThickness = new Thickness(0);
            button3.FontSize = 12;
            button3.Click += lastButton_Click;
            dockPanel.Children.Add(button3);

            return dockPanel;
        }

        void pageNum_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            // Marking the preview as handled also marks the bubbling touch event handled, so the
            // tree item and grid ignore it.
            e.Handled = true;
        }

        void pageNum_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same effect for the mouse: the tree item and the grid's MouseDown handler do not act
            // on the click.
            e.Handled = true;
        }

        //点击末页按钮
        void lastButton_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            DockPanel dockPanel1 = (DockPanel)button.Parent;
            // The row is an item of the tree item, so its Parent is the level being paged.
            TreeViewItem currItem = (TreeViewItem)dockPanel1.Parent;

            TextBlock textBlock = FrameworkElementUtil.GetChildObject<TextBlock>(dockPanel1, "PageNum");
            PaginationDto paginationDto = (PaginationDto)textBlock.Tag;

            // The count is fetched again, so the last page reflects the current number of child
            // pages rather than the stored count.
            int pageCount = dPageBll.getPageCount(paginationDto.pageSize, paginationDto.parentId);
            int currPage = pageCount;
            paginationDto.currPage = currPage;
            textBlock.Tag = paginationDto;

            // Clears the whole level, pagination row included; the rebuild below adds the pages
            // and a new row.
            currItem.Items.Clear();
            List<DPage> pages = dPageBll.getNextPage(currPage, paginationDto.pageSize, paginationDto.parentId, 2);
            // If the refreshed count is 1 or less, the level comes back without a pagination row.
            getTreeViewItemChildren(currItem, currPage);//renew
        }

        //点击首页按钮
        void homeButton_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            DockPanel dockPanel1 = (DockPanel)button.Parent;
            TreeViewItem currItem = (TreeViewItem)dockPanel1.Parent;

            TextBlock textBlock = FrameworkElementUtil.GetChildObject<TextBlock>(dockPanel1, "PageNum");
            PaginationDto paginationDto = (PaginationDto)textBlock.Tag;

            // Always returns to page 1, whatever the current page.
            int currPage = 1;
            paginationDto.currPage = currPage;
            textBlock.Tag = paginationDto;

            currItem.Items.Clear();
            List<DPage> pages = dPageBll.getNextPage(currPage, paginationDto.pageSize, paginationDto.parentId, 2);
            getTreeViewItemChildren(currItem, currPage);//renew
        }

        //点击上一页按钮
        void previousButton_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            DockPanel dockPanel1 = (DockPanel)button.Parent;
            TreeViewItem currItem = (TreeViewItem)dockPanel1.Parent;

            TextBlock textBlock = FrameworkElementUtil.GetChildObject<TextBlock>(dockPanel1, "PageNum");
            PaginationDto paginationDto = (PaginationDto)textBlock.Tag;

            // For example, on page 1 this gives 0, which is clamped back to 1, so the level simply
            // reloads.
            int currPage = paginationDto.currPage - 1;
            if (currPage <= 0)
            {
                currPage = 1;
            }
            paginationDto.currPage = currPage;
            textBlock.Tag = paginationDto;

            currItem.Items.Clear();
            List<DPage> pages = dPageBll.getNextPage(currPage, paginationDto.pageSize, paginationDto.parentId, 2);
            getTreeViewItemChildren(currItem, currPage);//renew
        }

        //点击下一页按钮
        void nextButton_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            DockPanel dockPanel1 = (DockPanel)button.Parent;
            TreeViewItem currItem = (TreeViewItem)dockPanel1.Parent;

            TextBlock textBlock = FrameworkElementUtil.GetChildObject<TextBlock>(dockPanel1, "PageNum");
            PaginationDto paginationDto = (PaginationDto)textBlock.Tag;

            // For example, with a stored count of 3 on page 3, this gives 4, clamped to 3. The
            // clamp uses the count stored when the row was built.
            int currPage = paginationDto.currPage + 1;
            if (currPage > paginationDto.pageCount)
            {
                currPage = paginationDto.pageCount;
            }
            paginationDto.currPage = currPage;
            textBlock.Tag = paginationDto;

            currItem.Items.Clear();
            // Rebuilds the level at the new page, as the other paging handlers do.
            List<DPage> pages = dPageBll.getNextPage(currPage, paginationDto.pageSize, paginationDto.parentId, 2);
            getTreeViewItemChildren(currItem, currPage);//renew
        }
        ///////////////////////////////////////////////////////////////////////////////绘制页面跳转行为结束




        /// <summary>
        /// 初始化页面展示模式下拉框
        /// </summary>
        /// <param name="comboBoxShowInWhichCFrame"></param>
        /// <param name="currShowInWhichCFrame"></param>
        void initCombox_showInWhichCFrame(ComboBox comboBoxShowInWhichCFrame, int currShowInWhichCFrame) {
            // Every content frame becomes an option after the two fixed entries.
            List<DControl> cFrames = dControlBll.getAllCFrame();

            ComboBoxItem item0 = new ComboBoxItem();
            // Tag 0 is the default choice; Submit also saves 0 when nothing is selected.
            item0.Content = "-- 默认 --";
            item0.Tag = (int)0;
            if (currShowInWhichCFrame == 0)
            {
                item0.IsSelected = true;
            }
            comboBoxShowInWhichCFrame.Items.Add(item0);

            ComboBoxItem item_1 = new ComboBoxItem();
            item_1.Content = "主窗口";
            // Tag -1 stands for the main window and is kept apart from frame ids.
            item_1.Tag = (int)-1;
            if (currShowInWhichCFrame == -1)
            {
                item_1.IsSelected = true;
            }
            comboBoxShowInWhichCFrame.Items.Add(item_1);


            for (int i = 0; i < cFrames.Count; i++)
            {
                DControl cFrame = cFrames[i];
                ComboBoxItem item = new ComboBoxItem();
                item.Content = cFrame.content;
                item.Tag = cFrame.id;
                // If the stored value matches no option, for example a removed frame, nothing is
                // selected and saving stores 0.
                if (cFrame.id == currShowInWhichCFrame)
                {
                    item.IsSelected = true;
                }

                comboBoxShowInWhichCFrame.Items.Add(item);
            }
        }
    }
}
