/*
 * Wraps a string STATUS and MESSAGE around a list of entries. Each entry pairs a NOPOLIS with
 * TANGGAL, STATUS and KETERANGAN, all stored as strings.
 */
using System.Collections.Generic;

namespace LorveBex.Models
{
	public class ModelResHistoryADPolis
	{
        public string STATUS { get; set; }
        public string MESSAGE { get; set; }
	    public List<resListDataHistoryADPolis> DATA { get; set; }
	}

	public class resListDataHistoryADPolis
	{
		public string NOPOLIS { get; set; }
		public string TANGGAL { get; set; }
		public string STATUS { get; set; }
        public string KETERANGAN { get; set; }
	}
}
