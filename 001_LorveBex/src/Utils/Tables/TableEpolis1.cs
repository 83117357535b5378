/*
 * Maps one sqlite-net table and also reads it: each instance holds a connection, and GetStaterKits
 * returns every stored row ordered by ID ascending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Xamarin.Forms;
using SQLite;

namespace LorveBex.Utils.Tables
{
    public class TableEPolis1
    {
        /// <summary>
        /// A field, not a property, so sqlite-net does not map it to a column.
        /// </summary>
        SQLiteConnection _connection;

        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string NOMEMBER { get; set; }

        public string NOPOLIS { get; set; }

        public string PATHFILE { get; set; }

        public int STATUS { get; set; }

        public string NOSPAJ { get; set; }

        public int ID_ARRAY { get; set; }

        public string NAMAFILE { get; set; }

        public int FLAGCONFIRM { get; set; }

        public DateTime TGLCONFIRM { get; set; }

        public int PRODUK { get; set; }

        public DateTime TGLISSUED { get; set; }

        public string TGLJATUHTEMPO { get; set; }


        /// <summary>
        /// sqlite-net builds each row it reads through this parameterless constructor, so every
        /// returned row also reads App.CARDatabase.Connection.
        /// </summary>
        public TableEPolis1()
        {
            _connection = App.CARDatabase.Connection;
        }

        public TableEPolis1(SQLiteConnection connection)
        {
            _connection = connection;
        }

        public IEnumerable<TableEPolis1> GetStaterKits()
        {
            var items = _connection.Table<TableEPolis1>();
            var param = Expression.Parameter(typeof(TableEPolis1), "t");
            var memberExp = Expression.Property(param, typeof(TableEPolis1).GetProperty("ID"));
            // Builds the key selector t => t.ID at run time; ToList then runs the query and loads
            // all rows into memory.
            var exp = Expression.Lambda<Func<TableEPolis1, int>>(memberExp, param);
            var events = items.OrderBy(exp).ToList();

            return events;
        }
    }
}
