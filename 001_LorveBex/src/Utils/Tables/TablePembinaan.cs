/*
 * A sqlite-net row of USERID and REPORT that can also list its table: GetTableBonus returns every
 * TablePembinaan row, read through the connection from App.CARDatabase or the one passed in.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace LorveBex.Utils.Tables
{
    public class TablePembinaan
    {

        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string USERID { get; set; }
        public string REPORT { get; set; }

        SQLiteConnection _connection;

        public TablePembinaan()
        {
            _connection = App.CARDatabase.Connection;
        }

        public TablePembinaan(SQLiteConnection connection)
        {
            _connection = connection;
        }

        public IEnumerable<TablePembinaan> GetTableBonus()
        {
            return _connection.Table<TablePembinaan>().Select(t => t).ToList();
        }
    }
}
