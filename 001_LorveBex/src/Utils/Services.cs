/*
 * Opens the app's SQLite connection and makes sure each listed table type has a table. It also
 * keeps small JSON files through the platform's ISaveAndLoad service. Data is turned into UTF-8
 * bytes in a rewound MemoryStream before saving, and LoadFile reverses this by deserializing the
 * loaded bytes into a requested type. GetCurrentUser reads user.json, and the command methods pass
 * a COMMAND and its RESULT through command.json: SendCommandService writes the command with an
 * empty result, UpdateCommandService reads it back and fills in the result, and GetCommandService
 * returns empty fields when nothing is loaded.
 */
using System;
using Xamarin.Forms;
using System.Net.Http;
using LorveBex.Utils.Tables;

using System.Net.Http.Headers;

using System.IO;

namespace LorveBex.Utils
{
    /// <summary>
    /// Holds one connection resolved through Xamarin.Forms DependencyService; each construction
    /// runs CreateTable for every table type again.
    /// </summary>
    public class Database
    {
        private SQLite.SQLiteConnection _connection;

        public SQLite.SQLiteConnection Connection
        {
            get
            {
                return _connection;
            }

        }


        public Database()
        {
            _connection = DependencyService.Get<RenlatixSQLite>().GetConnection();

            // sqlite-net's CreateTable creates the table for a type only when it is missing, so
            // repeating these calls on later starts keeps existing tables and their rows.
            _connection.CreateTable<TableAgent>();
            _connection.CreateTable<TableFaq>();
            _connection.CreateTable<TableBonus>();
            _connection.CreateTable<Users>();
            _connection.CreateTable<PenerimaManfaat>();
            _connection.CreateTable<TableStaterKit>();
            _connection.CreateTable<TableDaftar>();
            _connection.CreateTable<TableTransaksiStaterKit>();
            _connection.CreateTable<TableNews>();
            _connection.CreateTable<TableJaringan>();
            _connection.CreateTable<TablePendingApprove>();
            _connection.CreateTable<TablePembinaan>();
            _connection.CreateTable<TableMaster>();
            _connection.CreateTable<TableEPolis1>();
            _connection.CreateTable<TableKomplain>();
            _connection.CreateTable<TableHistoryTransaksi>();
            _connection.CreateTable<TableInbox>();
            _connection.CreateTable<TableFaqNew>();
            _connection.CreateTable<TableSPAJTambahan>();
            _connection.CreateTable<TableEvent>();
            _connection.CreateTable<TableEventNew>();
            _connection.CreateTable<TableEventBaru>();
            _connection.CreateTable<DataPembicaraEventBaru>();
            _connection.CreateTable<DataPICEvent>();
            _connection.CreateTable<TableHistoryAutodebet>();
            _connection.CreateTable<TablePengkinianDataAgen>();
            _connection.CreateTable<TableTopUpPremi>();
            _connection.CreateTable<NegaraPajakWNA>();
        }
    }

    /// <summary>
    /// Record stored in command.json: COMMAND holds the requested command and RESULT the reply
    /// written later by UpdateCommandService.
    /// </summary>
    public class ServiceCommand
    {
        public string COMMAND { get; set; }
        public string RESULT { get; set; }

        public ServiceCommand()
        {
        }
    }

    public class ServiceWellario
    {

        /// <summary>
        /// Writes the string's UTF-8 bytes unchanged, with no JSON encoding; a string argument
        /// binds to this overload, so SaveFile("abc", f) stores abc while SaveFile((object)"abc",
        /// f) stores "abc" with its quotes.
        /// </summary>
        public static void SaveFile(string data, string sFileName)
        {

            //SERIALIZE JSON TO BYTE ARRAY
            byte[] objectBytes = System.Text.Encoding.UTF8.GetBytes(data);
            var ms1 = new MemoryStream();
            ms1.Write(objectBytes, 0, objectBytes.Length);
            // Rewinds after writing; without this the stream's position would sit at its end when
            // it is handed to Save.
            ms1.Seek(0, System.IO.SeekOrigin.Begin);

            //SAVE FILE
            DependencyService.Get<ISaveAndLoad>().Save(sFileName, ms1);

        }

