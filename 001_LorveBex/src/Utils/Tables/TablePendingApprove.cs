/*
 * Maps a SQLite-net row, keyed by an auto-increment ID, holding ID_STATERKIT, ID_SPAJ, a DATA
 * string, NAMA, an int PREMI and APPROVAL_TGL_PENDING as text.
 */
using SQLite;

namespace LorveBex.Utils.Tables
{
    public class TablePendingApprove
    {

        //NOTE : GAK WAJIB DIISI

        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string ID_STATERKIT { get; set; }
        public string ID_SPAJ { get; set; }
        public string DATA { get; set; }
        public string NAMA { get; set; }
        public int PREMI { get; set; }
        public string APPROVAL_TGL_PENDING { get; set; }
    }
}
