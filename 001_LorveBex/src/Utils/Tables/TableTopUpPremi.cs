/*
 * Stores top-up submissions per NO_POLIS under an auto-incremented ID, with amounts, percentages
 * and payment fields all kept as strings.
 */
using SQLite;
using System;

namespace LorveBex.Utils.Tables
{
    public class TableTopUpPremi
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string NO_PENGAJUAN { get; set; }
        public string NO_POLIS { get; set; }
        public string TGL_PENGAJUAN { get; set; }
        public string STATUS { get; set; }
        public string NO_PENGAJUAN_ASLI { get; set; }
        public string TGL_PENGAJUAN_ASLI { get; set; }
        /// <summary>
        /// A DateTime column beside the string TGL_PENGAJUAN_ASLI; nothing here keeps the two in
        /// step.
        /// </summary>
        public DateTime TGL_PENGAJUAN_ASLI_BGT { get; set; }
		public string SSOURCETOPUP { get; set; }
		public string FT0TFUAMT { get; set; }
		public string CLPROAMT { get; set; }
		public string CLPROPRCNT { get; set; }
		public string SPAYMENTSTAT { get; set; }
		public string DPAYMENTDATE { get; set; }
	}
}
