/*
 * Flat profile record whose fields are all strings except TANGGALLAHIR; numeric-looking values
 * such as JUMLAHTANGGUNG, PREMI, NOREK and NOHP stay strings, so leading zeros are kept and any
 * arithmetic needs parsing first.
 */
using System;

namespace LorveBex.Models
{
    public class ProfileBinding
    {
        public string AGAMA { get; set; }
        public string AHLIWARIS { get; set; }
        public string ALAMAT { get; set; }
        public string BANK { get; set; }
        public string EMAIL { get; set; }
        public string GENDER { get; set; }
        public string HUBUNGANAHLIWARIS { get; set; }
        public string JUMLAHTANGGUNG { get; set; }
        public string KETERANGAN { get; set; }
        public string NAMA { get; set; }
        public string NAMANPWP { get; set; }
        public string NAMAREK { get; set; }
        public string NOHP { get; set; }
        public string NOIDENTITAS { get; set; }
        public string NONPWP { get; set; }
        public string NOREK { get; set; }
        public string PREMI { get; set; }
        public string SPONSOR { get; set; }
        public string STATUS { get; set; }
        public string STATUSNIKAH { get; set; }

		/// <summary>
		/// The only non-string field; an unset value stays at DateTime.MinValue rather than null.
		/// </summary>
		public DateTime TANGGALLAHIR { get; set; }
        public string TEMPATLAHIR { get; set; }
        public string UPLINE { get; set; }
        public string CBICODE { get; set; }
    }
}
