/*
 * Copies each field of a StorageVideo into a new StorageVideoDto, one assignment per field.
 */
using Model;
using Model.dto;

namespace Common.util
{
    public class StorageVideoUtil
    {
        public static StorageVideoDto convert(StorageVideo sv)
        {
            // sv must not be null; any StorageVideoDto field not assigned here keeps its default.
            StorageVideoDto dto = new StorageVideoDto();
            dto.id = sv.id;
            dto.origFilename = sv.origFilename;
            dto.url = sv.url;
            dto.size = sv.size;
            dto.ext = sv.ext;
            dto.createTime = sv.createTime;
            dto.duration = sv.duration;
            dto.storageImageId = sv.storageImageId;
            dto.folderId = sv.folderId;
            dto.idx = sv.idx;
            return dto;
        }
    }
}
