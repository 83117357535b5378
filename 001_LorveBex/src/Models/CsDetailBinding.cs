/*
 * Pairs a success flag with a list of entries, each holding a DateTime Tanggal and NoTiket, Tanya
 * and Jawab strings.
 */
using System;
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class CsDetailBindingViewModel
    {
        public bool Status { get; set; }
		public List<CsDetailViewModel> Result { get; set; }
    }
	public class CsDetailViewModel
	{
		public DateTime Tanggal { get; set; }
		public string NoTiket { get; set; }
		public string Tanya { get; set; }
		public string Jawab { get; set; }
	}
}
