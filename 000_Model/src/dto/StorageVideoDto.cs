/*
 * Subclass of StorageVideo that declares no members of its own.
 */
using Model;

namespace Model.dto
{
    public class StorageVideoDto : StorageVideo
    {
    }
}
