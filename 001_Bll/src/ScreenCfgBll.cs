/*
 * Returns every screen configuration through ScreenCfgDal.
 */
using Dal;
using Model;
using System.Collections.Generic;

namespace Bll
{
    public class ScreenCfgBll
    {
        private readonly ScreenCfgDal screenCfgDal = new ScreenCfgDal();

        public List<ScreenCfg> findAll()
        {
            return screenCfgDal.findAll();
        }
    }
}
