// Stand-in for the insurer's account endpoints of the "User" service: profile, uploads, regions and master lists.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    public partial class UserEndpoints
    {
        partial void RegisterAccount(Dictionary<string, Func<Req, object>> routes)
        {
            routes["User/profile"] = Profile;
            foreach (var action in new[] { "Upload", "UploadAAJI", "UploadCS", "UploadFotoKartuNama", "UploadPajak", "UploadSPK" })
                routes["User/" + action] = Upload;
            routes["User/GetRegions"] = GetRegions;
            routes["User/MSTKOTAKECKEL"] = r => Regions(r["kode"] switch { "KOTAKAB" => "city", "KECAMATAN" => "district", "KELURAHAN" => "subdistrict", _ => "province" }, r["ID"])
                .Select(x => new { CODE = (string)x["CODE"], DESCRIPTION = (string)x["DESCRIPTION"] }).ToList();
            routes["User/getmaster"] = r => string.Equals(r["kode"], "STATE", StringComparison.OrdinalIgnoreCase)
                ? Regions("province", null).Select(x => new { SCODE = (string)x["CODE"], SDESC = (string)x["DESCRIPTION"] }).ToList()
                : st.Rows("master").Where(m => string.Equals((string)m["TIPE"], r["kode"], StringComparison.OrdinalIgnoreCase))
                    .Select(m => new { SCODE = (string)m["SCODE"], SDESC = (string)m["SDESC"] }).ToList();
        }

        /// <summary>The agent's profile; empty NAMA and ALAMAT when the token is not the user's latest (the app then logs out).</summary>
        object Profile(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            if (a == null || !st.IsLatest(r["Token"], (string)a["UserId"])) return new { NAMA = "", ALAMAT = "" };
            var upline = st.Agent((string)a["Upline"]);
            var sponsor = st.Agent((string)a["KodeReferensi"]);
            return new
            {
                AGAMA = (string)a["Agama"] ?? "Islam",
                AHLIWARIS = (string)a["AhliWaris"] ?? "",
                ALAMAT = (string)a["Alamat"],
                BANK = (string)a["Bank"],
                EMAIL = (string)a["Email"],
                GENDER = (string)a["JK"] == "F" ? "Wanita" : "Laki-Laki",
                HUBUNGANAHLIWARIS = (string)a["HubunganAhliWaris"] ?? "",
                JUMLAHTANGGUNG = (string)a["JumlahTanggungan"] ?? "0",
                KETERANGAN = ((int?)a["AksesUser"] ?? 0) == 1 ? "Belum terdaftar sebagai anggota" : Licensed(a) ? "Agen berlisensi" : "Agen belum berlisensi",
                NAMA = (string)a["NamaAgen"],
                NAMANPWP = string.IsNullOrEmpty((string)a["NPWP"]) ? "" : (string)a["NamaAgen"],
                NAMAREK = string.IsNullOrEmpty((string)a["NoRekening"]) ? "" : (string)a["NamaAgen"],
                NOHP = (string)a["NoHP"],
                NOIDENTITAS = (string)a["NIK"],
                NONPWP = (string)a["NPWP"],
                NOREK = (string)a["NoRekening"],
                PREMI = Rp(st.Mine("policies", (string)a["UserId"]).Where(p => (string)p["ROLE"] == "PEMEGANG").Sum(p => (decimal?)p["PREMI"] ?? 0)),
                SPONSOR = sponsor == null ? "" : (string)sponsor["UserId"] + " - " + (string)sponsor["NamaAgen"],
                STATUS = ((int?)a["AksesUser"] ?? 0) == 1 ? "Non Anggota" : "Aktif",
                STATUSNIKAH = (string)a["StatusNikah"] ?? "Menikah",
                TANGGALLAHIR = ServerState.Date(a["TglLahir"]),
                TEMPATLAHIR = (string)a["TempatLahir"],
                UPLINE = upline == null ? "" : (string)upline["UserId"] + " - " + (string)upline["NamaAgen"],
                CBICODE = (string)a["KodeAgen"]
            };
        }

        /// <summary>Stores an uploaded image under a name of its own, uploads/{user}/{IdStaterKit}/{Attribute}[_N].jpg. Tipe=Thumbnail
        /// stores the preview (PATH.thumb), Tipe=Full the image itself; the Full after its Thumbnail answers the same PATH.</summary>
        object Upload(Req r)
        {
            var a = st.AgentOfToken(r["Token"]);
            if (a == null || r.Files.Count == 0 || r.Files[0].Data.Length == 0) return new { STATUS = false, PATH = "" };
            string clean(string s) => new string((s ?? "").Where(c => char.IsLetterOrDigit(c) || c == '-' || c == '_').ToArray());
            var kit = clean(r["IdStaterKit"]);
            var attr = clean(r["Attribute"]);
            if (attr == "") attr = clean(r.Action);
            var dir = "uploads/" + (string)a["UserId"] + "/" + (kit == "" ? "0" : kit) + "/";
            var last = st.Rows("uploads").LastOrDefault(u => (string)u["agent"] == (string)a["UserId"] && (string)u["ACTION"] == r.Action && (string)u["IDSTATERKIT"] == kit && (string)u["ATTRIBUTE"] == attr);
            var paired = last != null && string.Equals((string)last["TIPE"], "Thumbnail", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(r["Tipe"], "Thumbnail", StringComparison.OrdinalIgnoreCase);
            var path = paired ? (string)last["PATH"] : dir + attr + ".jpg";
            for (int n = 2; !paired && st.GetFile(path) != null; n++)
                path = dir + attr + "_" + n + ".jpg";
            var data = r.Files[0].Data;
            if (string.Equals(r["Tipe"], "Thumbnail", StringComparison.OrdinalIgnoreCase))
            {
                st.StoreFile(path + ".thumb", data, false);
                if (st.GetFile(path) == null) st.StoreFile(path, data, false);
            }
            else
                st.StoreFile(path, data, st.GetFile(path + ".thumb") == null);
            st.List("uploads").Add(new JObject { ["agent"] = (string)a["UserId"], ["ACTION"] = r.Action, ["IDSTATERKIT"] = kit, ["ATTRIBUTE"] = attr, ["PATH"] = path, ["TIPE"] = r["Tipe"], ["TANGGAL"] = DateTime.Now });
            return new { STATUS = true, PATH = path };
        }

        IEnumerable<JObject> Regions(string cls, string parent) =>
            st.Rows("regions").Where(x => (string)x["CLASS"] == cls && (parent == null || (string)x["PARENT"] == parent.Trim()));

        object GetRegions(Req r)
        {
            switch ((r["querytype"] ?? "").ToLowerInvariant())
            {
                case "province": return Regions("province", null).Select(x => new { CODE = (string)x["CODE"], DESCRIPTION = (string)x["DESCRIPTION"], CLASS = "province" }).ToList();
                case "city": return Regions("city", r["provincecode"] ?? "").Select(x => new { CODE = (string)x["CODE"], DESCRIPTION = (string)x["DESCRIPTION"], CLASS = "city" }).ToList();
                case "district": return Regions("district", r["citycode"] ?? r["provincecode"] ?? "").Select(x => new { CODE = (string)x["CODE"], DESCRIPTION = (string)x["DESCRIPTION"], CLASS = "district" }).ToList();
                case "subdistrict": return Regions("subdistrict", r["districtcode"] ?? "").Select(x => new { CODE = (string)x["CODE"], DESCRIPTION = (string)x["DESCRIPTION"], POSTCODE = (string)x["POSTCODE"] }).ToList();
                default: return new object[0];
            }
        }
    }
}
