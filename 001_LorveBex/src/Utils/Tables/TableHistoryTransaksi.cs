/*
 * A sqlite-net row class that can also read its own table: each instance takes its connection
 * either from App.CARDatabase or from the caller, and GetTableHistoryTransaksis returns every
 * stored row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace LorveBex.Utils.Tables
{
    public class TableHistoryTransaksi
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string JENISINVESTASI { get; set; }
        public string JENISTRANSAKSI { get; set; }
        public decimal JUMLAHTRANSAKSI { get; set; }
        public decimal JUMLAHUNIT { get; set; }
        public decimal NAB { get; set; }
        public DateTime TANGGAL { get; set; }

        SQLiteConnection _connection;

        /// <summary>
        /// sqlite-net builds each loaded row through this constructor, so reading rows also touches
        /// App.CARDatabase.
        /// </summary>
        public TableHistoryTransaksi()
        {
            _connection = App.CARDatabase.Connection;
        }

        public TableHistoryTransaksi(SQLiteConnection connection)
        {
            _connection = connection;
        }

        public IEnumerable<TableHistoryTransaksi> GetTableHistoryTransaksis()
        {
            // Loads the whole table into a list; the Select is an identity projection.
            return _connection.Table<TableHistoryTransaksi>().Select(t => t).ToList();

        }
    }
}
