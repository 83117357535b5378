/*
 * NewsBindingViewModel wraps a success flag, a message and a list of NewsViewModel items. Each
 * item has a title, a DateTime Tanggal, text fields and a bool Publish.
 */
using System;
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class NewsBindingViewModel
    {
        public bool Status { get; set; }

        public string Message { get; set; }

        public List<NewsViewModel> Result { get; set; }
    }

    public class NewsViewModel
    {
        public string Title { get; set; }

        public DateTime Tanggal { get; set; }

        public string Deskripsi { get; set; }

        public string Konten { get; set; }

        public bool Publish { get; set; }
    }
}
