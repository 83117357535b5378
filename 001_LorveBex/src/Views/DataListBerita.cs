/*
 * Mutable record for one list entry: a TipeListBerita value, two strings, a Xamarin.Forms page,
 * and child entries of this same type.
 */
using System;
using System.Collections.Generic;

namespace LorveBex.Views
{
    public class DataListBerita
    {
        public TipeListBerita TIPE { get; set; }
        public String JUDUL { get; set; }
        public String KETERANGAN { get; set; }
        public Xamarin.Forms.Page PAGE { get; set; }
        public List<DataListBerita> DETAIL { get; set; }
    }
}
