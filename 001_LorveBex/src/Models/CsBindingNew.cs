/*
 * Same contact fields as CSBinding, but categories are flat: each DataKategorinew carries its own
 * cmsId, here a string, plus Site and ListName.
 */
using System.Collections.Generic;

namespace LorveBex.Models
{
	public class CSBindingNew
	{
		public string Email { get; set; }
		public string Err { get; set; }
		public string Hp { get; set; }
		public List<DataKategorinew> ListKategori { get; set; }
		public string Nama { get; set; }
		public string Status { get; set; }
	}

	public class DataKategorinew
	{
		public string NamaKategori { get; set; }
		public string cmsId { get; set; }
		public string Site { get; set; }
		public string ListName { get; set; }
	}
}
