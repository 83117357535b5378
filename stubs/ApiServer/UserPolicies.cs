// Stand-in for the insurer's policy endpoints of the "User" service: ePolis, portfolio, premium history, policy
// documents and ID images, e-Autodebet and policy delivery tracking.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    public partial class UserEndpoints
    {
        partial void RegisterPortfolio(Dictionary<string, Func<Req, object>> routes)
        {
            routes["User/EPolis"] = EPolis;
            routes["User/Portofolio"] = EPolis;
            routes["User/confirmepolis"] = ConfirmEpolis;
            routes["User/TanyaNab"] = TanyaNab;
            routes["User/TransaksiPortofolio"] = TransaksiPortofolio;
            routes["User/HistoryPremi"] = HistoryPremi;
            routes["User/ShowKTP"] = r => DocumentPath(r["UserId"], "KTP");
            routes["User/ShowKTPPolis"] = r => DocumentPath(r["UserId"], "KTPPolis");
            routes["User/ShowKTPTertanggung"] = r => DocumentPath(r["UserId"], "KTPTertanggung");
            routes["User/ShowSurat"] = r => DocumentPath(r["UserId"], "Surat");
            routes["User/ShowNPWP"] = r => DocumentPath(r["UserId"], "NPWP");
            routes["User/getdokumen"] = GetDokumen;
            routes["User/jenisautodebet"] = r => st.AgentOfToken(r["Token"]) == null ? new List<object>()
                : st.Rows("autodebetTypes").Select(t => (object)new { unique_key = (string)t["unique_key"], jenis_autodebet = (string)t["jenis_autodebet"], deskripsi = (string)t["deskripsi"], active = (int?)t["active"] ?? 0 }).ToList();
            routes["User/RegistrasiADPolis"] = RegistrasiAD;
            routes["User/HistoryADPolis"] = HistoryAD;
            routes["User/wstrackpolis"] = TrackPolis;
            routes["User/receiveitem"] = ReceiveItem;
        }

        static readonly string[] ProductCodes = { "", "Galridor Pro", "Gain Protection", "Rensazo", "Istikmal", "Proteksi Delapan" };

        /// <summary>The agent's own policies that have an ePolis, each with its document (a PDF, base64, in PATHFILE).
        /// STATUS 2 in a single row = the token is not the user's latest (logged in elsewhere).</summary>
        object EPolis(Req r)
        {
            var me = st.AgentOfToken(r["Token"]);
            if (me == null || !st.IsLatest(r["Token"], (string)me["UserId"]))
                return new { Result = new[] { new { STATUS = 2 } } };
            var list = st.Mine("policies", (string)me["UserId"]).Where(p => (string)p["ROLE"] == "PEMEGANG" && (bool?)p["EPOLIS"] == true).ToList();
            return new
            {
                Result = list.Select(p =>
                {
                    var issued = ServerState.Date(p["TGLEPOLIS"]);
                    var start = ServerState.Date(p["TGLMULAI"]);
                    var next = start;
                    while (next <= DateTime.Today) next = next.AddMonths((string)p["CARABAYAR"] == "Tahunan" ? 12 : 1);
                    var pdf = PdfMaker.Document("ePolis " + (string)p["NOPOLIS"], new List<(string, string)>
                    {
                        ("No. Polis", (string)p["NOPOLIS"]), ("Produk", (string)p["PRODUK"]), ("Pemegang Polis", (string)p["NAMAPEMEGANG"]),
                        ("Tertanggung", (string)p["NAMATERTANGGUNG"]), ("Premi", Rp((decimal?)p["PREMI"] ?? 0) + " / " + (string)p["CARABAYAR"]),
                        ("Mulai Pertanggungan", Fmt(start)), ("Tanggal Terbit", Fmt(issued))
                    });
                    return new
                    {
                        NOMEMBER = (string)me["UserId"],
                        NOPOLIS = (string)p["NOPOLIS"],
                        PATHFILE = Convert.ToBase64String(pdf),
                        STATUS = 1,
                        NOSPAJ = (string)p["NOSPAJ"],
                        NAMAFILE = "ePolis-" + (string)p["NOPOLIS"] + ".pdf",
                        FLAGCONFIRM = int.TryParse((string)p["FLAGCONFIRM"], out var f) ? f : 0,
                        TGLCONFIRM = ServerState.Date(p["TGLCONFIRM"]),
                        PRODUK = Math.Max(0, Array.IndexOf(ProductCodes, (string)p["PRODUK"])),
                        TGLISSUED = issued,
                        TGLJATUHTEMPO = Fmt(next)
                    };
                }).ToList()
            };
        }

        /// <summary>flagconfirm 1 = the holder approves the ePolis, 2 = rejects it (then a complaint follows).</summary>
        object ConfirmEpolis(Req r)
        {
            var me = st.AgentOfToken(r["token"]);
            var p = MyPolicy(me, r["nopolis"]);
            if (p == null) return new { MESSAGE = "Polis tidak ditemukan.", STATUS = 0 };
            if (r["flagconfirm"] != "1" && r["flagconfirm"] != "2") return new { MESSAGE = "Status konfirmasi tidak dikenal.", STATUS = 0 };
            if ((string)p["FLAGCONFIRM"] == "1") return new { MESSAGE = "ePolis sudah disetujui.", STATUS = 0 };
            p["FLAGCONFIRM"] = r["flagconfirm"];
            p["TGLCONFIRM"] = DateTime.Today.ToString("yyyy-MM-dd");
            return new { MESSAGE = r["flagconfirm"] == "1" ? "ePolis berhasil disetujui." : "ePolis tidak disetujui.", STATUS = 1 };
        }

        /// <summary>Fund units of a policy up to a date, valued at the fund's price (NAB) on that date.</summary>
        object TanyaNab(Req r)
        {
            var me = st.AgentOfToken(r["TOKEN"]);
            var p = MyPolicy(me, r["NOPOLIS"]);
            if (p == null) return new { STATUS = 2 };
            var when = ServerState.ParseClientDate(r["PERIODE"]);
            var tx = st.Rows("transactions").Where(t => (string)t["NOPOLIS"] == (string)p["NOPOLIS"] && ServerState.Date(t["TANGGAL"]) <= when).ToList();
            var units = tx.Sum(t => (decimal?)t["JUMLAHUNIT"] ?? 0);
            var nab = Nab((string)p["FUND"], when);
            var total = Math.Round(units * nab, 2);
            var up = (decimal?)p["UP"] ?? ((decimal?)p["PREMI"] ?? 0) * 120;
            int flag = (string)p["PRODUK"] == "Istikmal" ? 1 : (string)p["PRODUK"] == "Proteksi Delapan" ? 8 : 0;
            // TGLNAB as the server's date-time text (MM/dd/yyyy hh:mm:ss tt): the page cuts the time off and shows dd/MM/yyyy.
            return new { NOPOLIS = (string)p["NOPOLIS"], JUMLAHUNIT = units, NAB = nab, TGLNAB = when.Date.ToString("MM/dd/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture), STATUS = 1, TOTAL = total, UP = up, MANFAAT = Math.Max(up, total), FLAGISTIKMAL = flag };
        }

        /// <summary>The fund price on a date: the latest seeded price on or before it.</summary>
        decimal Nab(string fund, DateTime when) =>
            st.Rows("nab").Where(n => (string)n["FUND"] == fund && ServerState.Date(n["TANGGAL"]) <= when)
              .OrderByDescending(n => ServerState.Date(n["TANGGAL"])).Select(n => (decimal?)n["NAB"]).FirstOrDefault() ?? 1000m;

        object TransaksiPortofolio(Req r)
        {
            var me = st.AgentOfToken(r["Token"]);
            var p = MyPolicy(me, r["NoPolis"]);
            if (p == null) return new { STATUS = "0" };
            var from = ServerState.ParseClientDate(r["FromDate"]); var to = ServerState.ParseClientDate(r["ToDate"]);
            var all = st.Rows("transactions").Where(t => (string)t["NOPOLIS"] == (string)p["NOPOLIS"]).ToList();
            // STATUS 4: a period of more than 6 months is refused; 3: no transaction in the period.
            if ((to.Year * 12 + to.Month) - (from.Year * 12 + from.Month) + 1 > 6) return new { STATUS = "4" };
            var inRange = all.Where(t => ServerState.Date(t["TANGGAL"]) >= from && ServerState.Date(t["TANGGAL"]) <= to).OrderBy(t => ServerState.Date(t["TANGGAL"])).ToList();
            if (inRange.Count == 0) return new { STATUS = "3" };
            var before = all.Where(t => ServerState.Date(t["TANGGAL"]) < from).Sum(t => (decimal?)t["JUMLAHUNIT"] ?? 0);
            var after = before + inRange.Sum(t => (decimal?)t["JUMLAHUNIT"] ?? 0);
            var up = (decimal?)p["UP"] ?? ((decimal?)p["PREMI"] ?? 0) * 120;
            return new
            {
                ALAMATPP = st.Agent((string)p["agent"])?["Alamat"]?.ToString(),
                CARABAYARPREMI = (string)p["CARABAYAR"],
                HISTORYTRANS = inRange.Select(t => new
                {
                    JENISINVESTASI = (string)t["JENISINVESTASI"],
                    JENISTRANSAKSI = (string)t["JENISTRANSAKSI"],
                    JUMLAHTRANSAKSI = (decimal?)t["JUMLAHTRANSAKSI"] ?? 0,
                    JUMLAHUNIT = (decimal?)t["JUMLAHUNIT"] ?? 0,
                    NAB = (decimal?)t["NAB"] ?? 0,
                    TANGGAL = ServerState.Date(t["TANGGAL"])
                }).ToList(),
                JUMLAHDANA = Math.Round(after * Nab((string)p["FUND"], to), 2),
                MANFAAT = up,
                MASABAYARPREMI = (string)p["MASABAYAR"] ?? "10 Tahun",
                NAMAPP = (string)p["NAMAPEMEGANG"],
                NAMATT = (string)p["NAMATERTANGGUNG"],
                SALDOAKHIRUNIT = after,
                SALDOAWALUNIT = before,
                STATUS = "1",
                TANGGAL_MULAIPERTANGGUNGAN = ServerState.Date(p["TGLMULAI"]),
                UP = up
            };
        }

        /// <summary>Premium schedule of one of the agent's policies (as holder or as its agent) between two dates.</summary>
        object HistoryPremi(Req r)
        {
            var me = st.AgentOfToken(r["Token"]);
            var p = MyPolicy(me, r["NoPolis"]);
            if (p == null) return new { STATUS = "0", MESSAGE = "Polis tidak ditemukan." };
            var from = ServerState.ParseClientDate(r["FromDate"]); var to = ServerState.ParseClientDate(r["ToDate"]);
            var rows = Premiums(p).Where(x => x.Due >= from && x.Due <= to).ToList();
            return new
            {
                // JUMLAH with two decimals, as a money column (500000.00): the pages format its text by its length.
                HISTORYPREMI = rows.Select(x => new { DUEDATE = x.Due, JUMLAH = decimal.Round(x.Amount, 2) + 0.00m, NOPOLIS = (string)p["NOPOLIS"], TANGGAL = x.Paid ?? DateTime.MinValue, STATUSBAYAR = x.Paid == null ? "Belum Bayar" : "Lunas" }).ToList(),
                MESSAGE = "OK",
                STATUS = "1",
                ALAMATPP = st.Agent((string)p["agent"])?["Alamat"]?.ToString(),
                NAMAPP = (string)p["NAMAPEMEGANG"],
                NOSPAJ = (string)p["NOSPAJ"],
                TANGGAL_MULAIPERTANGGUNGAN = ServerState.Date(p["TGLMULAI"]),
                TOTALPREMIPAY = Rp(rows.Where(x => x.Paid != null).Sum(x => x.Amount)),
                TOTALOUTSTANDING = Rp(rows.Where(x => x.Paid == null).Sum(x => x.Amount))
            };
        }

        /// <summary>Path of the agent's stored document of a kind: "uploads/{user}/polis/{name}.jpg.thumb", or "0" when none.</summary>
        object DocumentPath(string userId, string kind)
        {
            var d = st.Mine("documents", (userId ?? "").Trim()).LastOrDefault(x => (string)x["KIND"] == kind);
            if (d == null) return "0";
            EnsureDocumentImage(d);
            return (string)d["PATH"] + ".thumb";
        }

        internal void EnsureDocumentImage(JObject d)
        {
            if (d["PATH"] != null) return;
            var path = "uploads/" + (string)d["agent"] + "/polis/" + (string)d["NAME"] + ".jpg";
            using var img = new SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32>(640, 400, SixLabors.ImageSharp.Color.Parse((string)d["color"] ?? "#90A4AE"));
            using var ms = new System.IO.MemoryStream();
            SixLabors.ImageSharp.ImageExtensions.SaveAsJpeg(img, ms);
            st.StoreFile(path, ms.ToArray());
            d["PATH"] = path;
        }

        /// <summary>A stored document of the agent of the token, by name, as base64; "0" when there is none.</summary>
        object GetDokumen(Req r)
        {
            var me = st.AgentOfToken(r["Token"]);
            if (me == null) return "0";
            var d = st.Mine("documents", (string)me["UserId"]).FirstOrDefault(x => (string)x["NAME"] == r["nmfile"]);
            if (d == null) return "0";
            EnsureDocumentImage(d);
            var f = st.GetFile((string)d["PATH"]);
            return f == null ? "0" : Convert.ToBase64String(f.Value.Data);
        }

        object RegistrasiAD(Req r)
        {
            var me = st.AgentOfToken(r["TOKEN"]);
            if (me == null) return new { STATUS = "2", MESSAGE = "Token tidak valid.", REDIRECTLINK = "" };
            var p = MyPolicy(me, r["POLIS"]);
            if (p == null) return new { STATUS = "1", MESSAGE = "Polis tidak ditemukan.", REDIRECTLINK = "" };
            var type = st.Rows("autodebetTypes").FirstOrDefault(t => (string)t["unique_key"] == r["JENISAUTODEBET"] && ((int?)t["active"] ?? 0) == 1);
            if (type == null) return new { STATUS = "1", MESSAGE = "Jenis autodebet tidak tersedia.", REDIRECTLINK = "" };
            var history = st.List("autodebet");
            if (history.OfType<JObject>().Any(h => (string)h["NOPOLIS"] == (string)p["NOPOLIS"] && (string)h["STATUS"] == "PENDING"))
                return new { STATUS = "1", MESSAGE = "Polis ini sedang dalam proses pendaftaran e-Autodebet.", REDIRECTLINK = "" };
            var reference = "AD" + DateTime.Now.ToString("yyyyMMddHHmmss") + (string)p["NOPOLIS"];
            history.Add(new JObject { ["NOPOLIS"] = (string)p["NOPOLIS"], ["TANGGAL"] = DateTime.Now.ToString("dd/MM/yyyy HH:mm"), ["STATUS"] = "PENDING",
                ["KETERANGAN"] = "Menunggu persetujuan mandat " + (string)type["jenis_autodebet"], ["REF"] = reference });
            // The bank's mandate page, kept by this server: it is a page the app only opens.
            var html = "<html><body><h3>Mandat e-Autodebet " + (string)type["jenis_autodebet"] + "</h3><p>No. Polis " + (string)p["NOPOLIS"]
                + "</p><p>Referensi " + reference + "</p><p>Premi " + Rp((decimal?)p["PREMI"] ?? 0) + "</p></body></html>";
            st.StoreFile("autodebet/" + reference + ".html", Encoding.UTF8.GetBytes(html));
            return new { STATUS = "0", MESSAGE = "OK", REDIRECTLINK = r.Host + "/autodebet/" + reference + ".html" };
        }

        object HistoryAD(Req r)
        {
            var me = st.AgentOfToken(r["Token"]);
            if (me == null) return new { STATUS = "2", MESSAGE = "Token tidak valid.", DATA = new object[0] };
            var p = MyPolicy(me, r["NoPolis"]);
            if (p == null) return new { STATUS = "1", MESSAGE = "Polis tidak ditemukan.", DATA = new object[0] };
            var rows = st.Rows("autodebet").Where(h => (string)h["NOPOLIS"] == (string)p["NOPOLIS"]).ToList();
            if (rows.Count == 0) return new { STATUS = "1", MESSAGE = "Belum ada riwayat e-Autodebet.", DATA = new object[0] };
            return new { STATUS = "0", MESSAGE = "OK", DATA = rows.Select(h => new { NOPOLIS = (string)h["NOPOLIS"], TANGGAL = (string)h["TANGGAL"], STATUS = (string)h["STATUS"], KETERANGAN = (string)h["KETERANGAN"] }).ToList() };
        }

        /// <summary>Courier tracking of a printed policy: any policy the agent holds or sold.</summary>
        object TrackPolis(Req r)
        {
            var me = st.AgentOfToken(r["token"]);
            if (me == null) return new { STATUS = 2, ERR = "Token Not Valid" };
            var p = MyPolicy(me, r["nopolis"]);
            var d = p == null ? null : st.Rows("deliveries").FirstOrDefault(x => (string)x["NOPOLIS"] == (string)p["NOPOLIS"]);
            if (d == null) return new { STATUS = 0, ERR = "Data pengiriman polis tidak ditemukan." };
            var history = ((JArray)d["HISTORY"] ?? new JArray()).Select(h => new { date = Fmt(ServerState.Date(h["date"])), desc = (string)h["desc"] }).ToList();
            bool received = (string)d["RECEIVED"] != null;
            if (received) history.Add(new { date = Fmt(ServerState.Date(d["RECEIVED"])), desc = "Polis diterima dan dikonfirmasi oleh pemegang polis" });
            return new
            {
                AWB = (string)d["AWB"],
                AlamatPengiriman = st.Agent((string)p["agent"])?["Alamat"]?.ToString(),
                // The courier's proof of delivery: the receipt and location photos (seed media), when the delivery has them.
                DetailTandaTerima = new[] { new { PhotoLokasi = Media(r, (string)d["PHOTOLOKASI"]), PhotoTandaTerima = Media(r, (string)d["PHOTOTANDATERIMA"]), Url = "" } }
                    .Where(x => x.PhotoLokasi != "" || x.PhotoTandaTerima != "").ToList(),
                ERR = "Sukses",
                EXPEDISI = (string)d["EXPEDISI"],
                History = history,
                NAMAPP = (string)p["NAMAPEMEGANG"],
                NOPOLIS = (string)p["NOPOLIS"],
                NOTES = (string)d["NOTES"] ?? "",
                STATUS = 1,
                STATUSTRACK = received ? "DITERIMA" : (string)d["STATUSTRACK"],
                TipeTandaTerima = ""
            };
        }

        static string Media(Req r, string name) => string.IsNullOrEmpty(name) ? "" : r.Host + "/media/" + name + ".png";

        object ReceiveItem(Req r)
        {
            var me = st.AgentOfToken(r["token"]);
            if (me == null) return new { STATUS = "2", MESSAGE = "Token tidak valid." };
            var p = MyPolicy(me, r["itemnumber"]);
            var d = p == null ? null : st.Rows("deliveries").FirstOrDefault(x => (string)x["NOPOLIS"] == (string)p["NOPOLIS"]);
            if (d == null) return new { STATUS = "0", MESSAGE = "Data pengiriman polis tidak ditemukan." };
            if ((string)d["STATUSTRACK"] != "DELIVERED") return new { STATUS = "0", MESSAGE = "Polis belum sampai di alamat tujuan." };
            if (d["RECEIVED"] != null) return new { STATUS = "0", MESSAGE = "Penerimaan polis sudah dikonfirmasi." };
            d["RECEIVED"] = DateTime.Today.ToString("yyyy-MM-dd");
            return new { STATUS = "1", MESSAGE = "Terima kasih, penerimaan polis " + (string)p["NOPOLIS"] + " sudah dikonfirmasi." };
        }
    }
}
