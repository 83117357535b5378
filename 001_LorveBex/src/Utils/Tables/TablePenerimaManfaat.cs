/*
 * PenerimaManfaat maps one SQLite-net row per entry, tied to a TableDaftar record by matching
 * NOSPAJ; DetailPenerimaManfaat only wraps a list of them.
 */
using System.Collections.Generic;
using SQLite;

namespace LorveBex.Utils.Tables
{
    public class DetailPenerimaManfaat
    {
        public List<PenerimaManfaat> PENERIMA_MANFAAT { get; set; }
    }
    public class PenerimaManfaat
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string NOSPAJ { get; set; }
        public string NAMALENGKAP { get; set; }
        public string TEMPATLAHIR { get; set; }
        public string TANGGALLAHIR { get; set; }
        public int JENISKELAMIN { get; set; }
        public string HUBUNGAN { get; set; }
        public string HUBUNGAN_CODE { get; set; }
        /// <summary>
        /// BAGIAN is an int, so it can only hold whole numbers.
        /// </summary>
        public int BAGIAN { get; set; }
    }
}
