/*
 * Picks the width or size a page uses, falling back to configured or parent values when the page
 * gives none. A value counts as set only when it is greater than zero, and getPageCfg replaces
 * width and height together, never one alone.
 */
using Model;

namespace Common.util
{
    public class PageWidthUtil
    {
        public static int getPageWidth(int pageWidth,int cfgWidth)
        {
            int width = pageWidth;
            // Zero or negative means unset: getPageWidth(0, 1920) and getPageWidth(-5, 1920) both
            // return 1920.
            if (!(width > 0))
                width = cfgWidth;
            return width;
        }
        public static Cfg getPageCfg(DPage dPage, Cfg appCfg)
        {
            Cfg ret = new Cfg();
            if(dPage != null)
            {
                ret.screenWidth = dPage.width;
                ret.screenHeight = dPage.height;

            }
            if(!(ret.screenWidth>0 && ret.screenHeight > 0))
            {
                ret.screenWidth = appCfg.screenWidth;
                ret.screenHeight = appCfg.screenHeight;
            }
            return ret;
        }

        public static Cfg getPageCfg(DPage linkToDPage, int parentPageWidth, int parentPageHeight)
        {
            Cfg ret = new Cfg();
            // linkToDPage is read without a null check, so it must not be null.
            ret.screenWidth = linkToDPage.width;
            ret.screenHeight = linkToDPage.height;

            if (!(ret.screenWidth > 0 && ret.screenHeight > 0))
            {
                ret.screenWidth = parentPageWidth;
                ret.screenHeight = parentPageHeight;
            }
            return ret;
        }
    }
}
