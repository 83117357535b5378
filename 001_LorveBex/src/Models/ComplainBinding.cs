using System;
using System.Collections.Generic;

namespace LorveBex.Models
{
    /// <summary>
    /// Envelope pattern: check Status and Message first, since Result may be null or empty when
    /// Status is false.
    /// </summary>
    public class ComplainBindingViewModel
    {
        public bool Status { get; set; }
        public string Message { get; set; }
        public List<ComplainBinding> Result { get; set; }
    }
    public class ComplainBinding
    {
        /// <summary>
        /// Unlike TableKomplain, this field is a DateTime, so a date the serializer cannot read
        /// fails deserialization.
        /// </summary>
        public DateTime Tanggal { get; set; }
        public string No_Tiket { get; set; }
        public string User_ID { get; set; }
        public string Nama { get; set; }
        public string No_HP { get; set; }
        public string Email { get; set; }
        public string Kategori { get; set; }
        public string Sub_Kategori { get; set; }
        public string Deskripsi { get; set; }
        public string Lampiran1 { get; set; }
        public string Lampiran1_Url { get; set; }
        public string Lampiran2 { get; set; }
        public string Lampiran2_Url { get; set; }
        public string Status { get; set; }
        public string Jawaban { get; set; }
        public string id_cms { get; set; }
        public string subject { get; set; }
        public string request_type { get; set; }

    }
}
