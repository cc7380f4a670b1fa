/*
 * Table name and SQL text; the names match the tbl_name and sql columns of sqlite_master.
 */
namespace Model
{
    public class Tables
    {
        public string tbl_name { get; set; }
        public string sql { get; set; }
    }
}
