/*
 * Returns the current project record from MyprojectDal.
 */
using Dal;
using Model;

namespace Bll
{
    public class MyprojectBll
    {
        private readonly MyprojectDal myprojectDal = new MyprojectDal();

        public Myproject getCurrent()
        {
            return myprojectDal.getCurrent();
        }
    }
}
