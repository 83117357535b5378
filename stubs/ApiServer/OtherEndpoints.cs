// Stand-in for the insurer's News, Faq and topuppremi services (news, FAQ, premium top-up requests).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    public partial class OtherEndpoints
    {
        ServerState st;

        public static void Register(Dictionary<string, Func<Req, object>> routes, ServerState state) =>
            new OtherEndpoints { st = state }.RegisterAll(routes);

        void RegisterAll(Dictionary<string, Func<Req, object>> routes)
        {
            routes["News/List"] = r => new
            {
                Status = true,
                Message = "OK",
                Result = st.Rows("news").Where(n => ServerState.Date(n["TANGGAL"]) <= DateTime.Now).OrderByDescending(n => ServerState.Date(n["TANGGAL"]))
                    .Select(n => new { Title = (string)n["JUDUL"], Tanggal = ServerState.Date(n["TANGGAL"]), Deskripsi = (string)n["DESKRIPSI"], Konten = (string)n["KONTEN"], Publish = true }).ToList()
            };
            routes["Faq/ListNew"] = r => st.AgentOfToken(r["Token"]) == null
                ? (object)new { Status = false, Message = "Token tidak valid.", Result = new object[0] }
                : new
                {
                    Status = true,
                    Message = "OK",
                    Result = st.Rows("faq").Select(f => new { Title = (string)f["TANYA"], Tanggal = ServerState.Date(f["TANGGAL"] ?? "2024-01-01"), Deskripsi = (string)f["TANYA"], Konten = (string)f["JAWAB"], Publish = true }).ToList()
                };
            routes["topuppremi/listtopup"] = ListTopUp;
            routes["topuppremi/detail"] = TopUpDetail;
            routes["topuppremi/submittopup"] = SubmitTopUp;
        }

        static readonly string[] FundSources = { "Gaji", "Hasil Usaha", "Tabungan", "Lainnya" };

        /// <summary>A new top-up request for one of the agent's own policies, with a virtual account per bank to pay into
        /// (it stays unpaid). Answers the request in the detail shape.</summary>
        object SubmitTopUp(Req r)
        {
            var a = Agent(r);
            if (a == null) return new { STATUS = 401, MESSAGE = "Token tidak valid.", code = "401" };
            var pol = st.Rows("policies").FirstOrDefault(p => (string)p["NOPOLIS"] == (r["spolno"] ?? "").Trim() && (string)p["agent"] == (string)a["UserId"] && (string)p["ROLE"] == "PEMEGANG");
            if (pol == null) return new { STATUS = 404, MESSAGE = "Polis tidak ditemukan.", code = "404" };
            var min = decimal.TryParse(st.Setting("topupMin"), NumberStyles.Number, CultureInfo.InvariantCulture, out var m) ? m : 500000m;
            if (!decimal.TryParse(r["ftotftuamt"], NumberStyles.Number, CultureInfo.InvariantCulture, out var amount) || amount < min)
                return new { STATUS = 400, MESSAGE = "Jumlah top up minimal Rp " + min.ToString("N0", new CultureInfo("id-ID")) + ".", code = "400" };
            if (!FundSources.Contains(r["ssourcetopup"])) return new { STATUS = 400, MESSAGE = "Sumber dana tidak dikenal.", code = "400" };
            JArray negara;
            try { negara = string.IsNullOrWhiteSpace(r["negarapajak"]) ? new JArray() : JArray.Parse(r["negarapajak"]); }
            catch (Newtonsoft.Json.JsonException) { return new { STATUS = 400, MESSAGE = "Data negara pajak tidak valid.", code = "400" }; }
            var n = st.List("topups").Count + 1;
            var id = "TU" + DateTime.Now.ToString("yyMMdd") + n.ToString("000");
            var va = "8808" + ((string)a["UserId"]).PadLeft(6, '0') + n.ToString("000");
            var row = new JObject
            {
                ["agent"] = (string)a["UserId"], ["id"] = id, ["spolno"] = (string)pol["NOPOLIS"], ["ftotftuamt"] = amount.ToString(CultureInfo.InvariantCulture),
                ["ssourcetopup"] = r["ssourcetopup"], ["sstatus"] = "SUBMITTED", ["spaymentstat"] = "UNPAID", ["createddt"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                ["negarapajak"] = negara,
                ["va"] = new JArray(new JObject { ["collbank"] = "BCA", ["collbankname"] = "Bank BCA", ["vanumber"] = va + "1" },
                                    new JObject { ["collbank"] = "MANDIRI", ["collbankname"] = "Bank Mandiri", ["vanumber"] = va + "2" }),
                ["notes"] = new JArray("Silahkan melakukan pembayaran melalui virtual account.")
            };
            st.List("topups").Add(row);
            return new { MESSAGE = "Pengajuan top up " + id + " berhasil dikirim.", STATUS = 200, code = "200", data = Flat(a, row, true), @params = new { error = "" }, path = "/topuppremi/submittopup", timestamp = DateTime.Now.ToString("o") };
        }

        JObject Agent(Req r) => st.AgentOfToken(r["token"]);

        IEnumerable<JObject> TopUps(JObject a) => st.Mine("topups", (string)a["UserId"]);

        /// <summary>The agent's top-up requests for the given policy numbers (comma separated), newest first. STATUS 200 = ok.</summary>
        object ListTopUp(Req r)
        {
            var a = Agent(r);
            if (a == null) return new { STATUS = 401, MESSAGE = "Token tidak valid.", code = "401" };
            var pol = (r["spolno"] ?? "").Split(',').Select(p => p.Trim()).Where(p => p != "").ToHashSet();
            var rows = TopUps(a).Where(t => pol.Contains((string)t["spolno"])).OrderByDescending(t => ServerState.Date(t["createddt"])).ToList();
            return new
            {
                DATA = new
                {
                    Content = rows.Select(t => Flat(a, t, false)).ToList(),
                    empty = (rows.Count == 0).ToString().ToLowerInvariant(),
                    first = "true", last = "true", number = "0",
                    numberOfElements = rows.Count.ToString(), size = rows.Count.ToString(), totalElements = rows.Count, totalPages = "1"
                },
                MESSAGE = "OK", STATUS = 200, code = "200", path = "/topuppremi/listtopup", timestamp = DateTime.Now.ToString("o")
            };
        }

        JObject Flat(JObject a, JObject t, bool detail)
        {
            var pol = st.Rows("policies").FirstOrDefault(p => (string)p["NOPOLIS"] == (string)t["spolno"]);
            var o = new JObject
            {
                ["accountemail"] = (string)a["Email"], ["accountmobileno"] = (string)a["NoHP"], ["clientemail"] = (string)a["Email"],
                ["clientmobiletelno"] = (string)a["NoHP"], ["clienttelno"] = (string)a["NoHP"],
                ["clproamt"] = (string)t["ftotftuamt"], ["clproprcnt"] = "100", ["clult1amt"] = "0", ["clult1prcnt"] = "0",
                ["clult2amt"] = "0", ["clult2prcnt"] = "0", ["clult3amt"] = "0", ["clult3prcnt"] = "0",
                ["createddt"] = ServerState.Date(t["createddt"]).ToString("yyyy-MM-ddTHH:mm:ss"),
                ["dpaymentdate"] = (string)t["dpaymentdate"] ?? "", ["ftotftuamt"] = (string)t["ftotftuamt"],
                ["holdernationalcode"] = ((t["negarapajak"] as JArray)?.Count ?? 0) > 0 ? "WNA" : "WNI", ["holname"] = (string)pol?["NAMAPEMEGANG"], ["id"] = (string)t["id"],
                ["insname"] = (string)pol?["NAMATERTANGGUNG"], ["no"] = (string)t["id"],
                ["saddr1"] = (string)a["Alamat"], ["saddr2"] = "", ["saddr3"] = "", ["salttype"] = "TOPUP", ["sformtype"] = "EFORM",
                ["spaymentstat"] = (string)t["spaymentstat"] ?? "UNPAID", ["splannarrative"] = (string)pol?["PRODUK"], ["splname"] = (string)pol?["PRODUK"],
                ["spolno"] = (string)t["spolno"], ["sproductcode"] = (string)t["sproductcode"] ?? "", ["ssourcetopup"] = (string)t["ssourcetopup"] ?? "Dana Pribadi",
                ["sstatus"] = (string)t["sstatus"], ["stranstype"] = "TOPUP", ["username"] = (string)a["UserId"]
            };
            if (!detail) o["note"] = string.Join("; ", ((JArray)t["notes"] ?? new JArray()).Select(n => (string)n));
            else
            {
                o["VA"] = new JArray(((JArray)t["va"] ?? new JArray()).OfType<JObject>().Select((v, i) => new JObject
                {
                    ["collbank"] = v["collbank"], ["collbankname"] = v["collbankname"], ["id"] = i + 1, ["vanumber"] = v["vanumber"],
                    ["viracctype"] = "TOPUP", ["viracctypestr"] = "Virtual Account Top Up"
                }));
                o["note"] = new JArray(((JArray)t["notes"] ?? new JArray()).Select((n, i) => new JObject
                {
                    ["createdby"] = "system", ["createddt"] = o["createddt"], ["enabled"] = "true", ["extraprop"] = "", ["id"] = (i + 1).ToString(),
                    ["sclientid"] = (string)a["UserId"], ["sdescription"] = (string)n, ["slifeno"] = (string)t["spolno"], ["snote1"] = (string)n, ["snote2"] = "",
                    ["stype"] = "NOTE", ["updatedby"] = "system", ["updateddt"] = o["createddt"], ["version"] = "1"
                }));
            }
            return o;
        }

        object TopUpDetail(Req r)
        {
            var a = Agent(r);
            if (a == null) return new { STATUS = 401, MESSAGE = "Token tidak valid.", code = "401" };
            var t = TopUps(a).FirstOrDefault(x => (string)x["id"] == (r["idpengajuan"] ?? "").Trim());
            if (t == null) return new { STATUS = 404, MESSAGE = "Pengajuan tidak ditemukan.", code = "404" };
            return new { MESSAGE = "OK", STATUS = 200, code = "200", data = Flat(a, t, true), @params = new { error = "" }, path = "/topuppremi/detail", timestamp = DateTime.Now.ToString("o") };
        }
    }
}
