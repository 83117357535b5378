/*
 * ResListRegEvent wraps a status, a message and a list of DataRegEvent items. Each event nests
 * lists of DataPICEventModel and DataPembicaraEventModel entries. EventBinding has only an empty
 * constructor and holds no data.
 */
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class EventBinding
    {
        public EventBinding()
        {
        }
    }

    public class ResListRegEvent
    {
        public int STATUS { get; set; }
        public string MESSAGE { get; set; }
        public List<DataRegEvent> DATA { get; set; }
    }

    public class DataRegEvent
    {
        public string IDEVENT { get; set; }
        public string IDJENISEVENT { get; set; }
        public string NAMAJENISEVENT { get; set; }
        public List<DataPICEventModel> PICEVENT { get; set; }
        public string NAMAEVENT { get; set; }
        /// <summary>
        /// The start and end dates and times are four separate strings. Checking a range needs
        /// parsing, for example joining FROMDATEEVENT with FROMTIMEEVENT.
        /// </summary>
        public string FROMDATEEVENT { get; set; }
        public string TODATEEVENT { get; set; }
        public string FROMTIMEEVENT { get; set; }
        public string TOTIMEEVENT { get; set; }
        public string TEMPATEVENT { get; set; }
        public string LOKASIEVENT { get; set; }
        public List<DataPembicaraEventModel> PEMBICARAEVENT { get; set; }
        public string DESCEVENT { get; set; }
        /// <summary>
        /// MAKSPESERTAEVENT and STATUSEVENT are ints and read 0 when absent.
        /// </summary>
        public int MAKSPESERTAEVENT { get; set; }
        public int STATUSEVENT { get; set; }
    }

    public class DataPICEventModel
    {
        public string IDPICEVENT { get; set; }
        public string NAMAPICEVENT { get; set; }
    }

    public class DataPembicaraEventModel
    {
        public string JENISPEMBICARA { get; set; }
        public string KODEAGENPEMBICARA { get; set; }
        public string NAMAPEMBICARA { get; set; }
    }
}
