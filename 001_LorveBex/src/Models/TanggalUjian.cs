/*
 * ModelTanggalUjian wraps a MESSAGE, an integer STATUS and a Jadwal list. Each entry pairs a
 * HARIUJIAN string with a DateTime TGLUJIAN.
 */
using System;
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class ModelTanggalUjian
	{
        public List<Models.ModelJadwal> Jadwal { get; set; }
        public string MESSAGE { get; set; }
        public int STATUS { get; set; }
	}

    public class ModelJadwal
    {
        public string HARIUJIAN { get; set; }
        public DateTime TGLUJIAN { get; set; }
    }
}
