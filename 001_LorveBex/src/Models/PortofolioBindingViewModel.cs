/*
 * BindingGetPortofolio wraps a list of ModelPortofolio rows, which carry the same member, policy,
 * path, status and confirm fields as ModelEpolis, without NAMAFILE or the issue and due dates.
 */
using System;
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class BindingGetPortofolio
    {
		public List<ModelPortofolio> Result { get; set; }
    }

    public class ModelPortofolio
    {
		public string NOMEMBER { get; set; }

		public string NOPOLIS { get; set; }

		public string PATHFILE { get; set; }

		public int STATUS { get; set; }

		public string NOSPAJ { get; set; }

		public int FLAGCONFIRM { get; set; }

		public DateTime TGLCONFIRM { get; set; }

		public int PRODUK { get; set; }
	}
}
