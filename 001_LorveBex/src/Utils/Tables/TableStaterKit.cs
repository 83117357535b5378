using SQLite;
using System;

namespace LorveBex.Utils.Tables
{
    /// <summary>
    /// Local SQLite mirror of a starter kit record; rows are keyed by the auto-increment ID
    /// (TableStaterKit.Connection.cs), not by kit ID or transaction number.
    /// </summary>
    [Table("Tbl_StaterKit")]
    public partial class TableStaterKit
    {
        /// <summary>
        /// The order number; all kits of one purchase share it, so it is no key. The same
        /// ID_STATERKIT can appear in more than one row; lookups by ID take the first match.
        /// </summary>
        public decimal NO_TRANSAKSI { get; set; }

        public String ID_STATERKIT { get; set; }

        public String ID_SPAJ { get; set; }

        public String ID_ROLE_USER_GIVEN { get; set; }

        public String ID_ROLE_USER_RECEIVED { get; set; }

        public String NAMA_AGENT { get; set; }

        public String PIN_LOGIN { get; set; }

        public String ALAMAT_KANTOR { get; set; }

        public String DESKRIPSI { get; set; }

        public String USER_CREATED { get; set; }

        public DateTime DATE_CREATED { get; set; }

        public String USER_MODIFIED { get; set; }

        public DateTime DATE_MODIFIED { get; set; }

        public DateTime DATE_TIME { get; set; }

        public int PROMO { get; set; } //0 = Tidak, 1 = Ya

        public int STATUS { get; set; } // 0 = Stok, 1 = Booking, 2 = Draft, 3 = Submitted, 4 = Pending, 5 = Approve, 6 = Transfer

        public String TGL_BOOKING_STRING { get; set; }

        public DateTime TGL_BOOKING { get; set; }

        public String TGL_DRAFT_STRING { get; set; } 

        public DateTime TGL_DRAFT { get; set; }

        /// <summary>
        /// Stored as yyyy/MM/dd text, and list date filtering compares against exactly this format.
        /// </summary>
        public String TGL_STATERKIT { get; set; }

        /// <summary>
        /// This is emptied when a booking is cancelled, and the status goes back to 0.
        /// </summary>
        public String NAMA_BOOKING { get; set; }

        public String NAMA_TRANSFER { get; set; }

        public String ID_TUJUAN_TRANSFER { get; set; }
    }
}
