/*
 * Looks up a big-screen setting row by id; null when no row matches.
 */
using Dal;
using Model;

namespace Bll
{
    public class CfgBigScreenBll
    {
        private readonly CfgBigScreenDal cfgBigScreenDal = new CfgBigScreenDal();

        public CfgBigScreen get(int id)
        {
            return cfgBigScreenDal.get(id);
        }
    }
}
