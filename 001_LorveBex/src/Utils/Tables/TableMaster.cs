/*
 * Stores TIPE, SCODE and SDESC string triples under an auto-incremented ID.
 */
using SQLite;

namespace LorveBex.Utils.Tables
{
    public class TableMaster
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string TIPE { get; set; }

        public string SCODE { get; set; }

        public string SDESC { get; set; }
    }
}
