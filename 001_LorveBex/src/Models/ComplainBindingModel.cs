using System;
using System.Collections.Generic;

namespace LorveBex.Models
{
    /// <summary>
    /// One ticket as returned by the "Complain" and "ComplainStatus" endpoints. Newtonsoft.Json
    /// fills these properties by matching their names to the JSON keys, so renaming a property
    /// stops it from being filled.
    /// </summary>
    public class ComplainBinding
    {
        public int ID { get; set; }

        public string User_ID { get; set; }
        public string No_Tiket { get; set; }
        /// <summary>
        /// This value is later formatted as dd/MM/yyyy for display, so any time of day is dropped.
        /// Unlike TableKomplain, this field is a DateTime, so a date the serializer cannot read
        /// fails deserialization.
        /// </summary>
        public DateTime Tanggal { get; set; }

        public string Email { get; set; }

        public string Nama { get; set; }

        public string No_HP { get; set; }

        public string Kategori { get; set; }
        public string Sub_Kategori { get; set; }

        public string Deskripsi { get; set; }

        public string Jawaban { get; set; }

        public string User { get; set; }

        public string Lampiran1 { get; set; }
        public string Lampiran1_Url { get; set; }
        public string Lampiran2 { get; set; }
        public string Lampiran2_Url { get; set; }

        public string Status { get; set; }

        public string id_cms { get; set; }
        public string subject { get; set; }
        public string request_type { get; set; }

    }
    /// <summary>
    /// This envelope wraps every complaint response. Result is read only when Status is true;
    /// otherwise Message is shown if it is not empty. Result may be null or empty when Status is
    /// false.
    /// </summary>
    public class ComplainBindingViewModel
    {
        public bool Status { get; set; }
        public string Message { get; set; }
        public List<ComplainBinding> Result { get; set; }
    }
    public class DataPost
    {
        public string token { get; set; }
        public ComplainBinding data { get; set; }
    }
    public class ComplainCCBinding
    {
        public string _ID_Subject { get; set; }
        public string SUBJECT { get; set; }
        public string _FACT_SATKER { get; set; }
        public int CC_PROBLEM_TYPE_ID { get; set; }
        public int SEVERITY { get; set; }
        public int IMPACT { get; set; }
        public int URGENCY { get; set; }

        public string _TECH_SOURCE_CHANNEL { get; set; }
        public string REQUEST_TYPE { get; set; }

        public string USER_ID { get; set; }
        public string USER_EMAIL { get; set; }

        public string ATTACH_NAME { get; set; }
        public string ATTACH_DOC { get; set; }
        public string ATTACH_SIZE { get; set; }
        public string ATTACH_TYPE { get; set; }

        public int HostId { get; set; }
    }
}
