/*
 * Finds the translation row for a message code through CfgMessageTranslateDal: the first matching
 * row, or null.
 */
using Dal;
using Model;

namespace Bll
{
    public class CfgMessageTranslateBll
    {
        private readonly CfgMessageTranslateDal cfgMessageTranslateDal = new CfgMessageTranslateDal();

        public CfgMessageTranslate getByMessageCode(string messageCode)
        {
            return cfgMessageTranslateDal.getByMessageCode(messageCode);
        }
    }
}
