/*
 * Holds the dialog close button position read from cfgBigScreen.
 */
namespace Model
{
    public class CfgBigScreen
    {
        public int dialogCloseBtnPosition { get; set; }
    }
}
