/*
 * Lists every control of the frame type in id order, or the controls of one page ordered by idx
 * then id.
 */
using Dal;
using Model;
using System.Collections.Generic;

namespace Bll
{
    public class DControlBll
    {
        private readonly DControlDal dControlDal = new DControlDal();

        public List<DControl> getAllCFrame()
        {
            return dControlDal.getAllCFrame();
        }

        public List<DControl> getByPageId(int pageId)
        {
            return dControlDal.getByPageId(pageId);
        }
    }
}
