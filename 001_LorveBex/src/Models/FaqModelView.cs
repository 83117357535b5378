/*
 * FaqBindingViewModel pairs a status flag and message with a list of NewsViewModel items;
 * FaqViewModel holds one entry's title, date, description, content and publish flag.
 */
using System;
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class FaqBindingViewModel
    {
        public bool Status { get; set; }
        public string Message { get; set; }
        public List<NewsViewModel> Result { get; set; }
    }
    public class FaqViewModel
    {
        public string Title { get; set; }
        public DateTime Tanggal { get; set; }
        public string Deskripsi { get; set; }
        public string Konten { get; set; }
        public bool Publish { get; set; }
    }
}
