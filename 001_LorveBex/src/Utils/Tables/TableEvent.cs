/*
 * Event records and their PIC and speaker rows, as sqlite-net table classes. TableEvent stores
 * MAKSPESERTAEVENT and STATUSEVENT as ints and declares no key, while TableEventNew and
 * TableEventBaru keep those columns as strings under an auto-incremented ID. TableEventNew also
 * exposes its speakers by querying the shared App.CARDatabase connection for DataPembicaraEvent
 * rows with the same IDEVENT. DataPembicaraEventBaru repeats that speaker shape with its own key.
 */
using LorveBex.Models;
using SQLite;
using System.Collections.Generic;

namespace LorveBex.Utils.Tables
{
    /// <summary>
    /// Declares no primary key, so sqlite-net cannot update or delete these rows by object.
    /// </summary>
    public class TableEvent
    {
        public string IDEVENT { get; set; }

        public string IDJENISEVENT { get; set; }

        public string NAMAJENISEVENT { get; set; }

        public string NAMAEVENT { get; set; }

        public string FROMDATEEVENT { get; set; }

        public string TODATEEVENT { get; set; }

        public string FROMTIMEEVENT { get; set; }

        public string TOTIMEEVENT { get; set; }

        public string TEMPATEVENT { get; set; }

        public string LOKASIEVENT { get; set; }

        public string DESCEVENT { get; set; }

        public int MAKSPESERTAEVENT { get; set; }

        public int STATUSEVENT { get; set; }
    }

    /// <summary>
    /// IDEVENT links a PIC row to its event; ID is only the local row key.
    /// </summary>
    public class DataPICEvent
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string IDEVENT { get; set; }

        public string IDPICEVENT { get; set; }

        public string NAMAPICEVENT { get; set; }
    }

    /// <summary>
    /// No primary key is declared here; TableEventNew finds these rows by matching IDEVENT.
    /// </summary>
    public class DataPembicaraEvent
    {
        public string IDEVENT { get; set; }

        public string JENISPEMBICARA { get; set; }

        public string KODEAGENPEMBICARA { get; set; }

        public string NAMAPEMBICARA { get; set; }
    }

    public class TableEventNew
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string IDEVENT { get; set; }

        public string IDJENISEVENT { get; set; }

        public string NAMAJENISEVENT { get; set; }

        public string NAMAEVENT { get; set; }

        public string FROMDATEEVENT { get; set; }

        public string TODATEEVENT { get; set; }

        public string FROMTIMEEVENT { get; set; }

        public string TOTIMEEVENT { get; set; }

        public string TEMPATEVENT { get; set; }

        public string LOKASIEVENT { get; set; }

        /// <summary>
        /// Computed on each read: every access runs a new query, needs App.CARDatabase to be
        /// initialised and returns a fresh, uncached list. Example: a row with IDEVENT "E7" gets
        /// all speaker rows whose IDEVENT is "E7", or an empty list if none match.
        /// </summary>
        public List<DataPembicaraEvent> PEMBICARAEVENT
        {
            get
            {
                return App.CARDatabase.Connection.Table<DataPembicaraEvent>().Where(p => p.IDEVENT == IDEVENT).ToList();
            }
        }

        public string DESCEVENT { get; set; }

        /// <summary>
        /// String here, while TableEvent holds this count as an int.
        /// </summary>
        public string MAKSPESERTAEVENT { get; set; }

        public string STATUSEVENT { get; set; }
    }

    public class TableEventBaru
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string IDEVENT { get; set; }

        public string IDJENISEVENT { get; set; }

        public string NAMAJENISEVENT { get; set; }

        public string NAMAEVENT { get; set; }

        public string FROMDATEEVENT { get; set; }

        public string TODATEEVENT { get; set; }

        public string FROMTIMEEVENT { get; set; }

        public string TOTIMEEVENT { get; set; }

        public string TEMPATEVENT { get; set; }

        public string LOKASIEVENT { get; set; }

        public string DESCEVENT { get; set; }

        public string MAKSPESERTAEVENT { get; set; }

        public string STATUSEVENT { get; set; }
    }

    public class DataPembicaraEventBaru
    {

        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string IDEVENT { get; set; }

        public string JENISPEMBICARA { get; set; }

        public string KODEAGENPEMBICARA { get; set; }

        public string NAMAPEMBICARA { get; set; }
    }
}