        /// <summary>
        /// Serializes with Newtonsoft.Json; a null object is saved as the empty JSON array "[]", so
        /// a file is still written.
        /// </summary>
        public static void SaveFile(System.Object data, string sFileName)
        {
            if (data != null)
            {
                //SERIALIZE JSON TO STRING
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                //SERIALIZE JSON TO BYTE ARRAY
                byte[] objectBytes = System.Text.Encoding.UTF8.GetBytes(json);
                var ms1 = new MemoryStream();
                ms1.Write(objectBytes, 0, objectBytes.Length);
                ms1.Seek(0, System.IO.SeekOrigin.Begin);
                //SAVE FILE
                DependencyService.Get<ISaveAndLoad>().Save(sFileName, ms1);
            }
            else
            {
                //SERIALIZE JSON TO STRING
                string json = "[]";
                //SERIALIZE JSON TO BYTE ARRAY
                byte[] objectBytes = System.Text.Encoding.UTF8.GetBytes(json);
                var ms1 = new MemoryStream();
                ms1.Write(objectBytes, 0, objectBytes.Length);
                ms1.Seek(0, System.IO.SeekOrigin.Begin);
                //SAVE FILE
                DependencyService.Get<ISaveAndLoad>().Save(sFileName, ms1);
            }

        }

        /// <summary>
        /// Returns null when LoadText yields null, otherwise decodes the bytes as UTF-8 and
        /// deserializes them into TypeObject; a JSON error from Newtonsoft.Json is not caught here
        /// and reaches the caller.
        /// </summary>
        public static System.Object LoadFile(string sFileName, Type TypeObject)
        {

            var file = DependencyService.Get<ISaveAndLoad>().LoadText(sFileName);
            if (file == null)
            {
                return null;
            }

            var dataFile = Newtonsoft.Json.JsonConvert.DeserializeObject(System.Text.Encoding.UTF8.GetString(file, 0, file.Length), TypeObject);

            return dataFile;

        }

        public static Users GetCurrentUser()
        {

            // A non-object such as the "[]" written for a null save cannot be read as a user,
            // so it is treated as no user.
            Users user;
            try
            {
                user = ServiceWellario.LoadFile("user.json", typeof(Users)) as Users;
            }
            catch (Newtonsoft.Json.JsonSerializationException)
            {
                return null;
            }

            if (user == null)
            {
                return null;
            }

            // Only an empty token is treated as no user here; a user whose TOKEN is null passes
            // this check.
            if (user.TOKEN == "")
            {
                return null;
            }

            return user;

        }

        /// <summary>
        /// Starts a new exchange by overwriting command.json with the command and an empty RESULT.
        /// </summary>
        public static void SendCommandService(string Command)
        {

            ServiceCommand Data = new ServiceCommand();
            Data.COMMAND = Command;
            Data.RESULT = "";

            ServiceWellario.SaveFile(Data, "command.json");
        }

        /// <summary>
        /// Reads the stored record first so its COMMAND is kept while RESULT is replaced; if
        /// nothing was loaded, the result is saved with an empty COMMAND.
        /// </summary>
        public static void UpdateCommandService(string Message)
        {

            ServiceCommand Data = ServiceWellario.GetCommandService();
            Data.RESULT = Message;

            ServiceWellario.SaveFile(Data, "command.json");
        }

        public static ServiceCommand GetCommandService()
        {
            ServiceCommand Data = ServiceWellario.LoadFile("command.json", typeof(ServiceCommand)) as ServiceCommand;

            if (Data != null)
            {
                return Data;
            }
            else
            {

                // Nothing was loaded, so an object with empty strings is returned, letting callers
                // compare both fields without null checks.
                return new ServiceCommand { COMMAND = "", RESULT = "" };
            }
        }
    }
}
