/*
 * Stores one submission per row under an auto-incremented ID: number and date, member and agent
 * identity, an address split into PROVINSI, KAB_KOTA, KECAMATAN, KELURAHAN, RT, RW and KODEPOS,
 * contact details, file references, status and social links.
 */
using SQLite;

namespace LorveBex.Utils.Tables
{
	public class TablePengkinianDataAgen
	{
		[PrimaryKey, AutoIncrement]
		public int ID { get; set; }

		public string TGLPENGAJUAN { get; set; }

		public string NOPENGAJUAN { get; set; }

		public string IDMEMBER { get; set; }

		public string KODEAGEN { get; set; }

		public string NAMAAGEN { get; set; }

		public string NIK { get; set; }

		public string ALAMAT { get; set; }

		public string PROVINSI { get; set; }

		/// <summary>
		/// A row can hold both PROVINSI and PROVINSI_CODE; nothing here keeps the two consistent.
		/// </summary>
		public string PROVINSI_CODE { get; set; }

		public string KAB_KOTA { get; set; }

		public string KECAMATAN { get; set; }

		public string KELURAHAN { get; set; }

		/// <summary>
		/// RT, RW and KODEPOS are strings, so leading zeros survive storage.
		/// </summary>
		public string RT { get; set; }

		public string RW { get; set; }

		public string KODEPOS { get; set; }

		public string HP { get; set; }

		public string EMAIL { get; set; }

		public string FILE_SPK { get; set; }

		public string STATUS_PENGAJUAN { get; set; }

		public string KETERANGAN { get; set; }

		public string FILE_FOTO { get; set; }

		public string MOTIVASI { get; set; }

		public string TWITTER { get; set; }

		public string INSTAGRAM { get; set; }

		public string FACEBOOK { get; set; }

		public string LAINNYA { get; set; }
	}
}
