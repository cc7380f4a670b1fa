/*
 * Plays a page's background video from storage and lets video-control messages on the page's bus
 * drive playback, seeking, switching between stored videos, and volume. The constructor configures
 * the MediaElement, starts the stored video when the control is loaded, and subscribes to the bus.
 * On Unloaded it unsubscribes and closes the media. currVideoId holds the id of the last video
 * started, so previous and next lookups are relative to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Bll;
using Common;
using Common.Data;
using Common.MQ;
using Model;

namespace ShowBox.control
{
    /// <summary>
    /// 页面的背景视频，在页面控件之下；页面消息总线上的视频和音量代码控制它。
    /// videoForward/videoBack 前进、后退5秒，音量每次增减0.1。
    /// </summary>
    public class PageVideo : UserControl
    {
        private const double STEP_SECONDS = 5;
        private const double VOLUME_STEP = 0.1;
        private readonly MediaElement mediaElement = new MediaElement();
        private readonly StorageVideoBll storageVideoBll = new StorageVideoBll();
        private readonly MqServer mqServer;
        private readonly string projectPath;
        private int currVideoId;

        public PageVideo(DPage dPage, MqServer mqServer, string projectPath)
        {
            this.mqServer = mqServer;
            this.projectPath = projectPath;
            // Manual is required for the Play, Pause and Stop calls below to control the element;
            // in the other load modes WPF refuses them.
            mediaElement.LoadedBehavior = MediaState.Manual;
            mediaElement.Stretch = Stretch.Fill;
            mediaElement.IsMuted = dPage.isBackgroundVideoNoAudio;
            // When the repeat flag is set, the video loops by rewinding to zero and playing again;
            // otherwise it stays stopped at its end.
            mediaElement.MediaEnded += (sender, e) =>
            {
                if (!dPage.isRepeatBackgroundVideo) return;
                mediaElement.Position = TimeSpan.Zero;
                mediaElement.Play();
            };
            Content = mediaElement;
            Loaded += (sender, e) => playVideo(storageVideoBll.get(dPage.backgroundVideoId));
            // The subscription is made here in the constructor and removed only on Unloaded, so
            // the bus keeps a reference to this control until then.
            mqServer.sendMsgEvent += Client_ReceiveMsgEvent;
            Unloaded += (sender, e) =>
            {
                mqServer.sendMsgEvent -= Client_ReceiveMsgEvent;
                mediaElement.Close();
            };
        }

        private void playVideo(StorageVideo storageVideo)
        {
            // A null lookup leaves both the current source and currVideoId unchanged.
            if (storageVideo == null) return;
            currVideoId = storageVideo.id;
            // No separator is inserted, so projectPath and url must already join into a full path.
            mediaElement.Source = new Uri(projectPath + storageVideo.url);
            mediaElement.Play();
        }

        private void Client_ReceiveMsgEvent(VideoControlMessage msg)
        {
            string code = msg.message;
            // Codes are matched by prefix, in order, and the text after the prefix is the
            // argument. "gotoVideoPosition30" seeks to 30 s and "gotoVideo12" plays stored video
            // 12. gotoVideoPosition must be tested before gotoVideo, because both begin with
            // "gotoVideo". A non-numeric tail parses as 0, and codes that match no prefix are
            // ignored.
            if (code.StartsWith("playVideo")) mediaElement.Play();
            else if (code.StartsWith("pauseVideo")) mediaElement.Pause();
            else if (code.StartsWith("stopVideo")) mediaElement.Stop();
            else if (code.StartsWith("replayVideo"))
            {
                // Replay rewinds even if the video is playing.
                mediaElement.Position = TimeSpan.Zero;
                mediaElement.Play();
            }
            else if (code.StartsWith("videoForward")) mediaElement.Position += TimeSpan.FromSeconds(STEP_SECONDS);
            else if (code.StartsWith("videoBack")) mediaElement.Position -= TimeSpan.FromSeconds(STEP_SECONDS);
            else if (code.StartsWith("gotoVideoPosition")) mediaElement.Position = TimeSpan.FromSeconds(DataUtil.ToInt(code.Substring("gotoVideoPosition".Length)));
            else if (code.StartsWith("gotoVideo")) playVideo(storageVideoBll.get(DataUtil.ToInt(code.Substring("gotoVideo".Length))));
            else if (code.StartsWith("gotoPreviousVideo")) playVideo(storageVideoBll.getPreviousVideo(currVideoId));
            else if (code.StartsWith("gotoNextVideo")) playVideo(storageVideoBll.getNextVideo(currVideoId));
            else if (code.StartsWith("volumePlus") || code.StartsWith("volumeUp"))
            {
                // Raising the volume also unmutes so the change can be heard, and the result is
                // clamped to 1: for example, 0.95 becomes 1. Lowering the volume leaves mute as it
                // is and is clamped at 0.
                mediaElement.IsMuted = false;
                mediaElement.Volume = Math.Min(1, mediaElement.Volume + VOLUME_STEP);
            }
            else if (code.StartsWith("volumeMinus") || code.StartsWith("volumeDown")) mediaElement.Volume = Math.Max(0, mediaElement.Volume - VOLUME_STEP);
            else if (code.StartsWith("noAudio")) mediaElement.IsMuted = true;
        }
    }
}
