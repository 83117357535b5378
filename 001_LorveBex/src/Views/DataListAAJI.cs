/*
 * Holds one list entry with a type, title, description and target page, and an optional list of
 * nested entries of the same class.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace LorveBex.Views
{
    public class DataListAAJI
    {
        public TipeListAAJI TIPE { get; set; }
        public string JUDUL { get; set; }
        public string KETERANGAN { get; set; }
        public Page PAGE { get; set; }

        public List<DataListAAJI> DETAIL { get; set; }
    }
}
