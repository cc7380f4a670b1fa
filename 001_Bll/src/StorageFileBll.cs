/*
 * Returns a stored file by id through StorageFileDal.
 */
using Dal;
using Model;

namespace Bll
{
    public class StorageFileBll
    {
        private readonly StorageFileDal storageFileDal = new StorageFileDal();

        public StorageFile get(int id)
        {
            return storageFileDal.get(id);
        }
    }
}
