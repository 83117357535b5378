/*
 * Stores transactions per NO_VA under an auto-incremented ID; NO_TRANSAKSI is decimal, and the
 * date is held both as a DateTime and as TGL_TRANSAKSI_STRING.
 */
using LorveBex.Models;
using SQLite;
using System;

namespace LorveBex.Utils.Tables
{
    public class TableTransaksiStaterKit
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string NO_VA { get; set; }
        public decimal NO_TRANSAKSI { get; set; }
        public int TOTAL { get; set; }
        public decimal HARGA { get; set; }
        public int STATUS { get; set; }
        public DateTime TGL_TRANSAKSI { get; set; }
        public string TGL_TRANSAKSI_STRING { get; set; }
    }
}
