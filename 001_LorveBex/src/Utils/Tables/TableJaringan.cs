/*
 * Stores one network member per row, keyed by an auto-incremented RECNUM rather than by
 * ID_ANGGOTA. Each row names its ID_PARENT_ANGGOTA and LEVEL_JARINGAN and carries four decimal
 * FPREMI values plus AAJI agent fields.
 */
using SQLite;

namespace LorveBex.Utils.Tables
{
    public class TableJaringan
    {
        [PrimaryKey, AutoIncrement]
        public int RECNUM { get; set; }

        public int LEVEL_JARINGAN { get; set; }

        public string ID_PARENT_ANGGOTA { get; set; }

        public string ID_ANGGOTA { get; set; }

        public string NAMA_ANGGOTA { get; set; }

        public decimal FPREMIGROUP { get; set; }

        public decimal FPREMIGROUPSYSTEM { get; set; }

        public decimal FPREMIPRIBADI { get; set; }

        public decimal FPREMIPRIBADISYSTEM { get; set; }

        public int STATUS { get; set; }

        public string SPONSOR { get; set; }

        public string STATUSMEMBER { get; set; }

        public string PERINGKAT { get; set; }

        public string BONUSPOSISI { get; set; }

        public string NOPOLIS { get; set; }

		/// <summary>
		/// Stored as given; nothing here counts downline rows.
		/// </summary>
		public int JUMLAHDOWNLINE { get; set; }

		// AAJI
		public string KODEAGEN { get; set; }

		public string NOLISENSI { get; set; }

		public string STATUSAGEN { get; set; }
	}
}
