/*
 * Stores SPAJ rows keyed by an auto-incremented RECNUM; ID is an ordinary string column, so
 * nothing in the mapping makes it unique. All dates are strings and FLAG_MEDIA is the only
 * integer.
 */
using SQLite;

namespace LorveBex.Utils.Tables
{
	public class TableSPAJTambahan
	{
		[PrimaryKey, AutoIncrement]
		public int RECNUM { get; set; }

		public string ID { get; set; }

		public string KDAKSES { get; set; }

		public string LEADERID { get; set; }

		public string MESSAGE_SPAJ { get; set; }

		public string NOPOLIS { get; set; }

		public string NOSPAJ { get; set; }

		public string NOVA { get; set; }

		public string STATUS_SPAJ { get; set; }

		public string TGLAPPROVE { get; set; }

		public string TGLREQUEST { get; set; }

		public string TGL_SUBMIT_AKHIR { get; set; }

		public string TGL_SUBMIT_AWAL { get; set; }

		public int FLAG_MEDIA { get; set; }

		public string METODESPAJ { get; set; }
	}
}
