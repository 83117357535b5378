/*
 * A flat registration record. It holds personal and contact text, several *_URL document links,
 * Ujian scheduling fields, bank and NPWP fields, and region names each paired with a _CODE string.
 * No member is derived from another, so callers fill and check each one themselves.
 */
using System;

namespace LorveBex.Models
{
    public class MST_DAFTAR_AAJI
    {
        public string Agama { get; set; }

        public string AktaIjazah_URL { get; set; }

        public string Alamat { get; set; }

        public string BuktiBayar_URL { get; set; }

        public string Catatan_Admin { get; set; }

        public string Catatan_Calon_Agen { get; set; }

        public string Dokumen_URL { get; set; }

        public string Email { get; set; }

        public string Foto_URL { get; set; }

        public string HP { get; set; }

        public string ID { get; set; }

        public string Jenis_Kelamin { get; set; }

        public string Kantor_CAR { get; set; }

        public string KK_URL { get; set; }

        public string Kode_Agen { get; set; }

        public string Kota { get; set; }

        public string Kota_Ujian { get; set; }

        public string KTP_URL { get; set; }

        public string Lokasi_Ujian { get; set; }

        public string Nama { get; set; }

        public string No_KTP { get; set; }

        public string No_Lisensi { get; set; }

        public string Pendidikan_Terakhir { get; set; }

        /// <summary>
        /// Status_Daftar and Status_LKU are ints, while Status_Jadwal, Status_Kelamin and
        /// Status_Ujian are strings, so each status check must match its field's type.
        /// </summary>
        public int Status_Daftar { get; set; }

        public string Status_Jadwal { get; set; }

        public string Status_Kelamin { get; set; }

        public int Status_LKU { get; set; }

        public string Status_Ujian { get; set; }

        /// <summary>
        /// Tanggal_Input, Tanggal_Lahir, Tgl_Expired and Tgl_Ujian_Tetap are non-nullable DateTime
        /// and read as DateTime.MinValue when unset.
        /// </summary>
        public DateTime Tanggal_Input { get; set; }

        public DateTime Tanggal_Lahir { get; set; }

        public string Tempat_Lahir { get; set; }

        public DateTime Tgl_Expired { get; set; }

        /// <summary>
        /// A string, while Tgl_Ujian_Tetap is a DateTime, so the two cannot be compared without
        /// parsing this one first.
        /// </summary>
        public string Tgl_Ujian_Request { get; set; }

        public DateTime Tgl_Ujian_Tetap { get; set; }

        public string SPK_URL { get; set; }

        /// <summary>
        /// BANK and NAMABANK are independent strings, and nothing keeps one consistent with the
        /// other.
        /// </summary>
        public string BANK { get; set; }
        public string NAMABANK { get; set; }
        public string NOREK { get; set; }
        public string NAMAREK { get; set; }

        public string NONPWP { get; set; }
        public string NAMANPWP { get; set; }
        public string PTKP { get; set; }
        public string Tabungan_URL { get; set; }
        public string NPWP_URL { get; set; }
        public string SuratKeteranganPajak_URL { get; set; }

        public string METODEUJIAN { get; set; }
        /// <summary>
        /// An int beside the METODEUJIAN text. It reads 0 if unset, and nothing ties it to that
        /// text.
        /// </summary>
        public int METODEUJIANID { get; set; }

        /// <summary>
        /// Each region level comes as a name plus a _CODE string. The two are separate fields, so
        /// changing one leaves its partner as it was.
        /// </summary>
        public string PROVINSI { get; set; }
        public string PROVINSI_CODE { get; set; }
        public string KOTAKAB { get; set; }
        public string KOTAKAB_CODE { get; set; }
        public string KECAMATAN { get; set; }
        public string KECAMATAN_CODE { get; set; }
        public string KELURAHAN { get; set; }
        public string KELURAHAN_CODE { get; set; }
        public string KODEPOS { get; set; }
        /// <summary>
        /// RT and RW are strings, so any leading zeros are kept.
        /// </summary>
        public string RT { get; set; }
        public string RW { get; set; }

    }
}
