// Stand-in for the insurer's "Agen" service, agent side: business card, coaching material and certificates,
// CPD, agent data updates.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    public partial class AgenEndpoints
    {
        const string ElsewhereMessage = "Object reference not set to an instance of an object.";

        partial void RegisterMore(Dictionary<string, Func<Req, object>> routes)
        {
            routes["Agen/KartuNama"] = KartuNama;
            routes["Agen/DownloadKartuNama"] = DownloadKartuNama;
            routes["Agen/UpdateFoto"] = UpdateFoto;
            routes["Agen/PEMBINAAN"] = r => Materials(r, 0);
            routes["Agen/PEMBINAANSUB"] = r => Materials(r, ParentId(r));
            routes["Agen/getfilepembinaan"] = MaterialFiles;
            routes["Agen/ListSertifikat"] = ListSertifikat;
            routes["Agen/FileSertifikat"] = FileSertifikat;
            routes["Agen/cpd"] = Cpd;
            routes["Agen/ListPengkinianAgen"] = r => Updates(r, false);
            routes["Agen/DataProfileAgen"] = r => Updates(r, true);
            routes["Agen/SubmitPengkinianAgen"] = SubmitUpdate;
            RegisterLicensing(routes);
        }

        partial void RegisterLicensing(Dictionary<string, Func<Req, object>> routes);

        JObject Me(Req r) => st.AgentOfToken(r["Token"] ?? r["token"] ?? r["TOKEN"]);

        static string Level(JObject a) => ((int?)a["Rank"] ?? 1) switch { 3 => "Manager", 2 => "Supervisor", _ => "Agen" };

        /// <summary>STATUS 1 with the card; the "in use elsewhere" message when the token is not the user's latest.</summary>
        object KartuNama(Req r)
        {
            var a = Me(r);
            if (a == null && st.Issued(r["Token"])) return new { STATUS = 1, MESSAGE = ElsewhereMessage, DATA = (object)null };
            if (a == null) return new { STATUS = 0, MESSAGE = "Token tidak valid.", DATA = (object)null };
            var foto = (string)a["FotoKartuNama"];
            var file = foto == null ? null : st.GetFile(foto);
            return new
            {
                STATUS = 1,
                MESSAGE = "OK",
                DATA = new
                {
                    FOTOAGEN = file?.Data,
                    KODEAGEN = (string)a["KodeAgen"],
                    NAMAAGEN = (string)a["NamaAgen"],
                    LEVELAGEN = Level(a),
                    TELPAGEN = (string)a["NoHP"],
                    EMAILAGEN = (string)a["Email"]
                }
            };
        }

        /// <summary>The printable card (PDF, base64 in TEMPLATE); only agents with an agent code have one.</summary>
        object DownloadKartuNama(Req r)
        {
            var a = Me(r);
            if (a == null && st.Issued(r["Token"])) return new { STATUS = 1, MESSAGE = ElsewhereMessage, TEMPLATE = "" };
            if (a == null) return new { STATUS = 0, MESSAGE = "Token tidak valid.", TEMPLATE = "" };
            if (string.IsNullOrEmpty((string)a["KodeAgen"])) return new { STATUS = 0, MESSAGE = "Kartu Nama belum tersedia", TEMPLATE = "" };
            var pdf = PdfMaker.Document("Kartu Nama", new List<(string, string)>
            {
                ("Nama", (string)a["NamaAgen"]), ("Kode Agen", (string)a["KodeAgen"]), ("Jabatan", Level(a)),
                ("Telepon", (string)a["NoHP"]), ("Email", (string)a["Email"]),
                ("Foto", a["FotoKartuNama"] == null ? "-" : (string)a["FotoKartuNama"])
            });
            return new { STATUS = 1, MESSAGE = "Sukses", TEMPLATE = Convert.ToBase64String(pdf) };
        }

        /// <summary>Sets the card photo to a file this agent uploaded; "True" or "False".</summary>
        object UpdateFoto(Req r)
        {
            var a = Me(r);
            var path = (r["FOTO"] ?? "").Trim();
            if (a == null || path == "" || !path.StartsWith("uploads/" + (string)a["UserId"] + "/") || st.GetFile(path) == null) return "False";
            a["FotoKartuNama"] = path;
            return "True";
        }

        static int ParentId(Req r) => int.TryParse(r["idparent"] ?? r["IDParent"], out var i) ? i : -1;

        object Item(JObject m, bool withFile, Req r) => new
        {
            DATASUB = (object)null,
            DESC = (string)m["DESC"],
            FILE = withFile || (string)m["JENISFILE"] != null ? MaterialFile(m) : null,
            TITLE = (string)m["TITLE"],
            VIDEO = ((string)m["VIDEO"] ?? "").StartsWith("/") ? r.Host + (string)m["VIDEO"] : (string)m["VIDEO"],
            JENISFILE = (string)m["JENISFILE"],
            ADASUB = st.Rows("materials").Any(c => (int?)c["PARENT"] == (int?)m["ID"] && (string)c["JENISFILE"] == null) ? 1 : 0,
            IDPARENT = (int?)m["ID"] ?? 0
        };

        /// <summary>The file of a material: HTML for ".HTML", otherwise a PDF drawn from its title and description.</summary>
        string MaterialFile(JObject m)
        {
            var ext = (string)m["JENISFILE"];
            if (ext == null) return null;
            if (ext == ".HTML") return Convert.ToBase64String(Encoding.UTF8.GetBytes("<html><body><h3>" + (string)m["TITLE"] + "</h3>" + (string)m["DESC"] + "</body></html>"));
            return Convert.ToBase64String(PdfMaker.Document((string)m["TITLE"], new List<(string, string)> { ("Materi", (string)m["TITLE"]), ("Keterangan", (string)m["DESC"]) }));
        }

        /// <summary>Folders (and pages) of a kind under a parent, for the agent's audience. STATUS 2 "Token Not Valid."
        /// when the token is unknown; STATUS 2 with a reason when the agent may not see the kind.</summary>
        object Materials(Req r, int parent)
        {
            var a = Me(r);
            if (a == null) return new { DATA = new object[0], MESSAGE = "Token Not Valid.", STATUS = 2 };
            var jenis = (r["jenis"] ?? "").ToUpperInvariant();
            if (jenis == "CPD" && !UserEndpoints.Licensed(a))
                return new { DATA = new object[0], MESSAGE = "CPD hanya untuk agen yang memiliki lisensi AAJI aktif.", STATUS = 2 };
            var rows = st.Rows("materials").Where(m => ((string)m["JENIS"]).ToUpperInvariant() == jenis && ((int?)m["PARENT"] ?? 0) == parent)
                .Where(m => (string)m["JENISFILE"] == null)
                .Where(m => UserEndpoints.ForAudience(a, (string)m["for"])).ToList();
            if (rows.Count == 0 && jenis == "SERTIFIKAT")
                return new { DATA = new object[0], MESSAGE = "Anda belum mempunyai sertifikat", STATUS = 2 };
            return new { DATA = rows.Select(m => Item(m, false, r)).ToList(), MESSAGE = "OK", STATUS = 1 };
        }

        object MaterialFiles(Req r)
        {
            var a = Me(r);
            if (a == null) return new { DATA = new object[0], MESSAGE = "Token Not Valid.", STATUS = 2 };
            var parent = ParentId(r);
            var rows = st.Rows("materials").Where(m => ((int?)m["PARENT"] ?? 0) == parent && (string)m["JENISFILE"] != null).ToList();
            return new { DATA = rows.Select(m => Item(m, true, r)).ToList(), MESSAGE = rows.Count == 0 ? "Belum ada file." : "OK", STATUS = rows.Count == 0 ? 2 : 1 };
        }

        /// <summary>The agent's certificates under a certificate folder (IDParent): exams passed and trainings.</summary>
        object ListSertifikat(Req r)
        {
            var a = Me(r);
            if (a == null) return new { DATA = new object[0], MESSAGE = "Token Not Valid.", STATUS = 2 };
            var parent = ParentId(r);
            var rows = st.Mine("certificates", (string)a["UserId"]).Where(c => (int?)c["FOLDER"] == parent).ToList();
            if (rows.Count == 0) return new { DATA = new object[0], MESSAGE = "Anda belum mempunyai sertifikat", STATUS = 1 };
            return new { DATA = rows.Select(c => new { FILEEXT = ".pdf", IDSERTIFIKAT = (int)c["ID"], NAMASERTIFIKAT = (string)c["NAMA"] }).ToList(), MESSAGE = "OK", STATUS = 1 };
        }

        /// <summary>A certificate of the agent as a PDF in base64; "" when it is not the agent's.</summary>
        object FileSertifikat(Req r)
        {
            var a = Me(r);
            var c = a == null ? null : st.Mine("certificates", (string)a["UserId"]).FirstOrDefault(x => ((int?)x["ID"]).ToString() == r["IDS"]);
            if (c == null) return "";
            return Convert.ToBase64String(PdfMaker.Document("Sertifikat", new List<(string, string)>
            {
                ("Nama", (string)a["NamaAgen"]), ("Kode Agen", (string)a["KodeAgen"]), ("Sertifikat", (string)c["NAMA"]),
                ("Tanggal", UserEndpoints.Fmt(ServerState.Date(c["TANGGAL"])))
            }));
        }

        /// <summary>CPD rules and the module files; only for licensed agents.</summary>
        object Cpd(Req r)
        {
            var a = Me(r);
            if (a == null) return new { STATUS = 2, MESSAGE = "Token Not Valid.", TITLE = "", DESCRIPTION = "", LAMPIRAN = new object[0] };
            if (!UserEndpoints.Licensed(a)) return new { STATUS = 2, MESSAGE = "CPD hanya untuk agen yang memiliki lisensi AAJI aktif.", TITLE = "", DESCRIPTION = "", LAMPIRAN = new object[0] };
            var files = st.Rows("materials").Where(m => (string)m["JENIS"] == "CPD" && (string)m["JENISFILE"] != null).ToList();
            var exp = ServerState.Date(a["ExpiredLisensi"]);
            return new
            {
                STATUS = 1,
                MESSAGE = "OK",
                TITLE = "Continuing Professional Development",
                DESCRIPTION = "<p>Lisensi AAJI anda berlaku sampai " + UserEndpoints.Fmt(exp) + ". Selesaikan modul CPD sebelum tanggal tersebut untuk memperpanjang lisensi.</p>",
                LAMPIRAN = files.Select(m => new { FILE = MaterialFile(m), JENISFILE = (string)m["JENISFILE"], NAMAFILE = (string)m["TITLE"] }).ToList()
            };
        }

        /// <summary>The agent's data-update requests in the order filed (the app lists the last first), or for DataProfileAgen the current data as one row.
        /// STATUS_PENGAJUAN: "0" new, "1" approved, "2" rejected. The row's FLAG_TYPE says which request the agent may file next:
        /// "1" a data update (none filed yet, or the last approved one renewed the agreement), "0" the agreement renewal that
        /// follows an approved data update (its SPK is drawn from the new data); a rejected request may be filed again;
        /// nothing while a request is open.</summary>
        object Updates(Req r, bool current)
        {
            var a = Me(r);
            if (a == null) return new { STATUS = "2", MESSAGE = "Token Not Valid.", DATA = new object[0] };
            if (current)
            {
                var last = st.Mine("agentUpdates", (string)a["UserId"]).Where(u => (string)u["STATUS_PENGAJUAN"] == "1").LastOrDefault();
                var latest = st.Mine("agentUpdates", (string)a["UserId"]).LastOrDefault();
                var row = new JObject
                {
                    ["IDMEMBER"] = (string)a["UserId"], ["KODEAGEN"] = (string)a["KodeAgen"], ["NAMAAGEN"] = (string)a["NamaAgen"], ["NIK"] = (string)a["NIK"],
                    ["ALAMAT"] = (string)a["Alamat"], ["HP"] = (string)a["NoHP"], ["EMAIL"] = (string)a["Email"], ["FILE_FOTO"] = (string)a["FotoKartuNama"] ?? "",
                    ["FLAG_TYPE"] = latest == null ? "1" : (string)latest["STATUS_PENGAJUAN"] == "1" ? (string)latest["FLAG_TYPE"]
                        : (string)latest["STATUS_PENGAJUAN"] == "2" ? ((string)latest["FLAG_TYPE"] == "0" ? "1" : "0") : ""
                };
                if (last != null)
                    foreach (var k in new[] { "PROVINSI", "PROVINSI_CODE", "KAB_KOTA", "KECAMATAN", "KELURAHAN", "RT", "RW", "KODEPOS", "MOTIVASI", "TWITTER", "INSTAGRAM", "FACEBOOK", "LAINNYA", "FILE_SPK" })
                        row[k] = last[k];
                return new { STATUS = "00", MESSAGE = "OK", DATA = new[] { row } };
            }
            var list = st.Mine("agentUpdates", (string)a["UserId"]).ToList();
            return new { STATUS = "00", MESSAGE = list.Count == 0 ? "Belum ada pengajuan." : "OK", DATA = list };
        }

        /// <summary>JENIS_PENGAJUAN 0 = data update, 1 = agency agreement renewal (needs the signed SPK). One open request at a time.</summary>
        object SubmitUpdate(Req r)
        {
            var a = Me(r);
            if (a == null) return new { STATUS = "02", MESSAGE = "Token tidak valid." };
            var jenis = r["JENIS_PENGAJUAN"] ?? "0";
            if (st.Mine("agentUpdates", (string)a["UserId"]).Any(u => (string)u["STATUS_PENGAJUAN"] == "0" && (string)u["FLAG_TYPE"] == jenis))
                return new { STATUS = "01", MESSAGE = "Masih ada pengajuan yang sedang diproses." };
            if (string.IsNullOrWhiteSpace(r["NAMAAGEN"]) || string.IsNullOrWhiteSpace(r["ALAMAT"]) || string.IsNullOrWhiteSpace(r["HP"]))
                return new { STATUS = "01", MESSAGE = "Nama, alamat dan No. HP harus diisi." };
            if ((r["NIK"] ?? "").Length != 16) return new { STATUS = "01", MESSAGE = "NIK harus 16 digit." };
            if (jenis == "1" && string.IsNullOrWhiteSpace(r["FILE_SPK"])) return new { STATUS = "01", MESSAGE = "Surat Perjanjian Keagenan harus diunggah." };
            var row = new JObject { ["agent"] = (string)a["UserId"] };
            foreach (var k in new[] { "KODEAGEN", "NAMAAGEN", "NIK", "ALAMAT", "PROVINSI", "PROVINSI_CODE", "KAB_KOTA", "KECAMATAN", "KELURAHAN", "RT", "RW", "KODEPOS", "HP", "EMAIL", "FILE_SPK", "FILE_FOTO", "MOTIVASI", "TWITTER", "INSTAGRAM", "FACEBOOK", "LAINNYA" })
                row[k] = r[k] ?? "";
            var n = st.List("agentUpdates").Count + 1;
            row["IDMEMBER"] = (string)a["UserId"];
            row["NOPENGAJUAN"] = "PD" + DateTime.Today.ToString("yyyyMMdd") + n.ToString("000");
            row["TGLPENGAJUAN"] = DateTime.Today.ToString("dd/MM/yyyy");
            row["STATUS_PENGAJUAN"] = "0";
            row["KETERANGAN"] = jenis == "1" ? "Pengkinian Surat Perjanjian Keagenan" : "Pengkinian Data Agen";
            row["FLAG_TYPE"] = jenis;
            st.List("agentUpdates").Add(row);
            return new { STATUS = "00", MESSAGE = "Pengajuan " + (string)row["NOPENGAJUAN"] + " berhasil dikirim." };
        }
    }
}
