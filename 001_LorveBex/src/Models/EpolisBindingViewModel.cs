/*
 * BindingGetEPolis wraps a list of ModelEpolis rows, each tying NOMEMBER, NOPOLIS and NOSPAJ to a
 * file path and name, integer flags and dates.
 */
using System;
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class BindingGetEPolis
    {
		public List<ModelEpolis> Result { get; set; }
    }

    public class ModelEpolis
    {
		public string NOMEMBER { get; set; }

		public string NOPOLIS { get; set; }

		public string PATHFILE { get; set; }

		public int STATUS { get; set; }

		public string NOSPAJ { get; set; }

		public string NAMAFILE { get; set; }

		public int FLAGCONFIRM { get; set; }

		public DateTime TGLCONFIRM { get; set; }

		public int PRODUK { get; set; }

		public DateTime TGLISSUED { get; set; }

		/// <summary>
		/// TGLJATUHTEMPO is a string, unlike the DateTime dates beside it.
		/// </summary>
		public string TGLJATUHTEMPO { get; set; }
	}
}
