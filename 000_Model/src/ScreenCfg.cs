/*
 * A screen's display name, address and port, plus its WPF width and height as doubles.
 */
namespace Model
{
    public class ScreenCfg
    {
        public int id { get; set; }
        public string diyName { get; set; }
        public string ip { get; set; }
        public int port { get; set; }
        public double wpfScreenWidth { get; set; }
        public double wpfScreenHeight { get; set; }
    }
}
