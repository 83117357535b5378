/*
 * Maps one SQLite-net row holding USERID, BULAN, TAHUN and REPORT beside an auto-increment ID, and
 * lets an instance read every row through the connection it holds.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace LorveBex.Utils.Tables
{
    public class TableBonus
    {
        //NOTE : WAJIB DIISI

        SQLiteConnection _connection;

        [PrimaryKey, AutoIncrement]

        public int ID { get; set; }
        public string USERID { get; set; }
        public int BULAN { get; set; }
        public int TAHUN { get; set; }
        public string REPORT { get; set; }

        public TableBonus()
        {
            _connection = App.CARDatabase.Connection;
        }

        public TableBonus(SQLiteConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Reads every row with no filter; ToList runs the query at once, and each returned row is
        /// built with the parameterless constructor.
        /// </summary>
        public IEnumerable<TableBonus> GetTableBonus()
        {
            return
              (from t in _connection.Table<TableBonus>()
               select t).ToList();
        }
    }
}
