using Dal;
using Model;

namespace Bll
{
    public class CfgUdpBll
    {
        private readonly CfgUdpDal cfgUdpDal = new CfgUdpDal();

        ///<summary>
        ///Get a CfgUdp by id
        ///</summary>
        ///<param name = "id">id of CfgUdp</param>
        ///<returns>CFG-UDP</returns>
        public CfgUdp get(int id)
        {
            // Passes the storage result straight through, with no check for a missing id.
            CfgUdp cfgUdp = cfgUdpDal.get(id);
            return cfgUdp;
        }

        ///<summary>
        /// update one CFG-UDP
        ///</summary>
        ///<param name = "cfgUdp">cfgUdp object</param>
        ///<returns>cfgUdp</returns>
        public CfgUdp update(CfgUdp cfgUdp)
        {
            int res = cfgUdpDal.update(cfgUdp);
            // Returns the caller's own object as passed in, not a copy reloaded from storage.
            return cfgUdp;
        }
    }
}
