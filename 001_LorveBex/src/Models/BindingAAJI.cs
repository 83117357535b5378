/*
 * Response shapes that each pair an integer STATUS and a MESSAGE string with a payload: a list of
 * DataMetodeUjianAAJI entries, a KOTA string, four location strings, or an OFFICE string.
 */
using System.Collections.Generic;

namespace LorveBex.Models
{
	public class ModelMetodeUjianAAJI
	{
		public List<DataMetodeUjianAAJI> DATA { get; set; }

		public int STATUS { get; set; }

		public string MESSAGE { get; set; }
	}

	public class DataMetodeUjianAAJI
	{
		/// <summary>
		/// Each method carries DATAKOTAUJIAN as one string, not as a nested list.
		/// </summary>
		public string DATAKOTAUJIAN { get; set; }

		public int IDMETODE { get; set; }

		public string NAMAMETODE { get; set; }
	}

	public class ModelKota
	{
		public string KOTA { get; set; }

		public string MESSAGE { get; set; }

		public int STATUS { get; set; }
	}

	public class ModelLokasiUjian
	{
		public string BIAYAUJIAN { get; set; }

		public string JENISUJIAN { get; set; }

		public string KOTAUJIAN { get; set; }

		public string LOKASIUJIAN { get; set; }

		public string MESSAGE { get; set; }

		public int STATUS { get; set; }
	}

	public class ModelOffice
	{
		public string MESSAGE { get; set; }

		public string OFFICE { get; set; }

		public int STATUS { get; set; }
	}
}
