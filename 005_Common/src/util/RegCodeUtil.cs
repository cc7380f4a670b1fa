/*
 * Joins the four fields with underscores and hashes the result, so changing any field, or their
 * order, changes the code.
 */
using Model;

namespace Common.util
{
    /// <summary>
    /// 注册信息的校验码：由Cfg2的开始日、当前日、到期日和注册标识生成
    /// </summary>
    public class RegCodeUtil
    {
        public static string generateValidateCode(Cfg2 cfg2)
        {
            return Md5Util.generate(cfg2.rg1 + "_" + cfg2.sd + "_" + cfg2.cd + "_" + cfg2.ld);
        }
    }
}
