/*
 * Holds a short task status code and a page-loading flag.
 */
namespace Common.Data
{
    public class TaskInfo
    {
        public short taskStatus { get; set; }
        public bool isLoadPage { get; set; }

    }
}
