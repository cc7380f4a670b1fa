/*
 * A WPF element whose single visual child is a HostVisual. The HostVisual's content is drawn and
 * hosted by a VisualTarget on a separate STA thread with its own dispatcher, so decoding and
 * drawing stay off the UI thread. The constructor draws the initial image on one such thread. A
 * single later updateImage call shuts that thread's dispatcher down and draws the new image on a
 * fresh thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;
using System.Windows.Threading;

namespace Common.control
{
    public class DispatcherContainer2 : FrameworkElement
    {
        /// <summary>
        /// Created on a background thread and owned by that thread's dispatcher; the UI thread only
        /// holds the HostVisual.
        /// </summary>
        private VisualTarget _visualTarget;
        private HostVisual _hostVisual = new HostVisual();
        public bool isLoaded = false;
        public DispatcherContainer2(string url)
        {
            Thread thread = new Thread(() =>
            {
                _visualTarget = new VisualTarget(_hostVisual);
                DrawingVisual drawingVisual = new DrawingVisual();
                DrawingContext dc = drawingVisual.RenderOpen();
                using (dc)
                {
                    // An empty url leaves the drawing blank, but the target is still attached.
                    if (!string.IsNullOrEmpty(url))
                    {
                        // The path is taken relative to the application base directory, and the
                        // image is drawn into a fixed 323 by 222 rectangle.
                        ImageSource imgSrc = FileUtil.readImage2(System.AppDomain.CurrentDomain.BaseDirectory + url, 323);
                        dc.DrawImage(imgSrc, new Rect(0, 0, 323, 222));
                    }
                }
                ContainerVisual c1 = new ContainerVisual();
                c1.Children.Add(drawingVisual);
                _visualTarget.RootVisual = c1;
                // Run blocks this thread in a message loop, which keeps the target alive and
                // rendering until its dispatcher is shut down.
                System.Windows.Threading.Dispatcher.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            // A background thread, so its dispatcher loop does not keep the process alive at exit.
            thread.IsBackground = true;
            thread.Start();
        }

        public void clearImage()
        {
        }

        public void updateImage(string url,string guid)//只更新一次
        {
            // After the first call any further call returns at once, so the image can be replaced
            // only once per instance.
            if (isLoaded) return;
            isLoaded = true;
            Thread thread = new Thread(() => doThread(_visualTarget, _hostVisual, url, guid));
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        private void doThread(VisualTarget _visualTarget, HostVisual _hostVisual, string url, string guid)
        {
            // The host visual takes one target: the constructor's target is disposed on its own
            // thread, whose dispatcher then shuts down, before the new one is attached.
            _visualTarget.Dispatcher.Invoke(() => _visualTarget.Dispose());
            _visualTarget.Dispatcher.InvokeShutdown();
            _visualTarget = new VisualTarget(_hostVisual);
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext dc = drawingVisual.RenderOpen();
            using (dc)
            {
                ImageSource imgSrc = FileUtil.readImage2(System.AppDomain.CurrentDomain.BaseDirectory + url, 323);
                dc.DrawImage(imgSrc, new Rect(0, 0, 323, 222));
            }
            _visualTarget.RootVisual = drawingVisual;
            System.Windows.Threading.Dispatcher.Run();
            Console.WriteLine("guid" + guid + "__" + Thread.CurrentThread.ManagedThreadId);
        }

        protected override Visual GetVisualChild(int index)
        {
            // The index is not checked, because the host visual is the only child.
            return _hostVisual;
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return 1;
            }
        }
    }
}
