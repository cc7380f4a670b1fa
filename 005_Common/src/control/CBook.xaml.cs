/*
 * A WPF user control wraps a page-flipping Book, filling it with image paths, a sound player and
 * the starting sheet from a DControl, and passes on the book's sheet changes as "current/total"
 * page text. On load it subscribes to MqServer messages, so page-turn commands carrying another
 * control's id animate this book. On unload it unsubscribes, detaches the items and drops the book
 * reference, which the next load finds again by name and refills. updateElementAttr places, sizes,
 * fades and clips the control from a DControl and the screen size in the page configuration.
 */
using Common.Data;
using Common.MQ;
using Model;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using WpfBook;
using WpfBook.UndoRedo;

namespace Common.control
{
    /// <summary>
    /// CBook.xaml 的交互逻辑
    /// </summary>
    public partial class CBook : UserControl
    {
        public delegate void CurrentSheetIndexChangedHandler(string pageInfo);

        public event CurrentSheetIndexChangedHandler CurrentSheetIndexChangedEvent;
        /// <summary>
        /// Invokes the event only when a handler is attached; with no subscriber nothing happens.
        /// </summary>
        public void CurrentSheetIndexChangedRaiseEvent(string pageInfo)
        {
            if (CurrentSheetIndexChangedEvent != null)
            {
                CurrentSheetIndexChangedEvent(pageInfo);
            }
        }

        private DControl currDControl = null;
        private MqServer mqServer = null;
        private Cfg pageCfg = null;
        private bool isDesigner = true;
        private string[] images = null;
        private string bookAudioUrl = "";

        public CBook(DControl ctl,bool isDesigner, string[] images, MqServer mqServer, Cfg pageCfg, string bookAudioUrl)
        {
            this.InitializeComponent();
            this.currDControl = ctl;

            this.mqServer = mqServer;
            this.pageCfg = pageCfg;
            this.images = images;
            this.isDesigner = isDesigner;
            this.bookAudioUrl = bookAudioUrl;

            // Runs before Loaded, so it relies on myBook being available right after
            // InitializeComponent.
            this.loadPageData(images);
            this.SizeChanged += userControl1_SizeChanged;
            this.Loaded += this_Loaded;
            this.Unloaded += this_Unloaded;
        }

        
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            // Unloaded let the book go; loading again takes it back and refills it.
            if (this.myBook == null)
            {
                this.myBook = (Book)this.FindName("myBook");
                this.loadPageData(images);
                this.SizeChanged += userControl1_SizeChanged;
            }
            string pageInfo = getPageNum();

            CurrentSheetIndexChangedRaiseEvent(pageInfo);


            // Paired with the removal in this_Unloaded, so alternating load and unload cycles
            // leave one subscription.
            this.mqServer.sendMsgEvent += Client_ReceiveMsgEvent;
        }
        private void this_Unloaded(object sender, RoutedEventArgs e)
        {
            this.mqServer.sendMsgEvent -= Client_ReceiveMsgEvent;

            this.SizeChanged -= userControl1_SizeChanged;
            this.myBook.ItemsSource = null;
            this.myBook = null;
        }

        private void loadPageData(string[] images)
        {
            List<string> pages = new List<string>();
            // A null images array would throw here; an empty one gives a book with no pages.
            foreach (string page in images)
            {
                pages.Add(page);
            }

            this.myBook.ItemsSource = pages;
            // The starting sheet comes from the DControl, not from any earlier state of the book.
            this.myBook.CurrentSheetIndex = this.currDControl.currentSheetIndex;

            System.Media.SoundPlayer soundPlayer = new System.Media.SoundPlayer();
            soundPlayer.SoundLocation = this.bookAudioUrl;
            // Loads the audio in the background so building the book doesn't wait for it.
            soundPlayer.LoadAsync();

            this.myBook.BookSoundPlayer = soundPlayer;

            // In design mode the book is disabled, so pages can't be turned by the user.
            if (isDesigner)
            {
                this.myBook.IsEnabled = false;
            }

            // Removing before adding keeps exactly one handler even though Loaded and
            // updateElement call this method again.
            this.myBook.CurrentSheetIndexChangedEvent -= myBook_CurrentSheetIndexChangedEvent;
            this.myBook.CurrentSheetIndexChangedEvent += myBook_CurrentSheetIndexChangedEvent;
        }
        private void myBook_CurrentSheetIndexChangedEvent(string pageInfo)
        {
            CurrentSheetIndexChangedRaiseEvent(pageInfo);
        }

        public string getPageNum()
        {
            int total = myBook.Items.Count;
            // Each sheet shows two pages, so sheet index 2 gives page 5; with 10 items the text is
            // "5/10".
            int curr = myBook.CurrentSheetIndex * 2 + 1;

            string pageInfo = curr.ToString() + "/" + total.ToString();

            return pageInfo;
        }

        private void userControl1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Copies the Width and Height that updateElementAttr sets from the DControl.
            myBook.Width = this.Width;
            myBook.Height = this.Height;
        }

        public void updateElement(DControl dControl, bool isDesign, string[] images)
        {
            // Reloads from images only; the sheet index still comes from currDControl and the
            // design flag from the constructor.
            loadPageData(images);
        }
        private void Client_ReceiveMsgEvent(VideoControlMessage msg)
        {
            // A message carrying this control's own id is ignored.
            if (currDControl.id == msg.id) return;

            // BeginInvoke queues the page turn on the control's dispatcher, where the book can be
            // touched.
            this.Dispatcher.BeginInvoke(
            new Action(() =>
            {
                if (msg.message == "gotoPreviousPage")
                {
                    // Any message other than these two is ignored; both turns animate over 800 ms.
                    this.myBook.AnimateToPreviousPage(false, 800);
                }
                else if (msg.message == "gotoNextPage")
                {
                    this.myBook.AnimateToNextPage(false, 800);
                }
            }));
        }

        public void updateElementAttr(DControl dControl)
        {
            this.currDControl = dControl;
            this.myBook.CurrentSheetIndex = this.currDControl.currentSheetIndex;

            this.Width = dControl.width;
            this.Height = dControl.height;

            // The right and bottom margins fill the rest of the screen, e.g. screen width 1920,
            // left 100, width 800 gives right 1020.
            int right = pageCfg.screenWidth - currDControl.left - currDControl.width;
            int bottom = pageCfg.screenHeight - currDControl.top - currDControl.height;

            this.Margin = new Thickness(dControl.left, dControl.top, right, bottom);
            // Opacity is stored as 0–100, so 50 becomes 0.5.
            this.Opacity = dControl.opacity / 100d;
            if (currDControl.radius > 0)
            {
                // Clips the book to a rounded rectangle of the control's size; a radius of zero or
                // less removes the clip.
                myBook.Clip = new RectangleGeometry(new Rect(0, 0, currDControl.width, currDControl.height), currDControl.radius, currDControl.radius);
            }
            else
            {
                myBook.Clip = null;
            }
        }
    }
}
