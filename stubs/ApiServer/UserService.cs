// Stand-in for the insurer's service endpoints of the "User" service: customer-care tickets, tax statement,
// loyalty contest, network (downline) and the performance dashboard.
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
        partial void RegisterService(Dictionary<string, Func<Req, object>> routes)
        {
            routes["User/Complain"] = r => Tickets(r["User_ID"], null);
            routes["User/ComplainStatus"] = r => Tickets(r["User_ID"], r["Status"]);
            // The open tickets: the app refuses a new ticket at 4 ("sudah mempunyai 4 tiket dengan status open").
            routes["User/JmlKomplain"] = r => Count(st.Mine("tickets", r["userid"]).Where(t => (string)t["Status"] == "Open"));
            routes["User/CSNew"] = CsNew;
            routes["User/NoTiket"] = NoTiket;
            routes["User/KomplainKeWellario"] = NewTicket;
            routes["User/CSDetail"] = CsDetail;
            routes["User/CloseKomplainDariWellario"] = CloseTicket;
            routes["User/ReOpenKomplainDariWellario"] = ReOpenTicket;
            routes["User/datapajak"] = DataPajak;
            routes["User/ShowDataPajak"] = ShowDataPajak;
            routes["User/PostPajak"] = PostPajak;
            routes["User/kontesumroh"] = Kontes;
            routes["User/SearchID"] = SearchId;
            routes["User/Dashboard"] = Dashboard;
        }

        // ---- customer care ----

        JObject Ticket(string no) => st.Rows("tickets").FirstOrDefault(t => (string)t["No_Tiket"] == (no ?? "").Trim());

        object Tickets(string userId, string status)
        {
            if (st.Agent(userId) == null) return new { Status = false, Message = "User ID tidak terdaftar.", Result = new object[0] };
            var rows = st.Mine("tickets", userId.Trim())
                .Where(t => status == null || string.Equals((string)t["Status"], status, StringComparison.OrdinalIgnoreCase)
                            || (status == "Completed" && (string)t["Status"] == "Complete"))
                .OrderByDescending(t => ServerState.Date(t["Tanggal"])).ToList();
            return new
            {
                Status = true,
                Message = "OK",
                Result = rows.Select((t, i) => new
                {
                    ID = (int?)t["ID"] ?? i + 1,
                    User_ID = (string)t["agent"],
                    No_Tiket = (string)t["No_Tiket"],
                    Tanggal = ServerState.Date(t["Tanggal"]),
                    Email = (string)t["Email"], Nama = (string)t["Nama"], No_HP = (string)t["No_HP"],
                    Kategori = (string)t["Kategori"], Sub_Kategori = (string)t["Sub_Kategori"], Deskripsi = (string)t["Deskripsi"],
                    Jawaban = (string)t["Jawaban"] ?? "", User = (string)t["agent"],
                    // "/" = no attachment, as the app sends it.
                    Lampiran1 = (string)t["Lampiran1"] ?? "/", Lampiran1_Url = (string)t["Lampiran1_Url"] ?? "/",
                    Lampiran2 = (string)t["Lampiran2"] ?? "/", Lampiran2_Url = (string)t["Lampiran2_Url"] ?? "/",
                    Status = (string)t["Status"], id_cms = (string)t["id_cms"], subject = (string)t["subject"], request_type = (string)t["request_type"]
                }).ToList()
            };
        }

        object CsNew(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            if (a == null) return new { Status = "0", Err = "Token tidak valid." };
            return new
            {
                Email = (string)a["Email"],
                Err = "",
                Hp = (string)a["NoHP"],
                ListKategori = st.Rows("csCategories").Select(c => new { NamaKategori = (string)c["NamaKategori"], cmsId = (string)c["cmsId"], Site = (string)c["Site"], ListName = (string)c["ListName"] }).ToList(),
                Nama = (string)a["NamaAgen"],
                Status = "1"
            };
        }

        /// <summary>Reserves the next ticket number of a year: CS{yy}{nnnn}, 8 characters (the app cuts the number back out of
        /// its stored "No Tiket : " text as 8 characters).</summary>
        object NoTiket(Req r)
        {
            var year = int.TryParse(r["thn"], out var y) ? y : DateTime.Today.Year;
            var prefix = "CS" + (year % 100).ToString("00");
            var counters = (JObject)(st.Seed["ticketCounter"] ?? (st.Seed["ticketCounter"] = new JObject()));
            var used = st.Rows("tickets").Where(t => ((string)t["No_Tiket"]).StartsWith(prefix)).Count();
            var n = Math.Max((int?)counters[year.ToString()] ?? 0, used) + 1;
            counters[year.ToString()] = n;
            return prefix + n.ToString("0000");
        }

        /// <summary>Opens a ticket under a reserved number; "sukses", or the reason it was refused.</summary>
        object NewTicket(Req r)
        {
            var a = st.Agent(r["UserID"]);
            if (a == null) return "User ID tidak terdaftar.";
            var no = (r["No_Tiket"] ?? "").Trim();
            if (!no.StartsWith("CS") || Ticket(no) != null) return "Nomor tiket tidak valid.";
            if (string.IsNullOrWhiteSpace(r["Message"])) return "Deskripsi harus diisi.";
            if (st.Mine("tickets", (string)a["UserId"]).Count(t => (string)t["Status"] == "Open") >= 4) return "Masih ada 4 tiket yang belum selesai.";
            st.List("tickets").Add(new JObject
            {
                ["agent"] = (string)a["UserId"], ["ID"] = st.NextId("tickets", "ID"), ["No_Tiket"] = no, ["Tanggal"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                ["Email"] = r["Email"], ["Nama"] = r["Nama"], ["No_HP"] = r["No_HP"], ["Kategori"] = r["Kategori"], ["Sub_Kategori"] = r["SubKategori"],
                ["Deskripsi"] = r["Message"], ["Jawaban"] = "", ["Lampiran1"] = r["Lampiran1"], ["Lampiran1_Url"] = r["Lampiran1_Url"],
                ["Lampiran2"] = r["Lampiran2"], ["Lampiran2_Url"] = r["Lampiran2_Url"], ["Status"] = "Open", ["id_cms"] = r["CmsId"],
                ["subject"] = r["Subject"], ["request_type"] = r["RequestType"], ["NoPolis"] = r["NoPolis"], ["ListName"] = r["ListName"],
                ["thread"] = new JArray(new JObject { ["Tanggal"] = DateTime.Now, ["Tanya"] = r["Message"], ["Jawab"] = "" })
            });
            return "sukses";
        }

        /// <summary>The ticket's re-openings (the thread after the first question), which the detail page shows under "Tanggal ReOpen".</summary>
        object CsDetail(Req r)
        {
            var t = Ticket(r["NoTiket"]);
            if (t == null) return new { Status = false, Result = new object[0] };
            var thread = (t["thread"] as JArray)?.OfType<JObject>().Skip(1).ToList() ?? new List<JObject>();
            return new { Status = true, Result = thread.Select(x => new { Tanggal = ServerState.Date(x["Tanggal"]), NoTiket = (string)t["No_Tiket"], Tanya = (string)x["Tanya"], Jawab = (string)x["Jawab"] ?? "" }).ToList() };
        }

        /// <summary>Closes a completed ticket with a rating (1 Tidak Puas .. 5 Sangat Puas); "sukses" or the reason.</summary>
        object CloseTicket(Req r)
        {
            var t = Ticket(r["No_Tiket"]);
            if (t == null) return "Tiket tidak ditemukan.";
            if ((string)t["Status"] != "Completed" && (string)t["Status"] != "Complete") return "Tiket belum selesai.";
            if (!int.TryParse(r["Rating"], out var rating) || rating < 1 || rating > 5) return "Rating tidak valid.";
            t["Status"] = "Closed";
            t["Rating"] = rating;
            return "sukses";
        }

        object ReOpenTicket(Req r)
        {
            var t = Ticket(r["No_Tiket"]);
            if (t == null) return "Tiket tidak ditemukan.";
            if ((string)t["Status"] != "Completed" && (string)t["Status"] != "Complete") return "Tiket belum selesai.";
            if (string.IsNullOrWhiteSpace(r["Deskripsi"])) return "Deskripsi harus diisi.";
            t["Status"] = "Open";
            var thread = t["thread"] as JArray ?? new JArray(new JObject { ["Tanggal"] = t["Tanggal"], ["Tanya"] = t["Deskripsi"], ["Jawab"] = t["Jawaban"] });
            thread.Add(new JObject { ["Tanggal"] = DateTime.Now, ["Tanya"] = r["Deskripsi"], ["Jawab"] = "" });
            t["thread"] = thread;
            return "sukses";
        }

        // ---- tax statement ----

        object DataPajak(Req r)
        {
            var a = st.AgentOfToken(r["token"]);
            if (a == null) return new { STATUS = 0, MESSAGE = "Token tidak valid." };
            var s = st.Mine("taxStatements", (string)a["UserId"]).LastOrDefault();
            return new
            {
                ALAMAT = (string)s?["ALAMAT"] ?? (string)a["Alamat"],
                GENDER = (string)s?["GENDER"] ?? ((string)a["JK"] == "F" ? "Wanita" : "Pria"),
                IDMEMBER = (string)a["UserId"],
                KODEAGEN = (string)a["KodeAgen"],
                MESSAGE = s == null ? "Belum ada surat pernyataan pajak." : "OK",
                NAMAWAJIBPAJAK = (string)s?["NAMAWAJIBPAJAK"] ?? (string)a["NamaAgen"],
                NAMANPWP = (string)s?["NAMANPWP"] ?? (string.IsNullOrEmpty((string)a["NPWP"]) ? "" : (string)a["NamaAgen"]),
                NOKTP = (string)s?["NOKTP"] ?? (string)a["NIK"],
                NOTELPHP = (string)s?["NOTELPHP"] ?? (string)a["NoHP"],
                NPWP = (string)s?["NPWP"] ?? (string)a["NPWP"],
                PEKERJAAN = (string)s?["PEKERJAAN"] ?? "Pekerja Dinas Luar Asuransi",
                STATUS = 1
            };
        }

        object ShowDataPajak(Req r)
        {
            var id = r["idmember"] ?? r["UserID"];
            var s = st.Mine("taxStatements", (id ?? "").Trim()).LastOrDefault();
            if (s == null) return new { STATUS = 0 };
            return new
            {
                STATUS = 1,
                ALAMAT = (string)s["ALAMAT"], FOTOKK = (string)s["FOTOKK"], FOTOKTP = (string)s["FOTOKTP"], FOTONPWP = (string)s["FOTONPWP"],
                FOTOSURATKETERANGAN = (string)s["FOTOSURATPERNYATAAN"], HP = (string)s["NOTELPHP"], ID_MEMBER = (string)s["agent"],
                JENIS_KELAMIN = (string)s["GENDER"], KODE_AGEN = (string)s["KODEAGEN"], NAMA_WAJIB_PAJAK = (string)s["NAMAWAJIBPAJAK"],
                NO_KTP = (string)s["NOKTP"], NPWP = (string)s["NPWP"], PEKERJAAN = (string)s["PEKERJAAN"], PTKP = (string)s["PTKP"],
                RECNUM = (string)s["RECNUM"], TGL_SUBMIT = (string)s["TGL_SUBMIT"]
            };
        }

        /// <summary>Saves the agent's tax statement for a period; "code,message": "1,..." when saved, "2,reason" when refused.</summary>
        object PostPajak(Req r)
        {
            var a = st.AgentOfToken(r["TOKEN"]);
            if (a == null) return "2,Token tidak valid";
            if (string.IsNullOrWhiteSpace(r["NAMAWAJIBPAJAK"]) || (r["NOKTP"] ?? "").Length != 16) return "2,Nama dan No. KTP (16 digit) harus diisi";
            if (string.IsNullOrWhiteSpace(r["FOTOKTP"])) return "2,Foto KTP harus diunggah";
            if (!string.IsNullOrWhiteSpace(r["NPWP"]) && r["NPWP"].Count(char.IsDigit) < 15) return "2,NPWP tidak valid";
            var row = new JObject { ["agent"] = (string)a["UserId"], ["RECNUM"] = (st.List("taxStatements").Count + 1).ToString(), ["TGL_SUBMIT"] = DateTime.Today.ToString("dd/MM/yyyy") };
            foreach (var k in new[] { "KODEAGEN", "NAMAWAJIBPAJAK", "NOKTP", "NOTELPHP", "NPWP", "NAMANPWP", "GENDER", "PEKERJAAN", "ALAMAT", "PTKP", "PERIODE", "FOTOKTP", "FOTOKK", "FOTONPWP", "FOTOSURATPERNYATAAN" })
                row[k] = r[k] ?? "";
            st.List("taxStatements").Add(row);
            return "1,nomor " + (string)row["RECNUM"] + " periode " + (r["PERIODE"] ?? "");
        }

        // ---- loyalty contest ----

        /// <summary>Contest standings: the premium each agent wrote in the contest period, ranked (HTML).</summary>
        object Kontes(Req r)
        {
            var a = st.AgentOfToken(r["token"]);
            if (a == null) return new { STATUS = 2, MESSAGE = "Token Not Valid.", DATA = "" };
            var c = st.Seed["contest"];
            if (c == null) return new { STATUS = 0, MESSAGE = "Belum ada program loyalitas.", DATA = "" };
            var from = ServerState.Date(c["from"]); var to = ServerState.Date(c["to"]);
            var target = (decimal?)c["target"] ?? 0;
            var ranking = st.Rows("agents").Where(x => ((int?)x["AksesUser"] ?? 0) == 0).Select(x => new
            {
                Id = (string)x["UserId"], Nama = (string)x["NamaAgen"],
                Premi = st.Rows("policies").Where(p => (string)p["agent"] == (string)x["UserId"] && ServerState.Date(p["TGLMULAI"]) >= from && ServerState.Date(p["TGLMULAI"]) <= to).Sum(p => (decimal?)p["PREMI"] ?? 0)
            }).OrderByDescending(x => x.Premi).ToList();
            var html = new StringBuilder("<h3>" + (string)c["title"] + "</h3><p>Periode " + Fmt(from) + " s.d " + Fmt(to) + ", target " + Rp(target) + "</p><table>");
            int i = 0;
            foreach (var x in ranking)
                html.Append("<tr><td>" + (++i) + "</td><td>" + x.Id + "</td><td>" + x.Nama + "</td><td>" + Rp(x.Premi) + "</td><td>" + (x.Premi >= target ? "Lolos" : "Belum") + "</td></tr>");
            html.Append("</table>");
            return new { STATUS = 1, MESSAGE = "OK", DATA = html.ToString() };
        }

        // ---- network ----

        static DateTime PeriodEnd(string periode)
        {
            if (periode != null && periode.Length == 6 && int.TryParse(periode.Substring(0, 4), out var y) && int.TryParse(periode.Substring(4), out var m) && m >= 1 && m <= 12)
                return new DateTime(y, m, 1).AddMonths(1).AddDays(-1);
            return DateTime.Today;
        }

        decimal PersonalPremium(string id, DateTime end) =>
            st.Rows("policies").Where(p => (string)p["agent"] == id && ServerState.Date(p["TGLMULAI"]) <= end).Sum(p => (decimal?)p["PREMI"] ?? 0);

        List<JObject> Downline(string id) => st.Rows("agents").Where(x => (string)x["Upline"] == id).ToList();

        decimal GroupPremium(string id, DateTime end) => PersonalPremium(id, end) + Downline(id).Sum(d => GroupPremium((string)d["UserId"], end));

        object Node(JObject a, DateTime end, int depth)
        {
            var id = (string)a["UserId"];
            var children = Downline(id);
            var personal = PersonalPremium(id, end);
            var group = GroupPremium(id, end);
            return new
            {
                ID = id,
                NAMA = (string)a["NamaAgen"],
                PARENTID = (string)a["Upline"] ?? "",
                STATUS = ((int?)a["AksesUser"] ?? 0) == 0 ? 1 : 0,
                IS_LAST = children.Count == 0,
                HAVE_CHILDREN = children.Count > 0,
                FPREMIGROUP = group, FPREMIGROUPSYSTEM = group, FPREMIPRIBADI = personal, FPREMIPRIBADISYSTEM = personal,
                STATUSMEMBER = ((int?)a["AksesUser"] ?? 0) == 0 ? "Aktif" : "Non Anggota",
                PERINGKAT = ((int?)a["Rank"] ?? 1) switch { 3 => "Manager", 2 => "Supervisor", _ => "Agen" },
                BONUSPOSISI = group >= 1000000 ? "Ya" : "Tidak",
                NOPOLIS = string.Join(", ", st.Mine("policies", id).Where(p => (string)p["ROLE"] == "PEMEGANG").Select(p => (string)p["NOPOLIS"])),
                SPONSOR = (string)a["KodeReferensi"] ?? "",
                JUMLAHDOWNLINE = children.Count,
                KODEAGEN = (string)a["KodeAgen"],
                NOLISENSI = (string)a["KodeLisensiAAJI"],
                STATUSAGEN = Licensed(a) ? "Berlisensi" : "Belum Berlisensi",
                CHILDREN = depth >= 3 ? new object[0] : children.Select(c => Node(c, end, depth + 1)).ToArray()
            };
        }

        /// <summary>The network under a member ID (the agent or a member of the agent's downline), three levels deep;
        /// a policy number finds its holder. Status false = the token is not the user's latest.</summary>
        object SearchId(Req r)
        {
            var me = st.AgentOfToken(r["Token"]);
            if (me == null || !st.IsLatest(r["Token"], (string)me["UserId"])) return new { Status = false, Total = 0, Result = new object[0] };
            var key = (r["UserId"] ?? "").Trim();
            var who = st.Agent(key) ?? st.Agent((string)st.Rows("policies").FirstOrDefault(p => (string)p["NOPOLIS"] == key && (string)p["ROLE"] == "PEMEGANG")?["agent"]);
            var myId = (string)me["UserId"];
            if (who == null || ((string)who["UserId"] != myId && !InDownline(myId, (string)who["UserId"])))
                return new { Status = true, Total = 0, Result = new object[0] };
            var node = Node(who, PeriodEnd(r["Periode"]), 1);
            return new { Status = true, Total = 1, Result = new[] { node } };
        }

        object Dashboard(Req r)
        {
            var me = st.AgentOfToken(r["Token"]);
            if (me == null) return new { STATUS = 2, MESSAGE = "Token Not Valid.", DATADASHBOARD = "" };
            var who = st.Agent(r["UserID"]);
            if (who == null || ((string)who["UserId"] != (string)me["UserId"] && !InDownline((string)me["UserId"], (string)who["UserId"])))
                return new { STATUS = 0, MESSAGE = "Tidak terdaftar sebagai mitra anda dalam struktur", DATADASHBOARD = "" };
            var end = PeriodEnd(r["Periode"]);
            var id = (string)who["UserId"];
            var html = "<h3>Dashboard " + id + " - " + (string)who["NamaAgen"] + "</h3><p>Periode " + end.ToString("MM/yyyy") + "</p><table>"
                + "<tr><td>Premi Pribadi</td><td>" + Rp(PersonalPremium(id, end)) + "</td></tr>"
                + "<tr><td>Premi Grup</td><td>" + Rp(GroupPremium(id, end)) + "</td></tr>"
                + "<tr><td>Jumlah Downline</td><td>" + Downline(id).Count + "</td></tr>"
                + "<tr><td>Polis Aktif</td><td>" + st.Mine("policies", id).Count(p => (string)p["STATUS"] == "INFORCE") + "</td></tr>"
                + "<tr><td>Lisensi</td><td>" + (Licensed(who) ? "Aktif s.d " + Fmt(ServerState.Date(who["ExpiredLisensi"])) : "Tidak aktif") + "</td></tr></table>";
            return new { STATUS = 1, MESSAGE = "OK", DATADASHBOARD = html };
        }
    }
}
