/*
 * Wraps a string STATUS and a MESSAGE with a list of DataPengkininanAgen items.
 */
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class resModelListPengkinianDataAgen
    {
        public string STATUS { get; set; }
        public string MESSAGE { get; set; }
        public List<DataPengkininanAgen> DATA { get; set; }
    }
}
