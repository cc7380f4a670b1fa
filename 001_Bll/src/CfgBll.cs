/*
 * Returns the cfg row with the given id, or null.
 */
using Dal;
using Model;

namespace Bll
{
    public class CfgBll
    {
        private readonly CfgDal cfgDal = new CfgDal();

        public Cfg get(int id)
        {
            return cfgDal.get(id);
        }
    }
}
