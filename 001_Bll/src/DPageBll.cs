/*
 * Reads one page by id and pages through the children of parentId: getPageCount says how many
 * slices of pageSize exist and getNextPage returns one, so currPage should stay between 1 and that
 * count. Both pass pageQueryString on unchanged.
 */
using Dal;
using Model;
using Model.dto;
using System.Collections.Generic;

namespace Bll
{
    public class DPageBll
    {
        private readonly DPageDal dPageDal = new DPageDal();

        public DPage get(int id)
        {
            return dPageDal.get(id);
        }

        ///<summary>
        ///parentId的子页面中的第currPage页（从1开始）
        ///</summary>
        public List<DPage> getNextPage(int currPage, int pageSize, int parentId, int orderByType, PageQueryString pageQueryString = null)
        {
            return dPageDal.getNextPage(currPage, pageSize, parentId, orderByType, pageQueryString);
        }

        public int getPageCount(int pageSize, int parentId, PageQueryString pageQueryString = null)
        {
            return dPageDal.getPageCount(pageSize, parentId, pageQueryString);
        }
    }
}
