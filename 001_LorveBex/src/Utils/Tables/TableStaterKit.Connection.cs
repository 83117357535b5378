using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace LorveBex.Utils.Tables
{
    /// <summary>
    /// Starter kit records. The fields up to STATUS are marked as required and those after as
    /// optional, but nothing in the class enforces either.
    /// </summary>
    public partial class TableStaterKit
    {
        SQLiteConnection _connection;

        //NOTE : WAJIB DIISI
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        // NO_TRANSAKSI (decimal: SQLite-net stores it in a numeric column, so very precise values
        // may not round-trip exactly), ID_STATERKIT, ID_SPAJ, PIN_LOGIN, TGL_STATERKIT,
        // NAMA_BOOKING, ID_TUJUAN_TRANSFER and STATUS are in TableStaterKit.cs.
        public string DATA_DRAFT { get; set; }

        //NOTE : GAK WAJIB DIISI
        public string NO_VA { get; set; }
        public string MESSAGE_PENDING { get; set; }
        public int APPROVAL_AAJI { get; set; }
        public string NO_SPAJ_VALID { get; set; }
        public string TGL_PERTAMA_SUBMIT { get; set; }
        public int CLOSING_PERIOD { get; set; }
        public int FLAGEDIT { get; set; }
        public string TGLAPPROVE { get; set; }
        public string NOPOLIS { get; set; }
        public string TGL_SUBMIT_AWAL { get; set; }
        public string TGL_SUBMIT_AKHIR { get; set; }

        public int FLAG_MEDIA { get; set; }



        /// <summary>
        /// Also run by SQLite-net for each row it loads, so every row read binds to the shared App
        /// connection.
        /// </summary>
        public TableStaterKit()
        {
            _connection = App.CARDatabase.Connection;
        }

        public TableStaterKit(SQLiteConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Ordered by ID_STATERKIT as a string, so "10" sorts before "9".
        /// </summary>
        public IEnumerable<TableStaterKit> GetStaterKits()
        {
            return
              (from t in _connection.Table<TableStaterKit>()
               orderby t.ID_STATERKIT
               select t).ToList();
        }
    }
}
