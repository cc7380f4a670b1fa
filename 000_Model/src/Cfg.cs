/*
 * Holds screen width and height, on/off flags with storage file ids and URLs for button and
 * fly-screen audio, and a multi-screen communication mode number.
 */
namespace Model
{
    public class Cfg
    {
        public int screenWidth { get; set; }
        public int screenHeight { get; set; }
        public bool isButtonAudioEnabled { get; set; }
        public int buttonAudioStorageFileId { get; set; }
        public string buttonAudiouUrl { get; set; }
        public bool isFlyScreenAudioEnabled { get; set; }
        public int flyScreenAudioStorageFileId { get; set; }
        public string flyScreenAudioUrl { get; set; }
        public int manyScreenCommunicationMode { get; set; }
    }
}
