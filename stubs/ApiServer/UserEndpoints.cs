// Stand-in for the insurer's "User" service: login and session, home page data, badges, banners and pop-ups.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    public partial class UserEndpoints
    {
        ServerState st;

        public static void Register(Dictionary<string, Func<Req, object>> routes, ServerState state) =>
            new UserEndpoints { st = state }.RegisterAll(routes);

        void RegisterAll(Dictionary<string, Func<Req, object>> routes)
        {
            routes["User/Login"] = Login;
            routes["User/ceklogin"] = r => st.IsLatest(r["token"], r["userid"]) ? "1" : "0";
            routes["User/Valid"] = Valid;
            routes["User/notifaaji"] = NotifAaji;
            routes["User/ForgotPass"] = ForgotPass;
            routes["User/ChangePassword"] = ChangePassword;
            routes["User/Version"] = r => new { WELLARIO = st.Setting("versionWellario"), SPAJ = st.Setting("versionSpaj") };
            routes["User/ParameterAAJI"] = r => Parameter("AAJI", r["Tanggal"]);
            routes["User/ParameterAAJIPembinaan"] = r => Parameter("AAJIPembinaan", r["Tanggal"]);
            routes["User/ParameterEPolisGalridorPro"] = r => Parameter("EPolisGalridorPro", r["Tanggal"]);
            routes["User/ParameterPolis"] = r => Parameter("Polis", r["Tanggal"]);
            routes["User/ParameterRensazo"] = r => Parameter("Rensazo", r["Param"]);
            routes["User/Cekepolis"] = CekEpolis;
            routes["User/JmlBadge"] = r => Count(UnreadNews(r["UserId"]));
            routes["User/UpdateJmlBadge"] = UpdateJmlBadge;
            // Registrations whose status the back office changed since the agent last opened the list.
            routes["User/JmlBadgeStaterkit"] = r => Count(st.Mine("kits", r["UserId"]).Where(x => (bool?)x["seen"] == false));
            routes["User/UpdateJmlBadgeStaterkit"] = r => MarkSeen("kits", r["UserId"]);
            routes["User/JmlBadgeAAJI"] = r => Count(st.Mine("aajiRequests", r["UserId"]).Where(x => (bool?)x["seen"] == false));
            routes["User/UpdateJmlBadgeAAJI"] = r => MarkSeen("aajiRequests", r["UserId"]);
            routes["User/JmlBadgeFailAAJI"] = r => Count(st.Mine("aajiRequests", r["UserId"]).Where(x => (string)x["STATUS"] == "REJECT"));
            routes["User/msginbox"] = MsgInbox;
            routes["User/readinbox"] = ReadInbox;
            routes["User/popupmultiple"] = Popups;
            routes["User/JmlBanner"] = r => Banners("home").Count.ToString(CultureInfo.InvariantCulture);
            routes["User/IpBanner"] = r => r.Host;
            routes["User/WktBanner"] = r => st.Setting("bannerSeconds") ?? "3";
            routes["User/IdBannerHome"] = r => Banners("home").Select(b => (long)b["Id"]).DefaultIfEmpty(0).Max().ToString(CultureInfo.InvariantCulture);
            routes["User/BannerHome"] = r => Banner("home", r["id"], r);
            routes["User/IdBannerBonus"] = r => Banners("bonus").Select(b => (long)b["Id"]).DefaultIfEmpty(0).Max().ToString(CultureInfo.InvariantCulture);
            routes["User/BannerBonus"] = r => Banner("bonus", r["id"], r);
            routes["User/Master"] = r => st.Rows("master").Select(m => new { TIPE = (string)m["TIPE"], SCODE = (string)m["SCODE"], SDESC = (string)m["SDESC"] }).ToList();
            routes["User/ListAgent"] = ListAgent;
            RegisterMore(routes);
        }

        partial void RegisterMore(Dictionary<string, Func<Req, object>> routes);

        // ---- helpers shared by the User endpoints ----

        internal static string Count<T>(IEnumerable<T> rows) => rows.Count().ToString(CultureInfo.InvariantCulture);

        internal static string Fmt(DateTime d) => d == DateTime.MinValue ? "01/01/0001" : d.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

        internal static bool Licensed(JObject a) =>
            (string)a["StatusAAJI"] == "1" && ServerState.Date(a["ExpiredLisensi"]) >= DateTime.Today;

        // ---- login and session ----

        object Login(Req r)
        {
            var a = st.Agent(r["UserId"]);
            if (a == null || (string)a["Password"] != r["Password"])
                return new { Status = false, Message = "User Id atau Password salah.", Result = (object)null };
            var token = st.IssueToken((string)a["UserId"]);
            return new { Status = true, Message = "OK", Result = LoginInfo(a, token) };
        }

        internal object LoginInfo(JObject a, string token)
        {
            var polis = st.Mine("policies", (string)a["UserId"]).Where(p => (string)p["ROLE"] == "PEMEGANG").Select(p => (string)p["NOPOLIS"]).ToList();
            var aajiExpiry = ServerState.Date(a["ExpiredLisensi"]);
            // A licence past its expiry date is reported as not active.
            var status = (string)a["StatusAAJI"] == "1" && aajiExpiry < DateTime.Today ? "0" : (string)a["StatusAAJI"];
            return new
            {
                UserId = (string)a["UserId"],
                Token = token,
                NamaAgen = (string)a["NamaAgen"],
                TglJoin = (string)a["TglJoin"],
                AksesUser = (int?)a["AksesUser"] ?? 0,
                KodeReferensi = (string)a["KodeReferensi"],
                NamaReferensi = (string)a["NamaReferensi"],
                KodeAgen = (string)a["KodeAgen"],
                KodeAgenAAJI = (string)a["KodeAgenAAJI"],
                NamaAgenAAJI = (string)a["NamaAgenAAJI"],
                KodeLisensiAAJI = (string)a["KodeLisensiAAJI"],
                NoPolis = polis,
                StatusAAJI = status,
                ExpiredLisensi = Fmt(aajiExpiry),
                NOLISENSISYARIAH = (string)a["NoLisensiSyariah"] ?? "",
                EXPIREDLISENSISYARIAH = string.IsNullOrEmpty((string)a["ExpiredLisensiSyariah"]) ? "" : Fmt(ServerState.Date(a["ExpiredLisensiSyariah"])),
                NoPolisForTopUp = string.Join(",", polis)
            };
        }

        /// <summary>Valid(Token,UserId): the data of another agent (UserId) for the agent of the token.</summary>
        object Valid(Req r)
        {
            var me = st.AgentOfToken(r["Token"]);
            if (me == null)
                return new { Status = false, Message = "Sesi anda telah berakhir.", Result = (object)null };
            var a = st.Agent(r["UserId"]);
            if (a == null)
                return new { Status = false, Message = "User ID tidak terdaftar.", Result = (object)null };
            return new { Status = true, Message = "OK", Result = LoginInfo(a, "") };
        }

        /// <summary>A notice when a licence of the agent runs out within the warning period (or has run out).</summary>
        object NotifAaji(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            if (a == null) return new { NOTIF = "", STATUS = "False" };
            int days = int.TryParse(st.Setting("licenceWarningDays"), out var d) ? d : 60;
            var notes = new List<string>();
            foreach (var (name, no, exp) in new[] { ("AAJI", "KodeLisensiAAJI", "ExpiredLisensi"), ("AASI", "NoLisensiSyariah", "ExpiredLisensiSyariah") })
            {
                if (string.IsNullOrEmpty((string)a[no])) continue;
                var e = ServerState.Date(a[exp]);
                if (e == DateTime.MinValue) continue;
                if (e < DateTime.Today)
                    notes.Add($"Lisensi {name} anda sudah berakhir pada {Fmt(e)}.");
                else if (e <= DateTime.Today.AddDays(days))
                    notes.Add($"Lisensi {name} anda akan berakhir pada {Fmt(e)}, segera lakukan perpanjangan.");
            }
            return new { NOTIF = string.Join(" ", notes), STATUS = notes.Count > 0 ? "True" : "False" };
        }

        object ForgotPass(Req r)
        {
            var a = st.Agent(r["NoMember"]);
            var data = (r["Data"] ?? "").Trim();
            if (a == null || data == "" ||
                !(string.Equals((string)a["Email"], data, StringComparison.OrdinalIgnoreCase) || (string)a["NoHP"] == data))
                return new { STATUS = 0, NOVERIFIKASI = "" };
            var code = System.Security.Cryptography.RandomNumberGenerator.GetInt32(100000, 1000000).ToString(CultureInfo.InvariantCulture);
            var mail = new JObject
            {
                ["to"] = (string)a["Email"],
                ["userId"] = (string)a["UserId"],
                ["subject"] = "Konfirmasi Password",
                ["body"] = "Kode verifikasi untuk mengatur ulang password anda: " + code,
                ["sent"] = DateTime.Now
            };
            st.Outbox.Add(mail);
            Console.WriteLine("[mail] to " + mail["to"] + ": " + mail["body"]);
            return new { STATUS = 1, NOVERIFIKASI = code };
        }

        object ChangePassword(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            string fail(string m) => m;
            string msg = null;
            if (a == null) msg = "Sesi anda telah berakhir, silahkan login kembali.";
            else if ((string)a["Password"] != r["Old"]) msg = "Password lama salah.";
            else if (r["New"] != r["ReNew"]) msg = "Konfirmasi Password baru harus sama dengan Password baru.";
            else if ((r["New"] ?? "").Length < 6) msg = "Password harus lebih besar dari 6 karakter.";
            else if (!r["New"].All(char.IsDigit)) msg = "Password hanya boleh berisi angka.";
            else if (r["New"] == r["Old"]) msg = "Password baru harus berbeda dengan Password lama.";
            if (msg != null) return new { Status = false, Message = fail(msg) };
            a["Password"] = r["New"];
            return new { Status = true, Message = "Password berhasil diperbaharui." };
        }

        // ---- switches and home page checks ----

        /// <summary>"1" when the named check is in force on the given date (from the seed's parameters), else "0".</summary>
        string Parameter(string name, string when)
        {
            var from = ServerState.Date(st.Seed["parameters"]?[name]);
            if (from == DateTime.MinValue) return "0";
            return ServerState.ParseClientDate(when).Date >= from.Date ? "1" : "0";
        }

        /// <summary>Type=polis: "true" while a new ePolis of the agent awaits approval within its approval period
        /// ("Epolis sudah tersedia"); Type=notconfirm: "true" once such an ePolis is past that period (then the menus
        /// are blocked).</summary>
        object CekEpolis(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            if (a == null) return "false";
            int days = int.TryParse(st.Setting("epolisApprovalDays"), out var d) ? d : 30;
            var pending = st.Mine("policies", (string)a["UserId"]).Where(p => (bool?)p["EPOLIS"] == true && (string)p["FLAGCONFIRM"] != "1");
            bool late = string.Equals(r["Type"], "notconfirm", StringComparison.OrdinalIgnoreCase);
            return pending.Any(p => ServerState.Date(p["TGLEPOLIS"]).AddDays(days) < DateTime.Today == late) ? "true" : "false";
        }

        IEnumerable<JObject> UnreadNews(string userId)
        {
            var a = st.Agent(userId);
            if (a == null) return Enumerable.Empty<JObject>();
            var read = (a["newsRead"] as JArray)?.Select(x => (string)x).ToHashSet() ?? new HashSet<string>();
            return st.Rows("news").Where(n => ServerState.Date(n["TANGGAL"]) <= DateTime.Now && !read.Contains((string)n["ID"]));
        }

        object UpdateJmlBadge(Req r)
        {
            var a = st.Agent(r["UserId"]);
            if (a == null) return "0";
            a["newsRead"] = new JArray(st.Rows("news").Select(n => (string)n["ID"]));
            return "1";
        }

        object MarkSeen(string list, string userId)
        {
            var rows = st.Mine(list, userId).ToList();
            foreach (var x in rows) x["seen"] = true;
            return "1";
        }

        object MsgInbox(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            if (a == null) return new { DATAMSG = new object[0], ERR = "Token tidak valid", JUMLAHDATA = 0, STATUS = "0" };
            var msgs = st.Mine("inbox", (string)a["UserId"]).OrderByDescending(m => ServerState.Date(m["TGLPESAN"])).ToList();
            return new
            {
                DATAMSG = msgs.Select(m => new
                {
                    DESCPESAN = (string)m["DESCPESAN"],
                    FLAGBACA = (string)m["FLAGBACA"] ?? "0",
                    NOPESAN = (string)m["NOPESAN"],
                    PENTING = (string)m["PENTING"] ?? "0",
                    SUBJECTPESAN = (string)m["SUBJECTPESAN"],
                    TGLPESAN = ServerState.Date(m["TGLPESAN"]),
                    TIPEPESAN = (string)m["TIPEPESAN"]
                }).ToList(),
                ERR = "",
                JUMLAHDATA = msgs.Count(m => (string)m["FLAGBACA"] != "1"),
                STATUS = "1"
            };
        }

        object ReadInbox(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            if (a == null) return "0";
            var m = st.Mine("inbox", (string)a["UserId"]).FirstOrDefault(x => (string)x["NOPESAN"] == r["nopesan"]);
            if (m == null) return "0";
            m["FLAGBACA"] = "1";
            return "1";
        }

        /// <summary>Pop-ups shown today to the agent's kind of user (all, member, licensed, unlicensed, nonmember).</summary>
        object Popups(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            if (a == null) return new object[0];
            return st.Rows("popups")
                .Where(p => ServerState.Date(p["from"]) <= DateTime.Today && DateTime.Today <= ServerState.Date(p["to"]))
                .Where(p => ForAudience(a, (string)p["for"]))
                .Select(p => new { text = (string)p["text"], url_image = r.Host + "/media/" + (string)p["image"] + ".png" })
                .ToList();
        }

        internal static bool ForAudience(JObject a, string who)
        {
            bool member = ((int?)a["AksesUser"] ?? 0) == 0;
            switch (who ?? "all")
            {
                case "member": return member;
                case "nonmember": return !member;
                case "licensed": return member && Licensed(a);
                case "unlicensed": return member && !Licensed(a);
                default: return true;
            }
        }

        List<JObject> Banners(string place) =>
            st.Rows("banners").Where(b => (string)b["place"] == place && ServerState.Date(b["to"]) >= DateTime.Today).OrderBy(b => (long)b["Id"]).ToList();

        /// <summary>The banner for a slot number: banners rotate, so slot n shows banner n modulo their count.</summary>
        object Banner(string place, string id, Req r)
        {
            var list = Banners(place);
            if (list.Count == 0 || !long.TryParse(id, out var n)) return null;
            var b = list[(int)(Math.Abs(n) % list.Count)];
            return new { Id = (long)b["Id"], Banner_Url = r.Host + "/media/" + (string)b["image"] + ".png", Link_Url = r.Host + "/media/promo" + (long)b["Id"] + ".pdf" };
        }

        /// <summary>The agent's own downline (agents whose upline is the agent of the token).</summary>
        object ListAgent(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            if (a == null) return new object[0];
            return st.Rows("agents").Where(x => (string)x["Upline"] == (string)a["UserId"]).Select(x => new
            {
                STATUS = Licensed(x) ? 1 : 0,
                KODEAGENT = (string)x["KodeAgen"],
                NAMAAGENT = (string)x["NamaAgen"],
                NOIDAGENT = (string)x["UserId"],
                NOLISENSI = (string)x["KodeLisensiAAJI"]
            }).ToList();
        }
    }
}
