/*
 * Both methods rely on int.TryParse, so null, blank, decimal or out-of-range text all count as
 * invalid.
 */
namespace Common
{
    /// <summary>
    /// 文本转数字，无效文本得0
    /// </summary>
    public class DataUtil
    {
        public static int ToInt(string s)
        {
            int result;
            return int.TryParse(s, out result) ? result : 0;
        }

        /// <summary>
        /// Tells a genuine "0" apart from the 0 that ToInt returns for bad text.
        /// </summary>
        public static bool isInt(string s)
        {
            int result;
            return int.TryParse(s, out result);
        }
    }
}
