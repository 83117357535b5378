/*
 * Shapes for StaterKit results. BindingStaterkitViewModel wraps an array of StaterKit rows with a
 * count and an int-keyed tally. BindingPendingApprove wraps a list of StaterKitPending rows
 * instead. Two small types carry a tally on its own, one keyed by int and one keyed by string.
 * MasterListPLResult is a separate code and description pair.
 */
using System;
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class BindingStaterkitViewModel
    {
        public bool Status { get; set; }
        public int Total { get; set; }
        /// <summary>
        /// An int-to-int map. Indexing it with an absent key throws KeyNotFoundException, so read
        /// it with TryGetValue.
        /// </summary>
        public Dictionary<int, int> StaterKitStatus { get; set; }
        public StaterKit[] Result { get; set; }
    }

    public class BindingStatusStaterkitViewModel
    {
        /// <summary>
        /// Keys are strings here, unlike the int keys in the other two tally types, so moving
        /// counts between them means converting the keys.
        /// </summary>
        public Dictionary<string, int> StaterKitStatus { get; set; }
    }
    public class BindingTotalStaterkitViewModel
    {
        public Dictionary<int, int> StaterKitStatus { get; set; }
    }
    public class StaterKit
    {
        public decimal NoTransaksi{ get; set; }
        public string IdStaterkit { get; set; }
        public string IdSpaj { get; set; }
        /// <summary>
        /// Every DateTime in StaterKit is non-nullable, so an unset date reads as
        /// DateTime.MinValue, not null.
        /// </summary>
        public DateTime TglStaterKit { get; set; }
        public string PINLogin { get; set; }
        public string NamaBooking { get; set; }
        public string DataDraft { get; set; }
        public string IdTujuanTransfer { get; set; }
        public int Status { get; set; }
        public string NoVA { get; set; }
        public string MessagePending { get; set; }
        public int ApprovalAAJI { get; set; }
        public DateTime TglPertamaSubmit { get; set; }
        public string NamaTujuanTransfer { get; set; }
        public string NoSPAJValid { get; set; }
        public int ClosingPeriod { get; set; }
        public int FlagEdit { get; set; }
        public DateTime TglApprove { get; set; }
        public string NoPolis { get; set; }
        /// <summary>
        /// The lowercase members are ordinary properties that sit beside the PascalCase ones and
        /// are filled independently.
        /// </summary>
        public DateTime tgl_submit_awal { get; set; }
        public DateTime tgl_submit_akhir { get; set; }
        public int promo { get; set; }
        public int flag_media { get; set; }
    }
    public class BindingPendingApprove
    {
        public bool Status { get; set; }
        public int Total { get; set; }
        /// <summary>
        /// A List here, while BindingStaterkitViewModel.Result is an array.
        /// </summary>
        public List<StaterKitPending> Result { get; set; }
    }

    public class StaterKitPending
    {
        public string ID_STATERKIT { get; set; }
        public string ID_SPAJ { get; set; }
        public string DATA { get; set; }
        public string NAMA { get; set; }
        /// <summary>
        /// PREMI is an int, unlike the decimal amounts used elsewhere, so fractional values cannot
        /// be held.
        /// </summary>
        public int PREMI { get; set; }
        public DateTime APPROVAL_TGL_PENDING { get; set; }
    }

    public class MasterListPLResult
    {
        public string SCODE { get; set; }
        public string SDESC { get; set; }
    }
}
