/*
 * Returns a stored image by id through StorageImageDal.
 */
using Dal;
using Model;

namespace Bll
{
    public class StorageImageBll
    {
        private readonly StorageImageDal storageImageDal = new StorageImageDal();

        public StorageImage get(int id)
        {
            return storageImageDal.get(id);
        }
    }
}
