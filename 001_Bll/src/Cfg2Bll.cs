/*
 * Reads a Cfg2 row by id, or null, and writes one back; update hands back its own argument and
 * drops the row count.
 */
using Dal;
using Model;

namespace Bll
{
    //注册信息，读写SQLiteHelper.connectionString_reg
    public class Cfg2Bll
    {
        private readonly Cfg2Dal cfg2Dal = new Cfg2Dal();

        public Cfg2 get(int id)
        {
            return cfg2Dal.get(id);
        }

        public Cfg2 update(Cfg2 cfg2)
        {
            cfg2Dal.update(cfg2);
            return cfg2;
        }
    }
}
