/*
 * Lists the animations of one control, in ascending id order, straight from DControlAnimationDal.
 */
using Dal;
using Model;
using System.Collections.Generic;

namespace Bll
{
    public class DControlAnimationBll
    {
        private readonly DControlAnimationDal dControlAnimationDal = new DControlAnimationDal();

        public List<DControlAnimation> getByDControlId(int dControlId)
        {
            return dControlAnimationDal.getByDControlId(dControlId);
        }
    }
}
