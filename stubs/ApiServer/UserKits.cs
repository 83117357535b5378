// Stand-in for the insurer's eStarterKit and registration endpoints of the "User" and "StaterKit" services:
// kit stock and statuses, booking, transfer, drafts of registrations, additional SPAJ, kit orders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    public partial class UserEndpoints
    {
        // Kit status: 0 Stok, 1 Booking, 2 Draft, 3 Submit, 4 Pending, 5 Approve, 6 Transfer, 7 In Progress, 9 Expired.
        // The registration list asks with 100 + its drop-down position: 100 Booking+Draft, 101 Booking, 102 Draft, 103 Submit,
        // 104 Pending, 105 In Progress, 106 Expired, 107 Approve (in the chosen quarter), 108 all registrations. The kit list's "Semua" asks with 7:
        // Stok+Booking+Transfer.
        static readonly Dictionary<int, int[]> Filters = new Dictionary<int, int[]>
        {
            [7] = new[] { 0, 1, 6 },
            [100] = new[] { 1, 2 }, [101] = new[] { 1 }, [102] = new[] { 2 }, [103] = new[] { 3 }, [104] = new[] { 4 },
            [105] = new[] { 7 }, [106] = new[] { 9 }, [107] = new[] { 5 }, [108] = new[] { 1, 2, 3, 4, 5, 7, 9 }
        };

        partial void RegisterKits(Dictionary<string, Func<Req, object>> routes)
        {
            routes["User/TotalStaterKit"] = r => Totals(r, false);
            routes["User/TotalStaterKitNewApprove"] = r => Totals(r, true);
            routes["User/StaterKitPage"] = r => KitPage(r, false);
            routes["User/StaterKitPagePeriode"] = r => KitPage(r, true);
            routes["User/Booking"] = Booking;
            routes["User/Transfer"] = Transfer;
            routes["User/Draft"] = Draft;
            routes["User/DataDraft"] = DataDraft;
            routes["User/DataDraftReg"] = DataDraftReg;
            routes["User/ListSPAJTambahan"] = ListSpajTambahan;
            routes["StaterKit/List"] = Orders;
            routes["StaterKit/Buy"] = Buy;
        }

        IEnumerable<JObject> Kits(JObject a) => st.Mine("kits", (string)a["UserId"]);

        /// <summary>Registrations count in the quarter of their kit date (the registration list filters by quarter and year).</summary>
        bool InQuarter(JObject k, Req r)
        {
            var months = new[] { r["bulan1"], r["bulan2"], r["bulan3"] }.Select(m => int.TryParse(m, out var v) ? v : 0).ToList();
            var d = ServerState.Date(k["TglStaterKit"]);
            return !int.TryParse(r["tahun"], out var y) || (d.Year == y && months.Contains(d.Month));
        }

        object Totals(Req r, bool period)
        {
            var a = st.AgentOfToken(r["Token"]);
            var counts = Enumerable.Range(0, 10).ToDictionary(i => i, i => 0);
            if (a != null)
                foreach (var k in Kits(a).Where(k => !period || (int)k["Status"] <= 1 || InQuarter(k, r)))
                    counts[(int)k["Status"]]++;
            return new { StaterKitStatus = counts };
        }

        object KitPage(Req r, bool period)
        {
            var a = st.AgentOfToken(r["Token"]);
            if (a == null || !st.IsLatest(r["Token"], (string)a["UserId"]))
                return new { Status = false, Total = 0, StaterKitStatus = (object)null, Result = new object[0] };
            int.TryParse(r["StatusStaterKit"], out var status);
            var wanted = Filters.TryGetValue(status, out var f) ? f : new[] { status };
            var rows = Kits(a).Where(k => wanted.Contains((int)k["Status"]) && (!period || (int)k["Status"] <= 1 || InQuarter(k, r)))
                .OrderByDescending(k => ServerState.Date(k["TglStaterKit"])).ThenBy(k => (string)k["IdStaterkit"]).ToList();
            int page = int.TryParse(r["Page"], out var p) && p > 0 ? p : 1;
            var counts = Enumerable.Range(0, 10).ToDictionary(i => i, i => Kits(a).Count(k => (int)k["Status"] == i));
            return new
            {
                Status = true,
                Total = rows.Count,
                StaterKitStatus = counts,
                Result = rows.Skip((page - 1) * 20).Take(20).Select(k => new
                {
                    NoTransaksi = (decimal?)k["NoTransaksi"] ?? 0,
                    IdStaterkit = (string)k["IdStaterkit"],
                    IdSpaj = (string)k["IdSpaj"] ?? "",
                    TglStaterKit = ServerState.Date(k["TglStaterKit"]),
                    PINLogin = (string)k["PINLogin"],
                    NamaBooking = (string)k["NamaBooking"] ?? "",
                    DataDraft = (string)k["DataDraft"] ?? "",
                    IdTujuanTransfer = (string)k["IdTujuanTransfer"] ?? "",
                    Status = (int)k["Status"],
                    NoVA = (string)k["NoVA"] ?? "",
                    MessagePending = (string)k["MessagePending"] ?? "",
                    ApprovalAAJI = (int?)k["ApprovalAAJI"] ?? 0,
                    TglPertamaSubmit = ServerState.Date(k["TglPertamaSubmit"]),
                    NamaTujuanTransfer = (string)k["NamaTujuanTransfer"] ?? "",
                    NoSPAJValid = (string)k["NoSPAJValid"] ?? "",
                    ClosingPeriod = 0,
                    FlagEdit = (int)k["Status"] <= 2 || (int)k["Status"] == 4 ? 1 : 0,
                    TglApprove = ServerState.Date(k["TglApprove"]),
                    NoPolis = (string)k["NoPolis"] ?? "",
                    tgl_submit_awal = ServerState.Date(k["TglPertamaSubmit"]),
                    tgl_submit_akhir = ServerState.Date(k["TglPertamaSubmit"]) == DateTime.MinValue ? DateTime.MinValue : ServerState.Date(k["TglPertamaSubmit"]).AddDays(30),
                    promo = 0,
                    flag_media = (int?)k["FlagMedia"] ?? 0
                }).ToList()
            };
        }

        JObject MyKit(JObject a, string id) => a == null ? null : Kits(a).FirstOrDefault(k => (string)k["IdStaterkit"] == (id ?? "").Trim());

        /// <summary>Books a kit in stock for a prospect (Nama), or cancels a booking (Nama empty).</summary>
        object Booking(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            var k = MyKit(a, r["IdStaterKit"]);
            if (k == null) return new { Status = false, Message = "eStaterKit tidak ditemukan.", NewPass = "" };
            var nama = (r["Nama"] ?? "").Trim();
            if (nama == "")
            {
                if ((int)k["Status"] != 1) return new { Status = false, Message = "eStaterKit tidak dalam status booking.", NewPass = "" };
                k["Status"] = 0; k["NamaBooking"] = "";
                return new { Status = true, Message = "Pembatalan booking eStaterKit berhasil.", NewPass = "" };
            }
            if ((int)k["Status"] != 0) return new { Status = false, Message = "eStaterKit tidak dalam status stok.", NewPass = "" };
            k["Status"] = 1; k["NamaBooking"] = nama; k["TglBooking"] = DateTime.Today.ToString("yyyy-MM-dd");
            return new { Status = true, Message = "Update booking eStaterKit berhasil.", NewPass = (string)k["PINLogin"] };
        }

        /// <summary>Moves kits in stock to another member: they become the member's stock and show as Transfer here.</summary>
        object Transfer(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            if (a == null) return new { Status = false, Message = "Token tidak valid." };
            var to = st.Agent(r["UserId"]);
            if (to == null || (string)to["UserId"] == (string)a["UserId"]) return new { Status = false, Message = "ID tujuan tidak valid." };
            List<string> ids;
            try { ids = JsonConvert.DeserializeObject<List<string>>(Encoding.UTF8.GetString(Convert.FromBase64String(r["Data"] ?? ""))); }
            catch (Exception) { return new { Status = false, Message = "Data transfer tidak valid." }; }
            if (ids == null || ids.Count == 0) return new { Status = false, Message = "Pilih eStaterKit yang akan ditransfer." };
            var kits = ids.Select(id => MyKit(a, id)).ToList();
            if (kits.Any(k => k == null || (int)k["Status"] != 0)) return new { Status = false, Message = "Hanya eStaterKit berstatus stok yang dapat ditransfer." };
            foreach (var k in kits)
            {
                var copy = (JObject)k.DeepClone();
                copy["agent"] = (string)to["UserId"];
                copy["Status"] = 0;
                copy["TglStaterKit"] = DateTime.Today.ToString("yyyy-MM-dd");
                st.List("kits").Add(copy);
                k["Status"] = 6; k["IdTujuanTransfer"] = (string)to["UserId"]; k["NamaTujuanTransfer"] = (string)to["NamaAgen"];
            }
            return new { Status = true, Message = "Transfer ID eStarterKit berhasil." };
        }

        /// <summary>Saves the registration draft of a kit (Data = base64 JSON of the app's TableDaftar). A draft changed
        /// since the sender last read it (its TOKEN_UPDATE differs) answers Error 3 unless Overwrite=1.</summary>
        object Draft(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            if (a == null) return new { Status = false, Error = 2, Message = "Token tidak valid.", LastToken = "" };
            var k = MyKit(a, r["IdStaterKit"]);
            if (k == null) return new { Status = true, Error = 1, Message = "eStaterKit tidak ditemukan.", LastToken = "" };
            int status = (int)k["Status"];
            if (status != 0 && status != 1 && status != 2 && status != 4) return new { Status = true, Error = 1, Message = "Pendaftaran sudah disubmit.", LastToken = "" };
            JObject data;
            try { data = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(r["Data"] ?? ""))); }
            catch (Exception) { return new { Status = true, Error = 1, Message = "Data pendaftaran tidak valid.", LastToken = "" }; }
            var stored = (string)k["DraftToken"];
            if (stored != null && (string)data["TOKEN_UPDATE"] != stored && r["Overwrite"] != "1")
                return new { Status = true, Error = 3, Message = "Data sudah berubah.", LastToken = stored };
            var token = Guid.NewGuid().ToString("N");
            data["TOKEN_UPDATE"] = token;
            k["DataDraft"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(data.ToString(Formatting.None)));
            k["DraftToken"] = token;
            if (status <= 1) k["Status"] = 2;
            if (!string.IsNullOrEmpty((string)data["NAMA"])) k["NamaBooking"] = (string)data["NAMA"];
            k["seen"] = true;
            return new { Status = true, Error = 0, Message = "Update Draft Successfully", LastToken = token };
        }

        object DataDraft(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            var k = MyKit(a, r["StaterKitID"]);
            if (k == null || string.IsNullOrEmpty((string)k["DataDraft"])) return new { Status = false, Data = "" };
            return new { Status = true, Data = (string)k["DataDraft"] };
        }

        static readonly string[] RegDocs = { "KTP", "PERSETUJUAN", "KTP_POLIS", "KTP_PENANGGUNG", "AKTE_LAHIR", "KK_TERTANGGUNG", "TRANSFER_PREMI", "DOKUMEN_LAIN",
            "DOKUMEN_LAIN_2", "DOKUMEN_LAIN_3", "DOKUMEN_LAIN_4", "DOKUMEN_FORM", "NPWP", "TABUNGAN", "KARTU_KELUARGA", "SURAT_KETERANGAN" };

        /// <summary>The documents uploaded for a kit's registration: BINARY_x_URL = the stored path ("" when none).</summary>
        object DataDraftReg(Req r)
        {
            var kit = (r["idmember"] ?? "").Trim();
            var ups = st.Rows("uploads").Where(u => (string)u["IDSTATERKIT"] == kit).ToList();
            var o = new JObject();
            foreach (var d in RegDocs)
            {
                var u = ups.LastOrDefault(x => new[] { "BINARY_" + d + "_URL", d + "_URL", "BINARY_" + d, d }.Contains(((string)x["ATTRIBUTE"] ?? "").ToUpperInvariant()));
                o["BINARY_" + d] = u == null ? "" : d;
                o["BINARY_" + d + "_URL"] = u == null ? "" : (string)u["PATH"];
            }
            return o;
        }

        // The app reads an additional SPAJ's status as a code (0 Stok, 2 Draft, 3 Submit, 4 Pending, 5 Approve, 9 In Progress)
        // and filters with the same code ("" = all).
        static readonly Dictionary<string, string> SpajStatusCodes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        { ["Stok"] = "0", ["Draft"] = "2", ["Submit"] = "3", ["Pending"] = "4", ["Approve"] = "5", ["In Progress"] = "9" };

        static string SpajStatusCode(JObject s) => SpajStatusCodes.TryGetValue((string)s["STATUS_SPAJ"] ?? "", out var c) ? c : (string)s["STATUS_SPAJ"];

        object ListSpajTambahan(Req r)
        {
            var a = st.AgentOfToken(r["token"]);
            if (a == null || (string)a["UserId"] != (r["userid"] ?? "").Trim()) return new { STATUS = "2", MESSAGE = "Token Not Valid.", DATASPAJTAMBAHAN = new object[0] };
            var rows = st.Mine("spajTambahan", (string)a["UserId"])
                .Where(s => string.IsNullOrEmpty(r["status"]) || SpajStatusCode(s) == r["status"].Trim()).ToList();
            return new
            {
                STATUS = "1",
                MESSAGE = rows.Count == 0 ? "Tidak ada data." : "OK",
                DATASPAJTAMBAHAN = rows.Select(s => new
                {
                    ID = (string)s["ID"], KDAKSES = (string)s["KDAKSES"], LEADERID = (string)a["UserId"], MESSAGE_SPAJ = (string)s["MESSAGE_SPAJ"] ?? "",
                    NOPOLIS = (string)s["NOPOLIS"], NOSPAJ = (string)s["NOSPAJ"], NOVA = (string)s["NOVA"] ?? "", STATUS_SPAJ = SpajStatusCode(s),
                    TGLAPPROVE = ServerState.Date(s["TGLAPPROVE"]), TGLREQUEST = ServerState.Date(s["TGLREQUEST"]),
                    TGL_SUBMIT_AKHIR = ServerState.Date(s["TGLREQUEST"]).AddDays(30), TGL_SUBMIT_AWAL = ServerState.Date(s["TGLREQUEST"]),
                    FLAG_MEDIA = (int?)s["FLAG_MEDIA"] ?? 0, METODESPAJ = (string)s["METODESPAJ"] ?? "Online"
                }).ToList()
            };
        }

        // ---- kit orders (StaterKit service); purchases stay unpaid ----

        object Orders(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            if (a == null) return new object[0];
            return st.Mine("kitOrders", (string)a["UserId"]).OrderByDescending(o => (decimal)o["NoTransaksi"]).Select(OrderView).ToList();
        }

        static object OrderView(JObject o) => new
        {
            NoTransaksi = (decimal)o["NoTransaksi"], Total = (int)o["Total"], Harga = (decimal)o["Harga"], Status = (int)o["Status"],
            NoVA = (string)o["NoVA"], TglTransaksi = ServerState.Date(o["TglTransaksi"])
        };

        /// <summary>Orders Amount kits (1..100 at the kit price) with a virtual account to pay into; refused with 3 unpaid orders.</summary>
        object Buy(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            if (a == null) return new { Status = false, Message = "Token tidak valid.", Result = (object)null };
            if (!int.TryParse(r["Amount"], out var n) || n < 1 || n > 100) return new { Status = false, Message = "Jumlah pembelian antara 1 dan 100.", Result = (object)null };
            if (st.Mine("kitOrders", (string)a["UserId"]).Count(o => (int)o["Status"] == 0) >= 3)
                return new { Status = false, Message = "Masih ada 3 transaksi yang belum dibayar.", Result = (object)null };
            var price = decimal.TryParse(st.Setting("kitPrice"), NumberStyles.Number, CultureInfo.InvariantCulture, out var pr) ? pr : 50000m;
            var no = decimal.Parse(DateTime.Now.ToString("yyMMddHHmmss") + st.List("kitOrders").Count.ToString("00"), CultureInfo.InvariantCulture);
            var order = new JObject
            {
                ["agent"] = (string)a["UserId"], ["NoTransaksi"] = no, ["Total"] = n, ["Harga"] = price * n, ["Status"] = 0,
                ["NoVA"] = "8808" + ((string)a["UserId"]).PadLeft(6, '0') + (no % 1000000).ToString("000000"), ["TglTransaksi"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")
            };
            st.List("kitOrders").Add(order);
            return new { Status = true, Message = "OK", Result = OrderView(order) };
        }
    }
}
