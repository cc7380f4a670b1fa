/*
 * Holds the name of the current project record.
 */
namespace Model
{
    public class Myproject
    {
        public string name { get; set; }
    }
}
