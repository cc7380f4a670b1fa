/*
 * This user control shows one page of DPage records from a data source page as a vertical list of
 * item canvases, each laid out by the CListTemplate tied to the control's id. The constructor
 * wires the input handlers and loads the starting page. Paging methods change currPage and reload
 * through updateData and initList, with isLoading guarding re-entry and isLastPage stopping
 * forward paging after an empty page. Mouse drags scroll the ScrollViewer. A press and release
 * that moves no more than 10 px on an item counts as a tap: it sets the control's linkToPageId to
 * that item's id and raises CListItemEvent. The isSupportTouch flag keeps touch and mouse input
 * from handling the same gesture twice.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

using Model;
using Common.util;
using Bll;
using Common;
using Common.Data;
using Model.dto;
using Model.vo.Work;

namespace ShowBox.control
{
	/// <summary>
	/// CList.xaml 的交互逻辑
	/// </summary>
	public partial class CList : UserControl
	{

		public event CListItemHandler CListItemEvent;
		public delegate void CListItemHandler(DControl dControl, double width, double height, Point point, PageQueryString pageQueryString,object sender);
		/// <summary>
		/// Before invoking handlers, this copies currPage into pageQueryString, so subscribers
		/// receive the page currently shown; currItem, the tapped canvas, is passed as the sender
		/// argument.
		/// </summary>
		public void RaiseEvent(DControl dControl, double width, double height, Point point)
		{
			if (CListItemEvent != null)
			{
				pageQueryString.currPage = currPage;
				CListItemEvent(dControl, width, height, point, pageQueryString, currItem);
			}
		}
		private DControl currDControl = null;

		private int currPage = 1;

		/// <summary>
		/// This default is replaced in loadPageData when the control defines a positive pageSize.
		/// </summary>
		private int pageSize = 10;
		/// <summary>
		/// This is set by initList when a requested page comes back empty; gotoNextPage then stops
		/// advancing until a method that resets it is called.
		/// </summary>
		private bool isLastPage = false;

		/// <summary>
		/// This brackets each synchronous initList call, so paging requests that arrive mid-load
		/// are ignored.
		/// </summary>
		private bool isLoading = false;

		private DPageBll dPageBll = new DPageBll();
		private Bll.CListTemplateBll cListTemplateBll = new CListTemplateBll();

		private CListTemplate cListTemplate = null;

		private StorageImageBll storageImageBll = new StorageImageBll();

		private PageQueryString pageQueryString = null;

		private bool isMouseDown = false;
		private bool isMoving = false;
		/// <summary>
		/// offsetTop and startY are the scroll offset and pointer Y captured at press time; drag
		/// math is relative to them.
		/// </summary>
		private double offsetTop = 0.0;
		private double startY = 0.0;
		/// <summary>
		/// This is set by touch handlers; a mouse handler that sees it set treats its event as
		/// promoted from touch, clears the flag and ignores the event.
		/// </summary>
		private bool isSupportTouch = false;

		/// <summary>
		/// This is the canvas under the latest press; a release without movement turns it into a
		/// tap.
		/// </summary>
		private Canvas currItem = null;

		/// <summary>
		/// This is computed once per instance from the current project name; stored image urls are
		/// appended to it.
		/// </summary>
		private string fullProjectPath = FileUtil.getFullProjectPath(App.localStorage.currentProject.name);


		public CList(Model.DControl ctl, PageQueryString pageQueryString)
		{
			this.currDControl = ctl;
			this.pageQueryString = pageQueryString;
			InitializeComponent();
			this.loadPageData();
			this.Unloaded += new RoutedEventHandler(UserControl_UnLoaded);
		}
		/// <summary>
		/// This detaches every handler wired in loadPageData, then clears item canvases and
		/// resources when the control leaves the tree.
		/// </summary>
		private void UserControl_UnLoaded(object sender, RoutedEventArgs e)
		{
			Console.WriteLine("CList:UserControl_UnLoaded");
			this.Unloaded -= new RoutedEventHandler(UserControl_UnLoaded);
			mainScrollViewer.ManipulationBoundaryFeedback -= new EventHandler<ManipulationBoundaryFeedbackEventArgs>(mainScrollViewer_ManipulationBoundaryFeedback);
			mainScrollViewer.PreviewMouseDown -= new MouseButtonEventHandler(marque_scrollViewer_PreviewMouseDown);
			mainScrollViewer.PreviewMouseMove -= new MouseEventHandler(marque_scrollViewer_PreviewMouseMove);
			mainScrollViewer.PreviewMouseUp -= new MouseButtonEventHandler(marque_scrollViewer_PreviewMouseUp);

			mainScrollViewer.TouchDown -= new EventHandler<TouchEventArgs>(marque_scrollViewer_PreviewTouchDown);
			mainScrollViewer.TouchMove -= new EventHandler<TouchEventArgs>(marque_stackPanel_PreviewTouchMove);
			mainScrollViewer.TouchUp -= new EventHandler<TouchEventArgs>(marque_stackPanel_PreviewTouchUp);

			this.clearList();
			this.Resources.Clear();
		}

		private void clearList()
		{
			// For each item canvas, this releases the image source found by the "smallImage" name
			// set in initOne, detaches the per-item handlers attached there, and drops the
			// children.
			foreach (Canvas canvas in mainWrap.Children)
			{
				if (cListTemplate.isShowImage)
				{
					Image image = Common.util.FrameworkElementUtil.GetChildObject<Image>(canvas, "smallImage");
					if (image != null)
					{
						image.Source = null;
					}
				}
				canvas.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(templateCanvas_MouseLeftButtonDown);
				canvas.TouchDown -= new EventHandler<TouchEventArgs>(templateCanvas_PreviewTouchDown);
				canvas.Background = null;
				canvas.Children.Clear();
			}
			mainWrap.Children.Clear();
			GC.Collect();
		}
		public void gotoNextPage(PageQueryString pageQueryString)
		{
			// Forward paging is blocked while loading or after an empty page was hit.
			if (isLoading) return;
			if (isLastPage) return;
			currPage++;
			updateData(pageQueryString);
		}
		public void gotoPreviousPage(PageQueryString pageQueryString)
		{
			// isLastPage is cleared even if the call is then ignored because a load is running.
			isLastPage = false;
			if (isLoading) return;
			currPage--;
			// On page 1, currPage drops to 0 and is reset to 1 without reloading, so nothing is
			// redrawn.
			if (currPage <= 0)
			{
				currPage = 1;
			}
			else this.updateData(pageQueryString);
		}
		public void gotoHomePage(PageQueryString pageQueryString)
		{
			isLastPage = false;
			if (isLoading) return;
			currPage = 1;
			this.updateData(pageQueryString);
		}
		public void gotoLastPage(PageQueryString pageQueryString)
		{
			isLastPage = false;
			if (isLoading) return;
			// getPageCount never returns less than 1, so currPage stays valid even with no data.
			int count = this.getPageCount(pageQueryString);
			currPage = count;
			this.updateData(pageQueryString);
		}
		public string getPageNum(PageQueryString pageQueryString)
		{
			int pageCount = getPageCount(pageQueryString);
			// For example, page 3 of 7 gives "3/7".
			string result = currPage.ToString() + @"/" + pageCount.ToString();
			return result;
		}
		public void comboBoxChanged(PageQueryString pageQueryString)
		{
			isLastPage = false;
			if (isLoading) return;
			currPage = 1;
			// isSearch true makes initList clear and redraw even if the filtered page is empty.
			this.updateData(pageQueryString,true);
		}
		public void search(PageQueryString pageQueryString)
		{
			isLastPage = false;
			if (isLoading) return;
			currPage = 1;
			this.updateData(pageQueryString,true);
		}
		private int getPageCount(PageQueryString pageQueryString)
		{
			int count = 1;
			// Without a data source page, the count stays 1; a non-positive count from dPageBll is
			// also raised to 1.
			if (currDControl.dataSourcePageId > 0)
			{
				count = dPageBll.getPageCount(pageSize, currDControl.dataSourcePageId, pageQueryString);
			}
			if (count <= 0) count = 1;
			return count;
		}
		private void updateData(PageQueryString pageQueryString,bool isSearch=false)
		{
			// The query is stored before the template check, so a later load uses it even if this
			// call draws nothing.
			this.pageQueryString = pageQueryString;
			if (cListTemplate == null) return;
			isLoading = true;
			initList(isSearch);
			isLoading = false;
		}
		private void loadPageData()
		{
			mainScrollViewer.ManipulationBoundaryFeedback += new EventHandler<ManipulationBoundaryFeedbackEventArgs>(mainScrollViewer_ManipulationBoundaryFeedback);
			mainScrollViewer.PreviewMouseDown += new MouseButtonEventHandler(marque_scrollViewer_PreviewMouseDown);
			mainScrollViewer.PreviewMouseMove += new MouseEventHandler(marque_scrollViewer_PreviewMouseMove);
			mainScrollViewer.PreviewMouseUp += new MouseButtonEventHandler(marque_scrollViewer_PreviewMouseUp);
			mainScrollViewer.TouchDown += new EventHandler<TouchEventArgs>(marque_scrollViewer_PreviewTouchDown);
			mainScrollViewer.TouchMove += new EventHandler<TouchEventArgs>(marque_stackPanel_PreviewTouchMove);
			mainScrollViewer.TouchUp += new EventHandler<TouchEventArgs>(marque_stackPanel_PreviewTouchUp);
			// The starting page comes from the caller's query; values below 1 are clamped to 1.
			currPage = pageQueryString.currPage;
			if (currPage <= 0) currPage = 1;
			if (currDControl.pageSize > 0) pageSize = currDControl.pageSize;
			isLastPage = false;
			isLoading = false;
			cListTemplate = cListTemplateBll.get(currDControl.id);
			// Without a template for this control, nothing is drawn, and later updateData calls
			// also return early.
			if (cListTemplate == null) return;
			if (!isLoading && !isLastPage)
			{
				isLoading = true;
				initList(true);
				isLoading = false;
			}

		}
		private void mainScrollViewer_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
		{
			// Marking the boundary feedback as handled stops WPF from moving the window when a
			// touch pan reaches the scroll limit.
			e.Handled = true;
		}
		private void marque_scrollViewer_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (isSupportTouch)
			{
				isSupportTouch = false;
				return;
			}
			isMouseDown = false;
			if (!isMoving)
			{
				if (currItem != null)
				{
					// The Tag holds the DPage set in initOne.
					Object item = currItem.Tag;
					if (item == null) return;
					DPage dPage = (DPage)item;
					Point point = new Point(0, 0);
					try
					{
						// The control's own left/top is mapped through the item's position inside
						// this control, so the event gets a point near the tapped item; if the
						// item is no longer a descendant, the transform throws and the tap is
						// dropped.
						GeneralTransform gt = currItem.TransformToAncestor(this);
						point = gt.Transform(new Point(currDControl.left, currDControl.top));
					}
					catch (InvalidOperationException)
					{
						this.mainScrollViewer.ReleaseMouseCapture();
						return;
					}
					// linkToPageId is written before RaiseEvent, so handlers read the tapped
					// item's id from the control they receive.
					this.currDControl.linkToPageId = dPage.id;
					RaiseEvent(this.currDControl, cListTemplate.templateWidth, cListTemplate.templateHeight, point);
				}
			}
			//点过的项只用一次，之后点空白处不再跳转
			currItem = null;
			this.mainScrollViewer.ReleaseMouseCapture();
		}

		private void marque_scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (isSupportTouch)
			{
				isSupportTouch = false;
				return;
			}
			if (isMouseDown)
			{
				double y = e.GetPosition(this).Y;
				// Dragging upward gives a positive moveY and scrolls further down. For example,
				// offsetTop 100, startY 300 and y 250 give moveY 50 and scroll to 150.
				double moveY = (startY - y);
				Console.WriteLine("moveY:" + moveY.ToString());
				double toTop = moveY + offsetTop;
				// Once the pointer has moved more than 10 px, the gesture is a drag and the
				// release won't count as a tap.
				if (Math.Abs(moveY) > 10) isMoving = true;
				mainScrollViewer.ScrollToVerticalOffset(toTop);
			}
		}

		private void marque_scrollViewer_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (isSupportTouch)
			{
				isSupportTouch = false;
				return;
			}
			isMouseDown = true;
			isMoving = false;
			offsetTop = this.mainScrollViewer.VerticalOffset;
			this.startY = e.GetPosition(this).Y;
			// Capturing the mouse keeps move and up events coming even if the pointer leaves the
			// ScrollViewer.
			this.mainScrollViewer.CaptureMouse();
		}


		private void marque_stackPanel_PreviewTouchUp(object sender, TouchEventArgs e)
		{
			// Setting the flag here makes the mouse handlers ignore events promoted from this
			// touch.
			isSupportTouch = true;
			isMouseDown = false;
			if (!isMoving && currItem != null)
			{
				Object item = currItem.Tag;
				if (item == null) return;
				DPage dPage = (DPage)item;
				Point point = new Point(0, 0);
				try
				{
					GeneralTransform gt = currItem.TransformToAncestor(this);
					point = gt.Transform(new Point(currDControl.left, currDControl.top));
				}
				catch (InvalidOperationException)
				{
					this.mainScrollViewer.ReleaseTouchCapture(e.TouchDevice);
					return;
				}
				this.currDControl.linkToPageId = dPage.id;
				RaiseEvent(this.currDControl, cListTemplate.templateWidth, cListTemplate.templateHeight, point);
			}
			currItem = null;
			this.mainScrollViewer.ReleaseTouchCapture(e.TouchDevice);
			// Marking the event handled stops the touch from being processed further up the tree.
			e.Handled = true;
		}

		private void marque_stackPanel_PreviewTouchMove(object sender, TouchEventArgs e)
		{
			isSupportTouch = true;
			if (isMouseDown)
			{
				double y = e.GetTouchPoint(this).Position.Y;
				double moveY = (startY - y);
				double toTop = moveY + offsetTop;
				// Touch moves only decide whether the gesture passed the 10 px threshold; this
				// handler does no scrolling.
				if (Math.Abs(moveY) > 10) isMoving = true;
			}
		}

		private void marque_scrollViewer_PreviewTouchDown(object sender, TouchEventArgs e)
		{
			isSupportTouch = true;
			isMouseDown = true;
			isMoving = false;
			offsetTop = this.mainScrollViewer.VerticalOffset;
			this.startY = e.GetTouchPoint(this).Position.Y;
			// Touch capture keeps moves and the release routed to the ScrollViewer for this touch
			// device.
			this.mainScrollViewer.CaptureTouch(e.TouchDevice);
			e.Handled = true;
		}

		private void initList(bool isSearch) //加载数据
		{
			//获取模版背景图
			ImageBrush oneBg = null;
			// One brush is built per load and shared by every item canvas on the page.
			if (this.cListTemplate.templateBackgroundImageId > 0)
			{
				StorageImage oneTemplateBgImage = storageImageBll.get(cListTemplate.templateBackgroundImageId);
				if (oneTemplateBgImage != null)
				{
					oneBg = new ImageBrush
					{
						ImageSource = FileUtil.readImage(fullProjectPath + oneTemplateBgImage.url),
						Stretch = Stretch.Uniform
					};
				}
			}
			//获取当前分页的数据
			List<DPage> dPageList = null;
			if (currDControl.dataSourcePageId > 0)
			{
				// Items are fetched only when the control has a data source page.
				dPageList = dPageBll.getNextPage(currPage, pageSize, currDControl.dataSourcePageId,currDControl.orderByType, pageQueryString);
			}
			//如果当前页没有数据，则标记为最后一页
			if (dPageList == null || dPageList.Count == 0)
			{
				isLastPage = true;
				// When plain paging hits an empty page, currPage is rolled back and the current
				// items stay on screen. For example, moving from page 3 of 3 asks for page 4,
				// finds nothing, and returns to 3 without clearing. A search instead falls through
				// and clears the list.
				if (!isSearch)
				{
					currPage--;
					if (currPage <= 0) currPage = 1;
					return;
				}
				
			}
			clearList();
			// After an empty search, the list is left cleared.
			if (dPageList == null) return;
			//初始化界面
			foreach (DPage dPage in dPageList)
			{
				Canvas oneCanvas = this.initOne(dPage, oneBg);
				this.mainWrap.Children.Add(oneCanvas);
			}
			
		}

		private Canvas initOne(DPage dPage, ImageBrush oneBg)
		{
			Canvas oneCanvas = new Canvas();
			// Each canvas takes the template's size and clips its children to it.
			oneCanvas.Name = "templateCanvas";
			oneCanvas.Width = cListTemplate.templateWidth;
			oneCanvas.Height = cListTemplate.templateHeight;
			oneCanvas.Margin = new Thickness(0);
			oneCanvas.ClipToBounds = true;
			// The Tag carries the DPage to the tap handlers.
			oneCanvas.Tag = dPage;
			if (oneBg != null)
			{
				oneCanvas.Background = oneBg;
			}
			if (cListTemplate.isShowImage)
			{
				Image image = new Image();
				// clearList uses this name to find the image and release its source.
				image.Name = "smallImage";
				image.Width = cListTemplate.imageWidth;
				image.Height = cListTemplate.imageHeight;
				Canvas.SetLeft(image, cListTemplate.imageLeft);
				Canvas.SetTop(image, cListTemplate.imageTop);
				image.HorizontalAlignment = HorizontalAlignment.Center;
				image.VerticalAlignment = VerticalAlignment.Center;
				// The not-found image is used when the record has no image id; a stored path that
				// doesn't exist is replaced by the same file through notExistsShowDefault.
				string imageFile = AppDomain.CurrentDomain.BaseDirectory + Params.CListImageNotExists;
				if (dPage != null)
				{
					if (dPage.cListImageId > 0)
					{
						StorageImage storageImage = storageImageBll.get(dPage.cListImageId);
						imageFile = fullProjectPath + storageImage?.url;
						imageFile = FileUtil.notExistsShowDefault(imageFile, AppDomain.CurrentDomain.BaseDirectory + Params.CListImageNotExists);
					}
				}
				FileUtil.readImage2Image(image, imageFile, cListTemplate.imageWidth, Stretch.Fill);
				image.Focusable = false;
				// Z-order within an item is image 1, title 2, then date and description 3, so text
				// draws over the picture.
				Panel.SetZIndex(image, 1);
				oneCanvas.Children.Add(image);
			}
			if (cListTemplate.isShowTitle)
			{
				TextBlock textBlock = new TextBlock();
				textBlock.Name = "title";
				textBlock.HorizontalAlignment = HorizontalAlignment.Left;
				textBlock.VerticalAlignment = VerticalAlignment.Top;
				textBlock.Width = cListTemplate.titleWidth;
				textBlock.Height = cListTemplate.titleHeight;
				Canvas.SetLeft(textBlock, cListTemplate.titleLeft);
				Canvas.SetTop(textBlock, cListTemplate.titleTop);
				textBlock.Background = Brushes.Transparent;
				textBlock.Padding = new Thickness(0);
				textBlock.Margin = new Thickness(0);
				textBlock.TextWrapping = TextWrapping.Wrap;
				textBlock.Text = dPage.name;
				// Each FontUtil call gets the template's value and a second argument: size 24,
				// colour "000000", family 宋体 and line height 36.
				textBlock.FontSize = FontUtil.getFontSize(cListTemplate.titleFontSize, 24);
				textBlock.Foreground = FontUtil.getFontColor(cListTemplate.titleFontColor, "000000");
				textBlock.FontWeight = FontUtil.getFontWeight(cListTemplate.titleFontWeight);
				textBlock.TextAlignment = FontUtil.getFontTextAlignment(cListTemplate.titleFontTextAlignment);
				textBlock.FontFamily = FontUtil.getFontFamily(cListTemplate.titleFontFamily, "宋体");
				textBlock.LineHeight = FontUtil.getFontLineHeight(cListTemplate.titleFontLineHeight, 36);
				// BlockLineHeight makes every line use exactly LineHeight, so text lines up with
				// the template regardless of font metrics.
				textBlock.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
				Panel.SetZIndex(textBlock, 2);
				textBlock.Focusable = false;
				oneCanvas.Children.Add(textBlock);
			}
			if (cListTemplate.isShowDate)
			{
				TextBlock textBlock = new TextBlock();
				textBlock.Name = "date";
				textBlock.HorizontalAlignment = HorizontalAlignment.Left;
				textBlock.VerticalAlignment = VerticalAlignment.Top;
				Canvas.SetLeft(textBlock, cListTemplate.dateLeft);
				Canvas.SetTop(textBlock, cListTemplate.dateTop);
				textBlock.Width = cListTemplate.dateWidth;
				textBlock.Height = cListTemplate.dateHeight;
				textBlock.Background = Brushes.Transparent;
				textBlock.TextWrapping = TextWrapping.Wrap;
				textBlock.Text = dPage.cListDate;
				textBlock.FontSize = FontUtil.getFontSize(cListTemplate.dateFontSize, 24);
				textBlock.Foreground = FontUtil.getFontColor(cListTemplate.dateFontColor, "000000");
				textBlock.FontWeight = FontUtil.getFontWeight(cListTemplate.dateFontWeight);
				textBlock.TextAlignment = FontUtil.getFontTextAlignment(cListTemplate.dateFontTextAlignment);
				textBlock.FontFamily = FontUtil.getFontFamily(cListTemplate.dateFontFamily, "宋体");
				textBlock.LineHeight = FontUtil.getFontLineHeight(cListTemplate.dateFontLineHeight, 36);
				textBlock.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
				Panel.SetZIndex(textBlock, 3);
				textBlock.Focusable = false;
				oneCanvas.Children.Add(textBlock);
			}
			if (cListTemplate.isShowDescription)
			{
				TextBlock textBlock = new TextBlock();
				textBlock.Name = "description";
				textBlock.HorizontalAlignment = HorizontalAlignment.Left;
				textBlock.VerticalAlignment = VerticalAlignment.Top;
				Canvas.SetLeft(textBlock, cListTemplate.descriptionLeft);
				Canvas.SetTop(textBlock, cListTemplate.descriptionTop);
				textBlock.Width = cListTemplate.descriptionWidth;
				textBlock.Height = cListTemplate.descriptionHeight;
				textBlock.Background = Brushes.Transparent;
				textBlock.TextWrapping = TextWrapping.Wrap;
				textBlock.Text = dPage.cListDescription;
				textBlock.FontSize = FontUtil.getFontSize(cListTemplate.descriptionFontSize, 24);
				textBlock.Foreground = FontUtil.getFontColor(cListTemplate.descriptionFontColor, "000000");
				textBlock.FontWeight = FontUtil.getFontWeight(cListTemplate.descriptionFontWeight);
				textBlock.TextAlignment = FontUtil.getFontTextAlignment(cListTemplate.descriptionFontTextAlignment);
				textBlock.FontFamily = FontUtil.getFontFamily(cListTemplate.descriptionFontFamily, "宋体");
				textBlock.LineHeight = FontUtil.getFontLineHeight(cListTemplate.descriptionFontLineHeight, 36);
				textBlock.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
				Panel.SetZIndex(textBlock, 3);
				textBlock.Focusable = false;
				oneCanvas.Children.Add(textBlock);
			}
			// These per-item handlers only record which canvas was pressed; the ScrollViewer
			// handlers decide on release whether that was a tap.
			oneCanvas.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(templateCanvas_MouseLeftButtonDown);
			oneCanvas.TouchDown += new EventHandler<TouchEventArgs>(templateCanvas_PreviewTouchDown);
			return oneCanvas;
		}
		private void templateCanvas_PreviewTouchDown(object sender, TouchEventArgs e)
		{
			// The touch event reaches the canvas before it bubbles to the ScrollViewer's TouchDown
			// handler, which marks it handled.
			isSupportTouch = true;
			Canvas templateCanvas = (Canvas)sender;
			currItem = templateCanvas;
		}
		private void templateCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// A mouse press promoted from touch is skipped here, because currItem was already set
			// by the touch handler.
			if (isSupportTouch)
			{
				isSupportTouch = false;
				return;
			}
			Canvas templateCanvas = (Canvas)sender;
			currItem = templateCanvas;
		}
	}
}
