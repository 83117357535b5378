/*
 * ModelDataSPAJTambahan wraps a string STATUS, a message and a list of ListDataSPAJTambahan rows.
 * Each row holds id, number and status text, four dates, an int FLAG_MEDIA and a METODESPAJ
 * string.
 */
using System;
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class ModelDataSPAJTambahan
    {
        public List<ListDataSPAJTambahan> DATASPAJTAMBAHAN { get; set; }
        public string MESSAGE { get; set; }
        public string STATUS { get; set; }
    }

    public class ListDataSPAJTambahan
    {
        public string ID { get; set; }
        public string KDAKSES { get; set; }
        public string LEADERID { get; set; }
        public string MESSAGE_SPAJ { get; set; }
        public string NOPOLIS { get; set; }
        public string NOSPAJ { get; set; }
        public string NOVA { get; set; }
        public string STATUS_SPAJ { get; set; }
        /// <summary>
        /// All four dates are non-nullable DateTime and read as DateTime.MinValue when not
        /// supplied.
        /// </summary>
        public DateTime TGLAPPROVE { get; set; }
        public DateTime TGLREQUEST { get; set; }
        public DateTime TGL_SUBMIT_AKHIR { get; set; }
        public DateTime TGL_SUBMIT_AWAL { get; set; }
        public int FLAG_MEDIA { get; set; }
        public string METODESPAJ { get; set; }
    }
}
