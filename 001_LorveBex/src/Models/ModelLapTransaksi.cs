/*
 * Report values for one NOPOLIS, held as decimals and ints, with TGLNAB kept as a string rather
 * than a DateTime.
 */
namespace LorveBex.Models
{
    public class ModelLapTransaksi
    {
		public string NOPOLIS { get; set; }

		public decimal JUMLAHUNIT { get; set; }

		public decimal NAB { get; set; }

		public string TGLNAB { get; set; }

		public int STATUS { get; set; }

		public decimal TOTAL { get; set; }

		public decimal UP { get; set; }

		public decimal MANFAAT { get; set; }

		public int FLAGISTIKMAL { get; set; }
	}
}
