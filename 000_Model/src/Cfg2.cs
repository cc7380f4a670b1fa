/*
 * Registration row of table Cfg2, read and updated by id through Cfg2Dal.
 */
namespace Model
{
    public class Cfg2
    {
        public int id { get; set; }
        public int sd { get; set; }
        public int cd { get; set; }
        public int ld { get; set; }
        public string rg1 { get; set; }
        public string validateCode { get; set; }
    }
}
