// Stand-in for the insurer's licensing endpoints ("Agen" and "User" services): the online agency agreement (SPK),
// AAJI registration and exam schedule, AASI registration, exam payment VA. Payments stay unpaid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    public partial class AgenEndpoints
    {
        partial void RegisterLicensing(Dictionary<string, Func<Req, object>> routes)
        {
            routes["User/CekSetujuSPK"] = CekSetujuSpk;
            routes["User/SetujuSPK"] = SetujuSpk;
            routes["Agen/MainPageAASI"] = MainPageAasi;
            routes["Agen/BayarAAJI"] = BayarAaji;
            routes["Agen/DraftRegAAJI"] = DraftReg;
            routes["Agen/submitAASI"] = SubmitAasi;
            // This answer comes as a JSON string holding the JSON (escaped quotes): the app cuts its message out of that text.
            routes["Agen/ReSubmitAasi"] = r => Newtonsoft.Json.JsonConvert.SerializeObject(Newtonsoft.Json.JsonConvert.SerializeObject(ReSubmitAasi(r)));
            routes["Agen/UjianGenerateVA"] = GenerateVa;
            routes["Agen/kotaujian"] = r => Me(r) == null ? new List<object>() : ExamPlaces(r["metodeujian"]).Select(e => (string)e["KOTA"]).Distinct()
                .Select(k => (object)new { BIAYAUJIAN = "", JENISUJIAN = r["metodeujian"], KOTAUJIAN = k, LOKASIUJIAN = "", MESSAGE = "OK", STATUS = 1 }).ToList();
            routes["Agen/lokasiujian"] = r => Me(r) == null ? new List<object>() : ExamPlaces(r["metodeujian"]).Where(e => (string)e["KOTA"] == r["kotaujian"])
                .Select(e => (object)new { BIAYAUJIAN = (string)e["BIAYA"], JENISUJIAN = (string)e["METODE"], KOTAUJIAN = (string)e["KOTA"], LOKASIUJIAN = (string)e["LOKASI"], MESSAGE = "OK", STATUS = 1 }).ToList();
            routes["Agen/jadwalujian"] = JadwalUjian;
            routes["Agen/RegAAJI"] = RegAaji;
            routes["Agen/DataDraftRefAAJI"] = DataDraftRef;
            routes["Agen/FileLku"] = FileLku;
        }

        // ---- SPK online: 20 sections the agent must accept in order ----

        object CekSetujuSpk(Req r)
        {
            var a = st.Agent(r["UserId"]);
            var o = new JObject { ["UserId"] = r["UserId"] };
            var done = a?["spkAccepted"] as JArray;
            for (int i = 1; i <= 20; i++)
                o["setuju_" + i] = done != null && done.Any(x => (int)x == i) ? 1 : 0;
            return o;
        }

        /// <summary>Accepts section "bagian"; only the next section in order. "1" accepted, "0" refused.</summary>
        object SetujuSpk(Req r)
        {
            var a = st.Agent(r["UserId"]);
            if (a == null || !int.TryParse(r["bagian"], out var part) || part < 1 || part > 20) return "0";
            var done = a["spkAccepted"] as JArray ?? new JArray();
            if (part > 1 && !done.Any(x => (int)x == part - 1)) return "0";
            if (!done.Any(x => (int)x == part)) done.Add(part);
            a["spkAccepted"] = done;
            return "1";
        }

        // ---- AASI registration ----

        JObject LastAasi(JObject a) => st.Mine("aasiRequests", (string)a["UserId"]).OrderByDescending(x => (int?)x["IDREQUEST"] ?? 0).FirstOrDefault();

        object MainPageAasi(Req r)
        {
            var a = Me(r);
            if (a == null) return new { STATUS = "02", MESSAGE = "Token Not Valid.", NOTIFVALIDASI = "Sesi anda telah berakhir.", ISABLESUBMIT = "False", ERROR = "1" };
            var q = LastAasi(a);
            var status = ((string)q?["STATUSPENGAJUAN"] ?? "").ToUpperInvariant();
            bool hasLicence = !string.IsNullOrEmpty((string)a["NoLisensiSyariah"]) && ServerState.Date(a["ExpiredLisensiSyariah"]) >= DateTime.Today;
            bool canSubmit = !hasLicence && (q == null || status == "REJECT");
            string notif = hasLicence ? "Anda sudah memiliki lisensi AASI yang aktif."
                : q == null ? "Lengkapi data lalu submit pendaftaran AASI."
                : status == "REJECT" ? "Pendaftaran AASI anda ditolak: " + (string)q["KETERANGAN"] + ". Silahkan unggah dokumen perbaikan."
                : "Pendaftaran AASI anda berstatus " + status + ".";
            var aaji = ServerState.Date(a["ExpiredLisensi"]);
            var aasi = ServerState.Date(a["ExpiredLisensiSyariah"]);
            return new
            {
                STATUS = "01",
                ERROR = "",
                ISABLESUBMIT = canSubmit ? "True" : "False",
                MESSAGE = "OK",
                NOTIFVALIDASI = notif,
                DATA = new
                {
                    ID = ((int?)q?["IDREQUEST"] ?? 0).ToString(),
                    NAMA = (string)a["NamaAgen"], TANGGALINPUT = UserEndpoints.Fmt(ServerState.Date(q?["TANGGAPENGAJUAN"])),
                    NOKTP = (string)a["NIK"], ALAMATSESUAIKTP = (string)a["Alamat"], HP = (string)a["NoHP"], EMAIL = (string)a["Email"],
                    TEMPATLAHIR = (string)a["TempatLahir"], TANGGALLAHIR = ServerState.Date(a["TglLahir"]),
                    JENISKELAMIN = (string)a["JK"] == "F" ? "Wanita" : "Laki-Laki", STATUSKAWIN = (string)a["StatusNikah"] ?? "Menikah",
                    AGAMA = (string)a["Agama"] ?? "Islam", PENDIDIKANTERAKHIR = (string)a["Pendidikan"] ?? "S1", KANTORCAR = (string)a["Kantor"] ?? "Jakarta",
                    METODEUJIAN = (string)q?["METODEUJIAN"] ?? "Online", KOTAUJIAN = (string)q?["KOTAUJIAN"] ?? "", LOKASIUJIAN = (string)q?["KETERANGAN"] ?? "",
                    BANK = (string)a["Bank"], NOREKENING = (string)a["NoRekening"], NAMAREKENING = string.IsNullOrEmpty((string)a["NoRekening"]) ? "" : (string)a["NamaAgen"],
                    NONPWP = (string)a["NPWP"], NAMANPWP = string.IsNullOrEmpty((string)a["NPWP"]) ? "" : (string)a["NamaAgen"], PTKP = (string)a["PTKP"] ?? "TK/0",
                    ISMAPPINGUPLINE = !string.IsNullOrEmpty((string)a["Upline"]),
                    DATALISENSI = new
                    {
                        DATEEXPAAJI = UserEndpoints.Fmt(aaji), DATEEXPAASI = UserEndpoints.Fmt(aasi),
                        ISEXPIREDAAJI = (aaji < DateTime.Today).ToString(), ISEXPIREDAASI = (aasi < DateTime.Today).ToString(),
                        LISENSIAAJI = (string)a["KodeLisensiAAJI"], LISENSIAASI = (string)a["NoLisensiSyariah"]
                    },
                    JABATAN = Level(a), ATASANLANGSUNG = (string)a["Upline"], JOINDATE = ServerState.Date(a["TglJoin"]),
                    PRODUCTTYPE = "SYARIAH", STATUS = ((int?)a["AksesUser"] ?? 0) == 0 ? "ACTIVE" : "NON MEMBER", LASTUPDATE = DateTime.Today,
                    KETERANGAN = (string)q?["KETERANGAN"] ?? "", CHANNEL = "AGENCY",
                    STATUSAASI = hasLicence ? "ACTIVE" : UserEndpoints.Licensed(a) ? "ACTIVE" : "CPD",
                    NOLISENSIAASI = (string)a["NoLisensiSyariah"], EXPLISENSIAAJI = aaji,
                    KOTA = (string)a["Kota"] ?? "", CABANG = (string)a["Kantor"] ?? "Jakarta", JENISUJIAN = "AASI",
                    TGLUJIAN = q == null ? "" : UserEndpoints.Fmt(ServerState.Date(q["TGLUJIAN"])),
                    STATUSPENGAJUAN = status, TANGGAPENGAJUAN = q == null ? "" : UserEndpoints.Fmt(ServerState.Date(q["TANGGAPENGAJUAN"]))
                }
            };
        }

        /// <summary>1 = the exam fee is unpaid, so the proof of payment must be attached; 2 = nothing to pay; 0 = error.</summary>
        object BayarAaji(Req r)
        {
            var a = Me(r);
            if (a == null) return new { STATUS = 0, MESSAGE = "Token tidak valid." };
            var q = LastAasi(a);
            if (q == null || (string)q["STATUSBAYAR"] == "PAID") return new { STATUS = 2, MESSAGE = "Tidak ada tagihan." };
            return new { STATUS = 1, MESSAGE = "Tagihan ujian " + (string)q["IDTAGIHAN"] + " belum dibayar." };
        }

        /// <summary>Saves the AAJI/AASI registration draft (the RegAAJI fields; a path "/" is empty) as the member's open
        /// registration record, which DataDraftRefAAJI returns. "sukses" or the reason.</summary>
        object DraftReg(Req r)
        {
            var a = Me(r);
            if (a == null) return "Token tidak valid.";
            var open = st.Mine("aajiRequests", (string)a["UserId"]).LastOrDefault(x => (string)x["STATUS"] == "DRAFT");
            if (open == null)
            {
                if (st.Mine("aajiRequests", (string)a["UserId"]).Any(x => (string)x["STATUS"] == "SUBMIT" || (string)x["STATUS"] == "APPROVE"))
                    return "Pendaftaran sudah disubmit dan tidak dapat diubah.";
                open = new JObject { ["agent"] = (string)a["UserId"], ["IDREQUEST"] = st.NextId("aajiRequests", "IDREQUEST"), ["STATUS"] = "DRAFT", ["TANGGAL"] = DateTime.Today.ToString("yyyy-MM-dd"), ["seen"] = true };
                st.List("aajiRequests").Add(open);
            }
            foreach (var kv in r.P)
                if (!kv.Key.Equals("TOKEN", StringComparison.OrdinalIgnoreCase))
                    open[kv.Key.ToUpperInvariant()] = kv.Value == "/" ? "" : kv.Value;
            return "sukses";
        }

        /// <summary>Submits the AASI registration: "00,message" when accepted, "01,reason" when refused.</summary>
        object SubmitAasi(Req r)
        {
            var a = Me(r);
            if (a == null || (string)a["UserId"] != (r["id_member"] ?? "").Trim()) return "02,Token tidak valid";
            if (((int?)a["AksesUser"] ?? 0) == 1) return "01,Anda belum terdaftar sebagai anggota";
            if (!string.IsNullOrEmpty((string)a["NoLisensiSyariah"]) && ServerState.Date(a["ExpiredLisensiSyariah"]) >= DateTime.Today) return "01,Anda sudah memiliki lisensi AASI yang aktif";
            var q = LastAasi(a);
            if (q != null && ((string)q["STATUSPENGAJUAN"]).ToUpperInvariant() != "REJECT") return "01,Anda sudah mendaftar ujian AASI";
            if (string.IsNullOrEmpty((string)a["NIK"]) || string.IsNullOrEmpty((string)a["Alamat"])) return "01,Data KTP dan alamat harus dilengkapi";
            var id = st.NextId("aasiRequests", "IDREQUEST");
            st.List("aasiRequests").Add(new JObject
            {
                ["agent"] = (string)a["UserId"], ["IDREQUEST"] = id, ["STATUSPENGAJUAN"] = "submit", ["TANGGAPENGAJUAN"] = DateTime.Today.ToString("yyyy-MM-dd"),
                ["TGLUJIAN"] = "", ["STATUSUJIAN"] = "", ["KETERANGAN"] = "", ["IDTAGIHAN"] = "TG" + (string)a["UserId"] + id, ["STATUSBAYAR"] = "UNPAID", ["NOMORVA"] = "", ["seen"] = false
            });
            return "00,Pendaftaran AASI berhasil dikirim dengan nomor pengajuan " + id;
        }

        /// <summary>Resubmits a rejected AASI registration with a corrected document (JSON body).</summary>
        object ReSubmitAasi(Req r)
        {
            var a = Me(r);
            if (a == null) return new { STATUS = "02", ERROR = "1", MESSAGE = "Token tidak valid.", DATA = (object)null };
            var q = LastAasi(a);
            if (q == null || ((string)q["STATUSPENGAJUAN"]).ToUpperInvariant() != "REJECT" || ((int?)q["IDREQUEST"]).ToString() != (r["idrequest"] ?? "").Trim())
                return new { STATUS = "01", ERROR = "1", MESSAGE = "Pengajuan tidak dalam status ditolak.", DATA = (object)null };
            if (string.IsNullOrWhiteSpace(r["fileupload"])) return new { STATUS = "01", ERROR = "1", MESSAGE = "Dokumen perbaikan harus dilampirkan.", DATA = (object)null };
            try { st.StoreFile("uploads/" + (string)a["UserId"] + "/aasi/" + (string)q["IDREQUEST"] + "_resubmit.jpg", Convert.FromBase64String(r["fileupload"])); }
            catch (FormatException) { return new { STATUS = "01", ERROR = "1", MESSAGE = "Dokumen tidak valid.", DATA = (object)null }; }
            q["STATUSPENGAJUAN"] = "submit";
            q["KETERANGAN"] = "Dokumen perbaikan dikirim " + DateTime.Today.ToString("dd/MM/yyyy");
            return new { STATUS = "00", ERROR = "", MESSAGE = "Berhasil", DATA = (object)null };
        }

        /// <summary>Issues a virtual account number, and the bill when there is none yet, for the exam fee of an approved request (the fee stays unpaid).</summary>
        object GenerateVa(Req r)
        {
            var a = Me(r);
            if (a == null || (string)a["UserId"] != (r["id_member"] ?? "").Trim()) return new { IDTAGIHAN = "", IDMEMBER = r["id_member"], STATUS = 2, MESSAGE = "Token tidak valid." };
            var q = LastAasi(a);
            if (q == null || ((string)q["STATUSPENGAJUAN"]).ToLowerInvariant() != "approve") return new { IDTAGIHAN = "", IDMEMBER = r["id_member"], STATUS = 1, MESSAGE = "Pendaftaran belum disetujui." };
            if (string.IsNullOrEmpty((string)q["IDTAGIHAN"]))
                q["IDTAGIHAN"] = "TG" + (string)a["UserId"] + (int)q["IDREQUEST"];
            if (string.IsNullOrEmpty((string)q["NOMORVA"]))
                q["NOMORVA"] = "8809" + ((string)a["UserId"]).PadLeft(6, '0') + ((int)q["IDREQUEST"]).ToString("000000");
            return new { IDTAGIHAN = (string)q["IDTAGIHAN"], IDMEMBER = (string)a["UserId"], STATUS = 0, MESSAGE = "OK" };
        }

        // ---- AAJI registration and exam schedule ----

        IEnumerable<JObject> ExamPlaces(string method) =>
            st.Rows("examPlaces").Where(e => string.IsNullOrEmpty(method) || string.Equals((string)e["METODE"], method, StringComparison.OrdinalIgnoreCase) || (string)e["METODEID"] == method);

        /// <summary>Exam dates at a place: its weekdays in the next 60 days, from a week after today.</summary>
        object JadwalUjian(Req r)
        {
            var a = Me(r);
            if (a == null) return new { Jadwal = new object[0], MESSAGE = "Token tidak valid.", STATUS = 2 };
            var place = st.Rows("examPlaces").FirstOrDefault(e => (string)e["KOTA"] == r["kotaujian"] && (string)e["LOKASI"] == r["lokasiujian"]);
            if (place == null) return new { Jadwal = new object[0], MESSAGE = "Lokasi ujian tidak ditemukan.", STATUS = 0 };
            var days = ((JArray)place["HARI"]).Select(d => (int)d).ToHashSet();
            var dates = Enumerable.Range(7, 60).Select(i => DateTime.Today.AddDays(i)).Where(d => days.Contains((int)d.DayOfWeek)).ToList();
            return new { Jadwal = dates.Select(d => new { HARIUJIAN = DayName(d), TGLUJIAN = d }).ToList(), MESSAGE = "OK", STATUS = 1 };
        }

        /// <summary>Submits the AAJI registration with the exam choice: "1,message" when accepted, "2,reason" when refused.</summary>
        object RegAaji(Req r)
        {
            var a = Me(r);
            if (a == null) return "2,Token tidak valid.";
            if (UserEndpoints.Licensed(a)) return "2,Anda sudah memiliki lisensi AAJI yang aktif.";
            if (st.Mine("aajiRequests", (string)a["UserId"]).Any(x => (string)x["STATUS"] == "SUBMIT" || (string)x["STATUS"] == "APPROVE")) return "2,Pendaftaran AAJI anda sedang diproses.";
            foreach (var k in new[] { "NAMA", "NOKTP", "TGLLAHIR", "KOTAUJIAN", "LOKASIUJIAN", "TGLUJIAN", "PATHFOTOKTP", "PATHFOTO" })
                if (string.IsNullOrWhiteSpace(r[k]) || r[k] == "/") return "2," + k + " harus diisi.";
            var row = st.Mine("aajiRequests", (string)a["UserId"]).LastOrDefault(x => (string)x["STATUS"] == "DRAFT");
            if (row == null)
            {
                row = new JObject { ["agent"] = (string)a["UserId"], ["IDREQUEST"] = st.NextId("aajiRequests", "IDREQUEST") };
                st.List("aajiRequests").Add(row);
            }
            foreach (var kv in r.P)
                if (!kv.Key.Equals("TOKEN", StringComparison.OrdinalIgnoreCase))
                    row[kv.Key.ToUpperInvariant()] = kv.Value == "/" ? "" : kv.Value;
            row["STATUS"] = "SUBMIT";
            row["TANGGAL"] = DateTime.Today.ToString("yyyy-MM-dd");
            row["seen"] = false;
            return "1,Pendaftaran AAJI berhasil dikirim. Jadwal ujian akan dikonfirmasi.";
        }

        object DataDraftRef(Req r)
        {
            var a = st.Agent(r["idmember"]);
            if (a == null) return null;
            var q = st.Mine("aajiRequests", (string)a["UserId"]).OrderByDescending(x => (int?)x["IDREQUEST"] ?? 0).FirstOrDefault() ?? new JObject();
            string S(string k) => (string)q[k] ?? "";
            // The app's codes: 88 draft (nothing saved yet), 4 data saved and the exam place and date to confirm, 2 submitted,
            // 1 pending data (sent back with the admin's note), 3 approved (fixed exam date, result), 5 failed or absent.
            string reg = (string)q["STATUS"];
            int status = reg switch { "DRAFT" => 4, "SUBMIT" => 2, "REJECT" => 1, "APPROVE" => 3, "PASS" => 3, "FAIL" => 5, "ABSENT" => 5, _ => 88 };
            string ujian = reg == "PASS" || status == 5 ? reg : S("STATUSUJIAN");
            return new
            {
                Agama = S("AGAMA"), AktaIjazah_URL = S("PATHFOTOAKTEIJAZAH"), Alamat = (string)q["ALAMAT"] ?? (string)a["Alamat"], BuktiBayar_URL = S("PATHBUKTIBAYAR") != "" ? S("PATHBUKTIBAYAR") : S("PATHFOTOBUKTIBAYAR"),
                Catatan_Admin = S("CATATANADMIN"), Catatan_Calon_Agen = S("CATATANAGEN"), Dokumen_URL = S("PATHFOTODOKLAIN"), Email = (string)q["EMAIL"] ?? (string)a["Email"],
                Foto_URL = S("PATHFOTO"), HP = (string)q["NOHP"] ?? (string)a["NoHP"], ID = ((int?)q["IDREQUEST"] ?? 0).ToString(), Jenis_Kelamin = S("JK"),
                Kantor_CAR = S("OFFICECITY"), KK_URL = S("PATHFOTOKK"), Kode_Agen = (string)a["KodeAgen"], Kota = S("KOTA"), Kota_Ujian = S("KOTAUJIAN"),
                KTP_URL = S("PATHFOTOKTP"), Lokasi_Ujian = S("LOKASIUJIAN"), Nama = (string)q["NAMA"] ?? (string)a["NamaAgen"], No_KTP = (string)q["NOKTP"] ?? (string)a["NIK"],
                No_Lisensi = (string)a["KodeLisensiAAJI"], Pendidikan_Terakhir = S("PENDIDIKAN"), Status_Daftar = status,
                Status_Jadwal = status == 3 ? "TERJADWAL" : "", Status_Kelamin = S("STATUSMENIKAH"), Status_LKU = status == 3 ? 1 : 0,
                Status_Ujian = ujian, Tanggal_Input = ServerState.Date(q["TANGGAL"]), Tanggal_Lahir = ServerState.ParseClientDate((string)q["TGLLAHIR"] ?? (string)a["TglLahir"]),
                Tempat_Lahir = (string)q["TEMPATLAHIR"] ?? (string)a["TempatLahir"], Tgl_Expired = ServerState.Date(a["ExpiredLisensi"]), Tgl_Ujian_Request = S("TGLUJIAN") == "" ? "" : S("HARIUJIAN") + ", " + S("TGLUJIAN"),
                Tgl_Ujian_Tetap = status == 3 ? ServerState.ParseClientDate(S("TGLUJIAN")) : DateTime.MinValue, SPK_URL = S("PATHSPK"),
                BANK = S("BANK"), NAMABANK = S("NAMABANK"), NOREK = S("NOREK"), NAMAREK = S("NAMAREK"), NONPWP = S("NONPWP"), NAMANPWP = S("NAMANPWP"), PTKP = S("PTKP"),
                Tabungan_URL = S("PATHFOTOBUKUTABUNGAN"), NPWP_URL = S("PATHFOTONPWP"), SuratKeteranganPajak_URL = S("PATHFOTOSPP"),
                METODEUJIAN = S("METODEUJIAN"), METODEUJIANID = int.TryParse(S("METODEUJIANID"), out var mid) ? mid : 0,
                PROVINSI = S("PROVINSI"), PROVINSI_CODE = S("PROVINSI_CODE"), KOTAKAB = S("KOTAKAB"), KOTAKAB_CODE = S("KOTAKAB_CODE"), KECAMATAN = S("KECAMATAN"),
                KECAMATAN_CODE = S("KECAMATAN_CODE"), KELURAHAN = S("KELURAHAN"), KELURAHAN_CODE = S("KELURAHAN_CODE"), KODEPOS = S("KODEPOS"), RT = S("RT"), RW = S("RW")
            };
        }

        /// <summary>The exam confirmation letter (LKU) as a PDF in base64, once the AAJI registration is approved; none (not found) before.</summary>
        object FileLku(Req r)
        {
            var a = Me(r);
            if (a == null) return null;
            var q = st.Mine("aajiRequests", (string)a["UserId"]).Where(x => (string)x["STATUS"] == "APPROVE" || (string)x["STATUS"] == "PASS").LastOrDefault();
            if (q == null) return null;
            return Convert.ToBase64String(PdfMaker.Document("Lembar Konfirmasi Ujian AAJI", new List<(string, string)>
            {
                ("Nama", (string)q["NAMA"] ?? (string)a["NamaAgen"]), ("No. KTP", (string)q["NOKTP"] ?? (string)a["NIK"]),
                ("Kota Ujian", (string)q["KOTAUJIAN"]), ("Lokasi Ujian", (string)q["LOKASIUJIAN"]), ("Tanggal Ujian", (string)q["TGLUJIAN"]), ("Metode", (string)q["METODEUJIAN"])
            }));
        }
    }
}
