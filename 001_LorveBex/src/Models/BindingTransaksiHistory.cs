/*
 * ModelHistoryTrans holds header values for one history, with decimal UP, MANFAAT, JUMLAHDANA and
 * unit balances, plus an array of ModelRincianTrans lines.
 */
using System;

namespace LorveBex.Models
{
    public class ModelHistoryTrans
    {
        public string ALAMATPP { get; set; }
        public string CARABAYARPREMI { get; set; }
        public ModelRincianTrans[] HISTORYTRANS { get; set; }
        public decimal JUMLAHDANA { get; set; }
        public decimal MANFAAT { get; set; }
        public string MASABAYARPREMI { get; set; }
        public string NAMAPP { get; set; }
        public string NAMATT { get; set; }
        /// <summary>
        /// Both unit balances are stored as given; nothing here derives them from the lines.
        /// </summary>
        public decimal SALDOAKHIRUNIT { get; set; }
        public decimal SALDOAWALUNIT { get; set; }
        public string STATUS { get; set; }
        public DateTime TANGGAL_MULAIPERTANGGUNGAN { get; set; }
        public decimal UP { get; set; }
    }

    /// <summary>
    /// Each line holds JENISINVESTASI and JENISTRANSAKSI strings, decimal JUMLAHTRANSAKSI,
    /// JUMLAHUNIT and NAB, and a DateTime.
    /// </summary>
    public class ModelRincianTrans
    {
        public string JENISINVESTASI { get; set; }
        public string JENISTRANSAKSI { get; set; }
        public decimal JUMLAHTRANSAKSI { get; set; }
        public decimal JUMLAHUNIT { get; set; }
        public decimal NAB { get; set; }
        public DateTime TANGGAL { get; set; }
    }
}
