/*
 * Carries toMessageCode from the cfgMessageTranslate row matched by message code.
 */
namespace Model
{
    public class CfgMessageTranslate
    {
        public string toMessageCode { get; set; }
    }
}
