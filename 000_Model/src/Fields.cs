/*
 * Plain data holder with five settable properties and no behaviour of its own.
 */
namespace Model
{
    public class Fields
    {
        public string name { get; set; }
        public string type { get; set; }
        public bool notnull { get; set; }
        public string dflt_value { get; set; }
        public bool pk { get; set; }
    }
}
