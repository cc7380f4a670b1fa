/*
 * One entrance animation of a control, listed per control in id order; durations and delays are
 * whole seconds.
 */
namespace Model
{
    public class DControlAnimation
    {
        public int type { get; set; }
        public int durationSeconds { get; set; }
        public int delaySeconds { get; set; }
        public bool isSameSpeed { get; set; }
        public int playTimes { get; set; }
        public bool isSameOpacity { get; set; }
    }
}
