/*
 * Defines the row shape of one sqlite-net table, whose ID is assigned by the database on insert
 * through auto-increment.
 */
using SQLite;

namespace LorveBex.Utils.Tables
{
    public class TableAgent
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int STATUS { get; set; }

        public string KODEAGENT { get; set; }
        public string NAMAAGENT { get; set; }
        public string NOIDAGENT { get; set; }
        public string NOLISENSI { get; set; }
    }
}
