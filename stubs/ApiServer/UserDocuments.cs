// Stand-in for the insurer's document endpoints of the "User" service: every BindingFile reply is a PDF drawn from
// the request and the server's data (policies, illustrations, statements, forms).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    public partial class UserEndpoints
    {
        static readonly CultureInfo Id = new CultureInfo("id-ID");

        internal static string Rp(decimal v) => "Rp " + v.ToString("N0", Id);

        static object File(byte[] pdf) => new { DATA = pdf, STATUS = 1, MESSAGE = "OK" };
        static object NoFile(int status, string message) => new { DATA = (byte[])null, STATUS = status, MESSAGE = message };

        static readonly Dictionary<string, string> PolicyDocs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["FormSPAJShowNew"] = "Surat Permintaan Asuransi Jiwa (SPAJ)",
            ["FormSPAJSyariahShowNew"] = "SPAJ Syariah",
            ["FormSPAJIstikmalShowNew"] = "SPAJ Asuransi Istikmal",
            ["FormIlustrasiShowNew"] = "Ilustrasi Manfaat",
            ["FormSuratPernyataanShowNew"] = "Surat Pernyataan",
            ["FormCatatanShowNew"] = "Catatan",
            ["FormPersetujuanShowNew"] = "Persetujuan",
            ["FormGALRIDORPROShowNew"] = "Lampiran Galridor Pro",
            ["FormDocumentsgalridornewLampiran"] = "Lampiran Galridor Pro",
            ["FormDocumentsIstikmalLampiran"] = "Lampiran Istikmal",
            ["FormDocumentsProteksi8lampiran"] = "Lampiran Proteksi Delapan",
            ["FormDocumentsrensazoLampiran"] = "Lampiran Rensazo",
            ["FormDATAASURANSISHOWNEW"] = "Data Asuransi",
            ["FormRINCIANMANFAATASURANSISHOWNEW"] = "Rincian Manfaat Asuransi",
            ["IlustrasiGainShowShowNew"] = "Ilustrasi Gain Protection",
            ["FormSPAJShow"] = "Surat Permintaan Asuransi Jiwa (SPAJ)",
            ["FormIlustrasiShow"] = "Ilustrasi Manfaat",
            ["FormSuratPernyataanShow"] = "Surat Pernyataan",
            ["FormCatatanShow"] = "Catatan",
            ["FormPersetujuanShow"] = "Persetujuan",
            ["FormGALRIDORPROShow"] = "Lampiran Galridor Pro",
        };

        partial void RegisterMore(Dictionary<string, Func<Req, object>> routes)
        {
            foreach (var kv in PolicyDocs)
            {
                var title = kv.Value;
                routes["User/" + kv.Key] = r => PolicyDocument(title, r);
            }
            // These forms send Premi as the position of the chosen premium in their list.
            var fivePremiums = new[] { 350000m, 500000m, 700000m, 1000000m, 2000000m };
            var threePremiums = new[] { 350000m, 700000m, 1000000m };
            routes["User/FormIlustrasiIstikmal"] = r => Illustration("Ilustrasi Manfaat Asuransi Istikmal", r, 0.05m, fivePremiums);
            routes["User/FormIlustrasiProteksiDelapan"] = r => Illustration("Ilustrasi Manfaat Asuransi Proteksi Delapan", r, 0.04m, fivePremiums);
            routes["User/FormIlustrasiRensazo"] = r => Illustration("Ilustrasi Manfaat Asuransi RensaZo", r, 0.05m, threePremiums);
            routes["User/FormIlustrasiTempB"] = r => Illustration("Ilustrasi Manfaat Galridor Pro", r, 0.07m, threePremiums);
            routes["User/FormIlustrasiAsuransiMapan"] = r => Illustration("Ilustrasi Manfaat Asuransi Mapan", r, 0.05m);
            routes["User/IlustrasiGainShow"] = r => Illustration("Ilustrasi Manfaat Gain Protection", r, 0.06m);
            routes["User/FormSPKAAJI"] = SpkForm;
            routes["User/SuratPajakShow"] = r => FilledForm("Surat Pernyataan Pajak", r, "Id", "Nama", "kodeagen", "ktp", "Jk", "hp", "alamat", "pekerjaan", "Npwp", "namanpwp", "ptkp", "periode");
            routes["User/SuratPernyataanTidakPunyaNPWPShow"] = r => FilledForm("Surat Pernyataan Tidak Memiliki NPWP", r, "Id", "Nama", "kodeagen", "ktp", "Jk", "hp", "alamat", "pekerjaan");
            routes["User/Bonus"] = BonusStatement;
            routes["User/BonusMingguan"] = BonusStatement;
            routes["User/pph"] = Pph;
            routes["User/MutasiShow"] = Mutasi;
            routes["User/HistoryPremiShow"] = r => PolicyStatement(r, true);
            routes["User/HistoryTransaksiShow"] = r => PolicyStatement(r, false);
            RegisterPortfolio(routes);
            RegisterAccount(routes);
            RegisterService(routes);
            RegisterKits(routes);
            RegisterRequests(routes);
        }

        partial void RegisterPortfolio(Dictionary<string, Func<Req, object>> routes);
        partial void RegisterAccount(Dictionary<string, Func<Req, object>> routes);
        partial void RegisterService(Dictionary<string, Func<Req, object>> routes);
        partial void RegisterKits(Dictionary<string, Func<Req, object>> routes);
        partial void RegisterRequests(Dictionary<string, Func<Req, object>> routes);

        JObject PolicyBySpaj(string userId, string nospaj)
        {
            var all = st.Rows("policies");
            if (!string.IsNullOrEmpty(nospaj))
                return all.FirstOrDefault(p => (string)p["NOSPAJ"] == nospaj.Trim() && (string.IsNullOrEmpty(userId) || (string)p["agent"] == userId.Trim()));
            return all.FirstOrDefault(p => (string)p["agent"] == userId && (string)p["ROLE"] == "PEMEGANG");
        }

        object PolicyDocument(string title, Req r)
        {
            var p = PolicyBySpaj(r["UserID"], r["nospaj"]);
            if (p == null) return NoFile(0, "Dokumen tidak ditemukan.");
            var rows = new List<(string, string)>
            {
                ("No. Polis", (string)p["NOPOLIS"]), ("No. SPAJ", (string)p["NOSPAJ"]), ("Produk", (string)p["PRODUK"]),
                ("Pemegang Polis", (string)p["NAMAPEMEGANG"]), ("Tertanggung", (string)p["NAMATERTANGGUNG"]),
                ("Premi", Rp((decimal?)p["PREMI"] ?? 0)), ("Cara Bayar", (string)p["CARABAYAR"]),
                ("Mulai Pertanggungan", Fmt(ServerState.Date(p["TGLMULAI"]))), ("Status", (string)p["STATUS"])
            };
            return File(PdfMaker.Document(title, rows));
        }

        /// <summary>A benefit illustration: yearly premium paid and the projected fund at the product's assumed return,
        /// to age 70 (at most 30 years).</summary>
        object Illustration(string title, Req r, decimal rate, decimal[] premiums = null)
        {
            var nama = r["Nama"] ?? r["UserID"] ?? r["UserId"];
            var premiText = (r["Premi"] ?? r["premi"] ?? "").Replace(".", "").Replace(",", "");
            if (premiums != null && int.TryParse(premiText, out var pos))
                premiText = pos >= 0 && pos < premiums.Length ? premiums[pos].ToString(CultureInfo.InvariantCulture) : "";
            if (string.IsNullOrWhiteSpace(nama) || !decimal.TryParse(premiText, NumberStyles.Number, CultureInfo.InvariantCulture, out var premi) || premi <= 0)
                return NoFile(0, "Nama dan premi harus diisi.");
            int.TryParse(r["Umur"] ?? r["umur"], out var umur);
            if (umur <= 0 || umur > 70) return NoFile(0, "Usia harus antara 1 dan 70 tahun.");
            var bayar = (r["bayar"] ?? "12").Trim();
            int perYear = bayar switch { "1" => 1, "2" or "Semesteran" => 2, "4" or "Kuartalan" => 4, _ => 12 };
            if (bayar.StartsWith("Tahun", StringComparison.OrdinalIgnoreCase)) perYear = 1;
            int years = Math.Min(30, 70 - umur);
            int.TryParse(r["pilih_masa"], out var masa);
            if (masa > 0) years = Math.Min(years, masa);
            decimal yearly = premi * perYear, fund = 0, paid = 0;
            var table = new List<string[]> { new[] { "Tahun", "Usia", "Premi Dibayar", "Nilai Dana", "Manfaat Meninggal" } };
            for (int y = 1; y <= years; y++)
            {
                paid += yearly;
                fund = Math.Round((fund + yearly * 0.95m) * (1 + rate), 0);
                var death = Math.Max(yearly * 10, fund);
                table.Add(new[] { y.ToString(), (umur + y).ToString(), Rp(paid), Rp(fund), Rp(death) });
            }
            var rows = new List<(string, string)>
            {
                ("Nama", nama), ("Jenis Kelamin", (r["JK"] ?? "") == "F" || (r["JK"] ?? "") == "2" || (r["JK"] ?? "").StartsWith("W") || (r["JK"] ?? "").StartsWith("P") ? "Wanita" : "Laki-Laki"),
                ("Usia", umur.ToString()), ("Premi", Rp(premi) + " x " + perYear + " per tahun"),
                ("Asumsi hasil investasi", (rate * 100).ToString("0.#", CultureInfo.InvariantCulture) + "% per tahun"),
                ("Agen", ((r["NamaAgen"] ?? r["nama_agen"]) + " (" + (r["KodeAgen"] ?? r["kode_agen"]) + ")").Trim())
            };
            return File(PdfMaker.Document(title, rows, table));
        }

        object SpkForm(Req r)
        {
            var a = st.Agent(r["UserID"]);
            if (a == null) return NoFile(0, "User ID tidak terdaftar.");
            return FilledForm("Surat Perjanjian Keagenan", r, "UserID", "Nama", "TempatLahir", "TglLahir", "NIK", "Alamat");
        }

        object FilledForm(string title, Req r, params string[] keys)
        {
            if (string.IsNullOrWhiteSpace(r["Nama"])) return NoFile(0, "Nama harus diisi.");
            return File(PdfMaker.Document(title, keys.Select(k => (k, r[k]))));
        }

        bool InDownline(string top, string userId)
        {
            var a = st.Agent(userId);
            for (int i = 0; a != null && i < 20; i++)
            {
                var up = (string)a["Upline"];
                if (up == top) return true;
                a = st.Agent(up);
            }
            return false;
        }

        /// <summary>Income statement: STATUS 0 with the PDF (or no DATA when that month has none); 2 = the user is logged in
        /// elsewhere; 4 = the partner is licensed; 5 = not a partner in the structure; 6 = the partner ranks the same or higher.</summary>
        object BonusStatement(Req r)
        {
            var me = st.AgentOfToken(r["Token"] ?? r["token"]);
            if (me == null || !st.IsLatest(r["Token"] ?? r["token"], (string)me["UserId"])) return NoFile(2, "");
            var search = (r["searchid"] ?? r["SearchID"] ?? (string)me["UserId"]).Trim();
            var who = st.Agent(search);
            if (search != (string)me["UserId"])
            {
                if (who == null || !InDownline((string)me["UserId"], search)) return NoFile(5, "");
                if (Licensed(who)) return NoFile(4, "");
                if (((int?)who["Rank"] ?? 1) >= ((int?)me["Rank"] ?? 1)) return NoFile(6, "");
            }
            var periode = r["Periode"] ?? (r["Tahun"] + (r["Bulan"] ?? "").PadLeft(2, '0'));
            var b = st.Mine("bonuses", search).FirstOrDefault(x => (string)x["PERIODE"] == periode);
            if (b == null) return NoFile(0, "");
            var items = ((JArray)b["ITEMS"]).Select(i => new[] { (string)i[0], Rp((decimal)i[1]) }).ToList();
            var total = ((JArray)b["ITEMS"]).Sum(i => (decimal)i[1]);
            items.Insert(0, new[] { "Keterangan", "Jumlah" });
            items.Add(new[] { "Total", Rp(total) });
            return new
            {
                DATA = PdfMaker.Document("Income Statement " + periode, new List<(string, string)>
                {
                    ("ID", search), ("Nama", (string)who["NamaAgen"]), ("Kode Agen", (string)who["KodeAgen"]), ("Periode", periode)
                }, items),
                STATUS = 0,
                MESSAGE = "OK"
            };
        }

        /// <summary>Tax slip (Bukti Potong PPh 21) for a month: 5% of that month's bonus, as a PDF in base64.</summary>
        object Pph(Req r)
        {
            var me = st.AgentOfToken(r["Token"]);
            if (me == null && st.Issued(r["Token"])) return new { FILE = "", MESSAGE = "Object reference not set to an instance of an object.", PERIODE = r["periode"], STATUS = 1 };
            if (me == null) return new { FILE = "", MESSAGE = "Sesi anda telah berakhir.", PERIODE = r["periode"], STATUS = 0 };
            var search = string.IsNullOrWhiteSpace(r["searchid"]) ? (string)me["UserId"] : r["searchid"].Trim();
            if (search != (string)me["UserId"] && !InDownline((string)me["UserId"], search))
                return new { FILE = "", MESSAGE = "Tidak terdaftar sebagai mitra anda dalam struktur", PERIODE = r["periode"], STATUS = 2 };
            var b = st.Mine("bonuses", search).FirstOrDefault(x => (string)x["PERIODE"] == r["periode"]);
            if (b == null) return new { FILE = "", MESSAGE = "Bukti potong pajak belum tersedia.", PERIODE = r["periode"], STATUS = 2 };
            var bruto = ((JArray)b["ITEMS"]).Sum(i => (decimal)i[1]);
            var who = st.Agent(search);
            var pdf = PdfMaker.Document("Bukti Potong PPh 21 " + r["periode"], new List<(string, string)>
            {
                ("Nama", (string)who["NamaAgen"]), ("NPWP", (string)who["NPWP"]), ("NIK", (string)who["NIK"]),
                ("Penghasilan Bruto", Rp(bruto)), ("Dasar Pengenaan (50%)", Rp(bruto / 2)), ("PPh 21 Dipotong (5%)", Rp(Math.Round(bruto / 2 * 0.05m)))
            });
            // The app opens the file only when MESSAGE is "Sukses".
            return new { FILE = Convert.ToBase64String(pdf), MESSAGE = "Sukses", PERIODE = r["periode"], STATUS = 1 };
        }

        /// <summary>Bonus mutation statement over a range of months: every bonus paid between PeriodeAwal and PeriodeAkhir.</summary>
        object Mutasi(Req r)
        {
            var me = st.AgentOfToken(r["Token"]);
            if (me == null) return NoFile(0, "");
            var from = r["PeriodeAwal"] ?? ""; var to = r["PeriodeAkhir"] ?? "";
            if (string.CompareOrdinal(from, to) > 0) return NoFile(2, "Periode awal harus sebelum periode akhir.");
            var rows = st.Mine("bonuses", (string)me["UserId"]).Where(b => string.CompareOrdinal((string)b["PERIODE"], from) >= 0 && string.CompareOrdinal((string)b["PERIODE"], to) <= 0)
                .OrderBy(b => (string)b["PERIODE"]).ToList();
            if (rows.Count == 0) return new { DATA = (byte[])null, STATUS = 1, MESSAGE = "" };
            var table = new List<string[]> { new[] { "Periode", "Keterangan", "Jumlah" } };
            decimal total = 0;
            foreach (var b in rows)
                foreach (var i in (JArray)b["ITEMS"])
                {
                    table.Add(new[] { (string)b["PERIODE"], (string)i[0], Rp((decimal)i[1]) });
                    total += (decimal)i[1];
                }
            table.Add(new[] { "", "Total", Rp(total) });
            return File(PdfMaker.Document("Mutasi Statement", new List<(string, string)>
            {
                ("ID", (string)me["UserId"]), ("Nama", r["Nama"] ?? (string)me["NamaAgen"]), ("Kode Agen", r["KodeAgen"] ?? (string)me["KodeAgen"]), ("Periode", from + " - " + to)
            }, table));
        }

        internal JObject MyPolicy(JObject me, string nopolis) =>
            me == null ? null : st.Rows("policies").FirstOrDefault(p => (string)p["NOPOLIS"] == (nopolis ?? "").Trim() && (string)p["agent"] == (string)me["UserId"]);

        object PolicyStatement(Req r, bool premiums)
        {
            var me = st.AgentOfToken(r["Token"]);
            var p = MyPolicy(me, r["NoPolis"]);
            if (p == null) return NoFile(0, "Polis tidak ditemukan.");
            var from = ServerState.ParseClientDate(r["FromDate"]); var to = ServerState.ParseClientDate(r["ToDate"]);
            var head = new List<(string, string)> { ("No. Polis", (string)p["NOPOLIS"]), ("Pemegang Polis", (string)p["NAMAPEMEGANG"]), ("Periode", Fmt(from) + " - " + Fmt(to)) };
            List<string[]> table;
            if (premiums)
            {
                table = Premiums(p).Where(x => x.Due >= from && x.Due <= to)
                    .Select(x => new[] { Fmt(x.Due), x.Paid == null ? "-" : Fmt(x.Paid.Value), Rp(x.Amount), x.Paid == null ? "Belum Bayar" : "Lunas" }).ToList();
                table.Insert(0, new[] { "Jatuh Tempo", "Tanggal Bayar", "Jumlah", "Status" });
            }
            else
            {
                table = st.Rows("transactions").Where(t => (string)t["NOPOLIS"] == (string)p["NOPOLIS"])
                    .Where(t => ServerState.Date(t["TANGGAL"]) >= from && ServerState.Date(t["TANGGAL"]) <= to)
                    .Select(t => new[] { Fmt(ServerState.Date(t["TANGGAL"])), (string)t["JENISTRANSAKSI"], (string)t["JENISINVESTASI"], Rp((decimal)t["JUMLAHTRANSAKSI"]) }).ToList();
                table.Insert(0, new[] { "Tanggal", "Transaksi", "Dana", "Jumlah" });
            }
            return File(PdfMaker.Document(premiums ? "History Pembayaran Premi" : "History Transaksi", head, table));
        }

        /// <summary>The premium schedule of a policy from its start date to today: due dates by its payment mode,
        /// paid unless the seed lists the due date in UNPAID.</summary>
        internal static List<(DateTime Due, DateTime? Paid, decimal Amount)> Premiums(JObject p)
        {
            var start = ServerState.Date(p["TGLMULAI"]);
            int months = ((string)p["CARABAYAR"]) switch { "Tahunan" => 12, "Semesteran" => 6, "Triwulanan" => 3, _ => 1 };
            var unpaid = (p["UNPAID"] as JArray)?.Select(x => ServerState.Date(x).Date).ToHashSet() ?? new HashSet<DateTime>();
            var list = new List<(DateTime, DateTime?, decimal)>();
            for (var d = start; d <= DateTime.Today && start != DateTime.MinValue; d = d.AddMonths(months))
                list.Add((d, unpaid.Contains(d.Date) || d.AddDays(2) > DateTime.Today ? (DateTime?)null : d.AddDays(2), (decimal?)p["PREMI"] ?? 0));
            return list;
        }
    }
}
