/*
 * Gives shared code, through DependencyService, SQLite connections to one database file in the
 * app's personal folder.
 */
using LorveBex.Utils;
using SQLite;
using System;
using System.IO;

[assembly: Xamarin.Forms.Dependency(typeof(LorveBex.Utils.SQLite_Android))]

namespace LorveBex.Utils
{
    public class SQLite_Android : RenlatixSQLite
    {
        public SQLite_Android() { }

        //When you call this method, it will return the SQLite Connection
        public SQLiteConnection GetConnection()
        {
            var fileName = "LorveBex.db3";
            var documentPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var path = Path.Combine(documentPath, fileName);

            // Each call opens a new connection that the caller owns and must close, and the file
            // is created if absent.
            var connection = new SQLite.SQLiteConnection(path);

            return connection;
        }
    }
}
