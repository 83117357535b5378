/*
 * BindingBeliStaterKitViewModel wraps a bool Status and a Message around one StaterKitViewModel.
 * That object holds decimal NoTransaksi and Harga, int Total and Status, a NoVA string and a
 * DateTime.
 */
using System;

namespace LorveBex.Models
{
    public class BindingBeliStaterKitViewModel
    {
        public bool Status { get; set; }
        public string Message { get; set; }
        public StaterKitViewModel Result { get; set; }
    }

    public class StaterKitViewModel
    {
        public decimal NoTransaksi { get; set; }
        public int Total { get; set; }
        public decimal Harga { get; set; }
        public int Status { get; set; }
        public string NoVA { get; set; }
        public DateTime TglTransaksi { get; set; }
    }
}
