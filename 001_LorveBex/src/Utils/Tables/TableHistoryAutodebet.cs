/*
 * Stores autodebet history lines per NOPOLIS under an auto-incremented ID, with TANGGAL kept as a
 * string.
 */
using SQLite;

namespace LorveBex.Utils.Tables
{
    public class TableHistoryAutodebet
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string NOPOLIS { get; set; }
        public string TANGGAL { get; set; }
        public string STATUS { get; set; }
        public string KETERANGAN { get; set; }
    }
}
