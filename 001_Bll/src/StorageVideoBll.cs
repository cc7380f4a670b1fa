/*
 * Looks up videos by id and steps cyclically through a video's folder; getPreviousVideo and
 * getNextVideo differ only in the step they pass to getVideoBeside.
 */
using Dal;
using Model;
using System.Collections.Generic;

namespace Bll
{
    public class StorageVideoBll
    {
        private readonly StorageVideoDal storageVideoDal = new StorageVideoDal();

        public StorageVideo get(int id)
        {
            return storageVideoDal.get(id);
        }

        ///<summary>
        ///同一文件夹中按idx顺序的上一个视频，第一个的上一个是最后一个；id不存在时为null
        ///</summary>
        public StorageVideo getPreviousVideo(int id)
        {
            return getVideoBeside(id, -1);
        }

        ///<summary>
        ///同一文件夹中按idx顺序的下一个视频，最后一个的下一个是第一个；id不存在时为null
        ///</summary>
        public StorageVideo getNextVideo(int id)
        {
            return getVideoBeside(id, 1);
        }

        private StorageVideo getVideoBeside(int id, int step)
        {
            StorageVideo current = storageVideoDal.get(id);
            if (current == null) return null;
            List<StorageVideo> list = storageVideoDal.getByFolderId(current.folderId);
            int index = list.FindIndex(v => v.id == id);
            // Adding list.Count keeps the sum non-negative for the modulo: with 3 videos, step -1
            // at index 0 gives (0-1+3)%3 = 2, and step 1 at index 2 gives 0.
            return list[(index + step + list.Count) % list.Count];
        }
    }
}
