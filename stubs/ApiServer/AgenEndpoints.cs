// Stand-in for the insurer's "Agen" service: licensing exams (AAJI/AASI), CPD, coaching material, agent profile.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    public partial class AgenEndpoints
    {
        ServerState st;

        public static void Register(Dictionary<string, Func<Req, object>> routes, ServerState state) =>
            new AgenEndpoints { st = state }.RegisterAll(routes);

        void RegisterAll(Dictionary<string, Func<Req, object>> routes)
        {
            routes["Agen/ujianAASI"] = UjianAasi;
            RegisterMore(routes);
        }

        partial void RegisterMore(Dictionary<string, Func<Req, object>> routes);

        /// <summary>The agent's AASI exam request: STATUS 1 with the schedule and payment, 3 with a message when there is
        /// none, 2 when the token is not valid (logged in elsewhere).</summary>
        object UjianAasi(Req r)
        {
            var a = st.AgentOfToken(r["token"]);
            if (a == null || (string)a["UserId"] != (r["id_member"] ?? "").Trim())
                return new { STATUS = 2, MESSAGE = "Token Not Valid." };
            var q = st.Mine("aasiRequests", (string)a["UserId"]).OrderByDescending(x => (int?)x["IDREQUEST"] ?? 0).FirstOrDefault();
            if (q == null)
                return new { STATUS = 3, MESSAGE = "Anda belum mendaftar ujian AASI." };
            return new
            {
                STATUS = 1,
                MESSAGE = "OK",
                STATUSPENGAJUAN = (string)q["STATUSPENGAJUAN"],
                TANGGAPENGAJUAN = UserEndpoints.Fmt(ServerState.Date(q["TANGGAPENGAJUAN"])),
                Jadwal = new
                {
                    IDREQUEST = (int?)q["IDREQUEST"] ?? 0,
                    HARIUJIAN = DayName(ServerState.Date(q["TGLUJIAN"])),
                    TGLUJIAN = ServerState.Date(q["TGLUJIAN"]),
                    STATUSUJIAN = (string)q["STATUSUJIAN"] ?? "",
                    KETERANGAN = (string)q["KETERANGAN"] ?? "",
                    AASILISENSI = (string)a["NoLisensiSyariah"] ?? "",
                    EXPAASILISENSI = ServerState.Date(a["ExpiredLisensiSyariah"]),
                    STATUAASI = string.IsNullOrEmpty((string)a["NoLisensiSyariah"]) ? "0" : "1",
                    USERNAME = (string)q["USERNAME"] ?? "",
                    PASSWORD = (string)q["PASSWORD"] ?? "",
                    KODEAGEN = (string)a["KodeAgen"],
                    PEMBAYARAN = new
                    {
                        IDTAGIHAN = (string)q["IDTAGIHAN"] ?? "",
                        TGLBAYAR = (string)q["TGLBAYAR"] ?? "",
                        STATUSBAYAR = (string)q["STATUSBAYAR"] ?? "UNPAID",
                        NOMORVA = (string)q["NOMORVA"] ?? ""
                    }
                }
            };
        }

        internal static string DayName(DateTime d) =>
            d == DateTime.MinValue ? "" : new CultureInfo("id-ID").DateTimeFormat.GetDayName(d.DayOfWeek);
    }
}
