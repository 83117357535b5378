// Stand-in for the insurer's request endpoints of the "User" service used by the new pages: terms and conditions,
// policyholder data updates, additional SPAJ requests, leader approval of registrations.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    public partial class UserEndpoints
    {
        partial void RegisterRequests(Dictionary<string, Func<Req, object>> routes)
        {
            routes["User/Ketentuan"] = r => (string)st.Seed["terms"] ?? "";
            routes["User/PengkinianData"] = PengkinianData;
            routes["User/RequestSPAJTambahan"] = RequestSpajTambahan;
            routes["User/SubmitApproval"] = SubmitApproval;
        }

        static readonly string[] UpdateKinds = { "Data Pemegang Polis", "Alamat Korespondensi", "No Telepon / Handphone", "Email" };

        /// <summary>A policyholder data-update request for one of the agent's own policies; a confirmation mail goes to EMAIL.</summary>
        object PengkinianData(Req r)
        {
            var a = st.AgentOfToken(r["TOKEN"]);
            if (a == null) return new { STATUS = "02", MESSAGE = "Token tidak valid." };
            var p = MyPolicy(a, r["NOPOLIS"]);
            if (p == null || (string)p["ROLE"] != "PEMEGANG") return new { STATUS = "01", MESSAGE = "Polis tidak ditemukan." };
            if (!UpdateKinds.Contains(r["KATEGORI"])) return new { STATUS = "01", MESSAGE = "Kategori tidak dikenal." };
            if (string.IsNullOrWhiteSpace(r["DATA"])) return new { STATUS = "01", MESSAGE = "Data baru harus diisi." };
            var email = (r["EMAIL"] ?? "").Trim();
            if (!email.Contains('@')) return new { STATUS = "01", MESSAGE = "Email tidak valid." };
            var no = "PP" + DateTime.Today.ToString("yyyyMMdd") + (st.List("policyUpdates").Count + 1).ToString("000");
            st.List("policyUpdates").Add(new JObject
            {
                ["agent"] = (string)a["UserId"], ["NO"] = no, ["NOPOLIS"] = (string)p["NOPOLIS"], ["KATEGORI"] = r["KATEGORI"], ["DATA"] = r["DATA"],
                ["EMAIL"] = email, ["STATUS"] = "Menunggu konfirmasi", ["TANGGAL"] = DateTime.Now
            });
            var mail = new JObject { ["to"] = email, ["userId"] = (string)a["UserId"], ["subject"] = "Konfirmasi Pengkinian Data " + no,
                ["body"] = "Konfirmasi perubahan " + r["KATEGORI"] + " polis " + (string)p["NOPOLIS"] + ": " + r["DATA"], ["sent"] = DateTime.Now };
            st.Outbox.Add(mail);
            Console.WriteLine("[mail] to " + email + ": " + mail["subject"]);
            return new { STATUS = "00", MESSAGE = "Pengajuan " + no + " berhasil dikirim. Silahkan konfirmasi melalui email " + email + "." };
        }

        /// <summary>Requests an additional SPAJ for a customer (a policyholder of one of the agent's policies).</summary>
        object RequestSpajTambahan(Req r)
        {
            var a = st.AgentOfToken(r["token"]);
            if (a == null || (string)a["UserId"] != (r["userid"] ?? "").Trim()) return new { STATUS = "2", MESSAGE = "Token Not Valid.", DATASPAJTAMBAHAN = new object[0] };
            var customer = st.Agent(r["idnasabah"]);
            if (customer == null) return new { STATUS = "0", MESSAGE = "ID nasabah tidak terdaftar.", DATASPAJTAMBAHAN = new object[0] };
            var list = st.List("spajTambahan");
            if (st.Mine("spajTambahan", (string)a["UserId"]).Any(s => (string)s["NASABAH"] == (string)customer["UserId"] && (string)s["STATUS_SPAJ"] == "Pending"))
                return new { STATUS = "0", MESSAGE = "Masih ada permintaan SPAJ tambahan untuk nasabah ini.", DATASPAJTAMBAHAN = new object[0] };
            var n = list.Count + 1;
            var row = new JObject
            {
                ["agent"] = (string)a["UserId"], ["ID"] = "ST" + n, ["NASABAH"] = (string)customer["UserId"],
                ["KDAKSES"] = System.Security.Cryptography.RandomNumberGenerator.GetInt32(100000, 1000000).ToString(),
                ["NOPOLIS"] = "", ["NOSPAJ"] = "SPT" + DateTime.Today.ToString("yyMMdd") + n.ToString("000"), ["NOVA"] = "", ["STATUS_SPAJ"] = "Pending",
                ["TGLREQUEST"] = DateTime.Today.ToString("yyyy-MM-dd"), ["MESSAGE_SPAJ"] = "Permintaan SPAJ tambahan untuk " + (string)customer["NamaAgen"]
            };
            list.Add(row);
            return new
            {
                STATUS = "1",
                MESSAGE = "Permintaan SPAJ tambahan " + (string)row["NOSPAJ"] + " berhasil dibuat.",
                DATASPAJTAMBAHAN = new[] { new { ID = (string)row["ID"], KDAKSES = (string)row["KDAKSES"], LEADERID = (string)a["UserId"], MESSAGE_SPAJ = (string)row["MESSAGE_SPAJ"],
                    NOPOLIS = "", NOSPAJ = (string)row["NOSPAJ"], NOVA = "", STATUS_SPAJ = "Pending", TGLAPPROVE = DateTime.MinValue, TGLREQUEST = DateTime.Today,
                    TGL_SUBMIT_AKHIR = DateTime.Today.AddDays(30), TGL_SUBMIT_AWAL = DateTime.Today, FLAG_MEDIA = 0, METODESPAJ = "Online" } }
            };
        }

        /// <summary>The leader approves submitted registrations of direct downline agents (Data = JSON list of kit ids):
        /// they go to In Progress.</summary>
        object SubmitApproval(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            if (a == null) return new { Status = false, Message = "Token tidak valid.", NewPass = "" };
            List<string> ids;
            try { ids = JsonConvert.DeserializeObject<List<string>>(r["Data"] ?? ""); }
            catch (JsonException) { return new { Status = false, Message = "Data tidak valid.", NewPass = "" }; }
            var downline = st.Rows("agents").Where(x => (string)x["Upline"] == (string)a["UserId"]).Select(x => (string)x["UserId"]).ToHashSet();
            var kits = (ids ?? new List<string>()).Select(id => st.Rows("kits").FirstOrDefault(k => (string)k["IdStaterkit"] == id && downline.Contains((string)k["agent"]))).ToList();
            if (kits.Count == 0 || kits.Any(k => k == null || (int)k["Status"] != 3)) return new { Status = false, Message = "SPAJ tidak dapat di-approve.", NewPass = "" };
            foreach (var k in kits)
            {
                k["ApprovalAAJI"] = 1;
                k["Status"] = 7;
                k["seen"] = false;
            }
            return new { Status = true, Message = "Approve SPAJ berhasil.", NewPass = "" };
        }
    }
}
