/*
 * A sqlite-net user row that can also read its own table: GetUsers returns every Users row through
 * the connection given to the constructor, while IsSFS lives only in memory.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace LorveBex.Utils.Tables
{
    public class Users
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string USERID { get; set; }
        public string PASSWORD { get; set; }
        public string NAMA_AGEN { get; set; }
        public string TOKEN { get; set; }
        public string TGL_JOIN { get; set; }
        public int AKSES_USER { get; set; }
        public string KODE_REFENENSI { get; set; }
        public string NAMA_REFERENSI { get; set; }
        public string KODE_AGEN { get; set; }
        // AAJI
        public string KODE_AGEN_AAJI { get; set; }
		public string NAMA_AGEN_AAJI { get; set; }
		public string KODE_LISENSI_AAJI { get; set; }

        public string VERSION { get; set; }

        public string NOPOLIS { get; set; }

        public string STATUSAAJI { get; set; }

        public string EXPIREDLISENSI { get; set; }
        public string NOLISENSISYARIAH { get; set; }
        public string EXPIREDLISENSISYARIAH { get; set; }

        public string NOPOLIS_FORTOPUP { get; set; }

        /// <summary>
        /// Ignore keeps IsSFS out of the table, so its value is lost when a row is saved and
        /// reloaded.
        /// </summary>
        [Ignore]
        public bool IsSFS { get; set; }

        SQLiteConnection _connection;

        /// <summary>
        /// sqlite-net uses this constructor when it loads rows; it leaves _connection null, so
        /// GetUsers works only on an instance built with a connection and otherwise throws
        /// NullReferenceException.
        /// </summary>
        public Users()
        {
        }
        public Users(SQLiteConnection connection)
        {
            _connection = connection;
        }

        public IEnumerable<Users> GetUsers()
        {
            return _connection.Table<Users>().Select(t => t).ToList();
        }
    }
}
