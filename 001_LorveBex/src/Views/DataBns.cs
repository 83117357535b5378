/*
 * Plain data record for one entry in the bonus menu list, which ListBns reads to fill a row.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace LorveBex.Views
{
    public class DataBns
    {
        public TipeBns TIPE { get; set; }
        public String JUDUL { get; set; }
        public String KETERANGAN { get; set; }
        public Page PAGE { get; set; }
        public List<DataBns> DETAIL { get; set; }
    }
}
