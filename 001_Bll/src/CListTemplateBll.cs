using Dal;
using Model.vo.Work;

namespace Bll
{
    public class CListTemplateBll
    {
        private readonly CListTemplateDal cListTemplateDal = new CListTemplateDal();

        ///<summary>
        ///列表控件的模版
        ///</summary>
        ///<param name = "dControlId">id of the CList control</param>
        public CListTemplate get(int dControlId)
        {
            return cListTemplateDal.get(dControlId);
        }
    }
}
