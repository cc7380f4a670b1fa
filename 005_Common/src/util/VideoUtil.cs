/*
 * Formats a count of seconds as zero-padded minutes and seconds.
 */
using System;

namespace Common.util
{
    public class VideoUtil
    {
        /// <summary>
        /// 总秒数转化为分秒格式
        /// </summary>
        /// <param name="seconds"></param>
        /// <returns></returns>
        public static String duration2mmss(int seconds)
        {
            // Minutes are not wrapped into hours: 125 gives "02:05" and 3725 gives "62:05", and
            // minutes of 100 or more print all their digits.
            int mm = (int)(Math.Floor((double)seconds / 60));
            int ss = Convert.ToInt32(seconds % 60);
            
            string mms = mm.ToString();
            if (mm < 10)
            {
                mms = "0" + mm.ToString();
            }
            string ssse = ss.ToString();
            if (ss < 10)
            {
                ssse = "0" + ss.ToString();
            }
            return mms + ":" + ssse;
        }
    }
}
