/*
 * Maps one wide SQLite-net row that gathers a whole form, grouped by the comment headers into
 * agent data, POLIS-prefixed and TERTANGGUNG-prefixed person blocks, coverage, question answers,
 * document strings, consent flags and questionnaire scores. Each instance holds a connection: the
 * parameterless constructor takes App.CARDatabase.Connection, the other takes the caller's, and
 * GetTableDaftars reads all rows through it. PENERIMA_MANFAAT is not a column; it queries
 * PenerimaManfaat rows whose NOSPAJ equals this row's NOSPAJ through the app-wide connection.
 * Unset fields keep C# defaults, so 0, false and null also mean "not filled".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace LorveBex.Utils.Tables
{
    /// <summary>
    /// Every public property with a getter and a setter becomes a column; if the table is built
    /// with SQLite-net's CreateTable, a renamed property appears as a new empty column while the
    /// old column and its data stay behind.
    /// </summary>
    public class TableDaftar
    {
        //NOTE : WAJIB DIISI SEMUA

        SQLiteConnection _connection;

        /// <summary>
        /// The attribute applies to ID despite the blank line; SQLite-net leaves an auto-increment
        /// key out of an insert and writes the assigned value back into ID, so any value set
        /// beforehand is ignored.
        /// </summary>
        [PrimaryKey, AutoIncrement]

        public int ID { get; set; }
        /// <summary>
        /// Int columns like this one default to 0, so a stored 0 cannot be told apart from a record
        /// where the value was never set.
        /// </summary>
        public int METODEPENAWARANSPAJ { get; set; }
        /// <summary>
        /// The _CODE strings down to ALOKASIINVESTASI_CODE sit beside int columns of the same stem
        /// (AGAMA, POLISAGAMA, POLISJK, FREKUENSIPREMI and so on); nothing in this class keeps each
        /// pair in step, so whoever sets one side has to set the other.
        /// </summary>
        public string AGAMA_CODE { get; set; }
        public string POLISAGAMA_CODE { get; set; }
        public string TERTANGGUNGAGAMA_CODE { get; set; }
        public string POLISJK_CODE { get; set; }
        public string TERTANGGUNGJK_CODE { get; set; }
        public string HUBUNGAN_CALONPOLIS_CODE { get; set; }
        public string POLISIDENTITAS_CODE { get; set; }
        public string TERTANGGUNGIDENTITAS_CODE { get; set; }
        public string POLISPENGHASILAN_CODE { get; set; }
        public string TERTANGGUNGPENGHASILAN_CODE { get; set; }
        public string POLISSUMBER_PENGHASILAN_CODE { get; set; }
        public string TERTANGGUNGSUMBER_PENGHASILAN_CODE { get; set; }
        public string FREKUENSIPREMI_CODE { get; set; }
        public string CARABAYARPREMI_CODE { get; set; }
        public string ALOKASIINVESTASI_CODE { get; set; }

        /// <summary>
        /// PEMBAYARANSETORANAWAL is an int while TOTALSETORANAWAL is text, so any sum or comparison
        /// on the total needs a parse first, and the caller has to handle a null or empty string.
        /// </summary>
        public int PEMBAYARANSETORANAWAL { get; set; }
        public string TOTALSETORANAWAL { get; set; }
        public string EMAIL_KONFIRM { get; set; }
        public string EMAIL_POLIS_KONFIRM { get; set; }
        public string TOKEN_UPDATE { get; set; }
        public string IDSTATERKIT { get; set; }
        /// <summary>
        /// NOSPAJ links this record to PenerimaManfaat rows: PENERIMA_MANFAAT filters on equality
        /// with it, so changing it after beneficiaries are saved detaches them, and two records
        /// sharing a value list the same beneficiaries.
        /// </summary>
        public string NOSPAJ { get; set; }
        /// <summary>
        /// HUBUNGAN_CALONPOLIS_INT, HUB_CALONPOLIS and HUBUNGAN_CALONPOLIS_CODE are three separate
        /// columns for the same stem and are written independently.
        /// </summary>
        public int HUBUNGAN_CALONPOLIS_INT { get; set; }
        public string HUB_CALONPOLIS { get; set; }

        public int IDENTITAS { get; set; }
        public int PREMI { get; set; }
        /// <summary>
        /// TGLREVIEW through TGLSUBMITUNDERWRITING, like TGLLAHIR below, are plain strings in
        /// whatever format the writer chose; ordering or filtering them in SQL compares text, not
        /// dates.
        /// </summary>
        public string TGLREVIEW { get; set; }
        public string TGLEDIT { get; set; }
        public string TGLPENGAJUAN { get; set; }
        public string TGLSUBMITAAJI { get; set; }
        public string TGLSUBMITUNDERWRITING { get; set; }
        public string KODELEADER { get; set; }
        public string KODEREFERENSI { get; set; }
        public string KODEAGEN { get; set; }
        public string NAMALEADER { get; set; }
        public string NAMAREFERENSI { get; set; }
        public string NAMAAGEN { get; set; }
        public string NAMA { get; set; }
        public string ALAMAT { get; set; }
        public string TEMPATLAHIR { get; set; }
        public string TGLLAHIR { get; set; }
        public int AGAMA { get; set; }
        public int JK { get; set; }
        public string NOHP { get; set; }
        public string PINBB { get; set; }
        public string EMAIL { get; set; }
        public string NPWP { get; set; }
        public string NAMANPWP { get; set; }
        public string NOKTP { get; set; }
        public string NOREK { get; set; }
        public string NAMAREKENING { get; set; }
        public string BANK { get; set; }
        public int STATUSPAJAK { get; set; }
        public string AHLIWARIS { get; set; }
        public int JUMLAHTANGGUNG { get; set; }
        public string HUBUNGAN { get; set; }
        public int HUBUNGAN_INT { get; set; }
        /// <summary>
        /// SQLite-net stores bool columns such as SETUJU and SETUJU_SPAJ as 0 or 1, and they
        /// default to false, so a record never touched reads as false.
        /// </summary>
        public bool SETUJU { get; set; }
        public bool SETUJU_SPAJ { get; set; }
        /// <summary>
        /// The address is split into RT, RW, KELURAHAN, KECAMATAN, KABUPATEN, KODEPOS and PROPINSI
        /// columns, and four of these also have _CODE columns; text and code are written separately
        /// and nothing here checks that they agree.
        /// </summary>
        public string ALAMAT_RT { get; set; }
        public string ALAMAT_RW { get; set; }
        public string ALAMAT_KELURAHAN { get; set; }
        public string ALAMAT_KECAMATAN { get; set; }
        public string ALAMAT_KABUPATEN { get; set; }
        public string ALAMAT_KODEPOS { get; set; }
        public string ALAMAT_PROPINSI_CODE { get; set; }
        public string ALAMAT_PROPINSI { get; set; }

        /// <summary>
        /// BANK_CODE pairs with BANK the same way the address codes pair with their text columns.
        /// </summary>
        public string BANK_CODE { get; set; }
        public string ALAMAT_KABUPATEN_CODE { get; set; }
        public string ALAMAT_KECAMATAN_CODE { get; set; }
        public string ALAMAT_KELURAHAN_CODE { get; set; }

        //--- TABLE 2

        public string POLISNAMA { get; set; }
        /// <summary>
        /// The POLIS-prefixed block has its own name, birth data and address with the same parts
        /// and codes as the base address, plus a second KORESPONDENSI address laid out the same
        /// way.
        /// </summary>
        public string POLISTMPTLAHIR { get; set; }
        public string POLISTGLLAHIR { get; set; }
        public int POLISJK { get; set; }
        public int POLISAGAMA { get; set; }
        public string POLISALAMAT { get; set; }
        public string POLISALAMAT_RT { get; set; }
        public string POLISALAMAT_RW { get; set; }
        public string POLISALAMAT_KELURAHAN { get; set; }
        public string POLISALAMAT_KECAMATAN { get; set; }
        public string POLISALAMAT_KABUPATEN { get; set; }
        public string POLISALAMAT_KODEPOS { get; set; }
        public string POLISALAMAT_PROPINSI { get; set; }
        public string POLISALAMAT_PROPINSI_CODE { get; set; }
        public string POLISALAMAT_KELURAHAN_CODE { get; set; }
        public string POLISALAMAT_KECAMATAN_CODE { get; set; }
        public string POLISALAMAT_KABUPATEN_CODE { get; set; }
        /// <summary>
        /// In this class DATA_POLISKORESPONDENSISAMADENGANKTP is a plain column and copies nothing,
        /// so the KORESPONDENSI fields hold only what the caller wrote into them.
        /// </summary>
        public string POLISALAMAT_KORESPONDENSI { get; set; }
        public string POLISALAMAT_KORESPONDENSIRT { get; set; }
        public string POLISALAMAT_KORESPONDENSIRW { get; set; }
        public string POLISALAMAT_KORESPONDENSIKELURAHAN { get; set; }
        public string POLISALAMAT_KORESPONDENSIKECAMATAN { get; set; }
        public string POLISALAMAT_KORESPONDENSIKABUPATEN { get; set; }
        public string POLISALAMAT_KORESPONDENSIKODEPOS { get; set; }
        public string POLISALAMAT_KORESPONDENSIPROPINSI { get; set; }
        public string POLISALAMAT_KORESPONDENSIPROPINSI_CODE { get; set; }
        public string POLISALAMAT_KORESPONDENSIKELURAHAN_CODE { get; set; }
        public string POLISALAMAT_KORESPONDENSIKECAMATAN_CODE { get; set; }
        public string POLISALAMAT_KORESPONDENSIKABUPATEN_CODE { get; set; }
        public int POLISALAMATPENGIRIMAN { get; set; } // 1. Ganti 2. Sama 3. Baru
        public int POLISALAMATLANCARPENGIRIMAN { get; set; } // menunjukkan alamat mana
        /// <summary>
        /// The KIRIMPOLIS columns form a third address block with its own name and codes; the two
        /// int columns just above are plain values and do not fill it.
        /// </summary>
        public string ALAMATKIRIMPOLIS { get; set; }
        public string RTKIRIMPOLIS { get; set; }
        public string RWKIRIMPOLIS { get; set; }
        public string KELURAHANKIRIMPOLIS { get; set; }
        public string KECAMATANKIRIMPOLIS { get; set; }
        public string KABUPATENKIRIMPOLIS { get; set; }
        public string KODEPOSKIRIMPOLIS { get; set; }
        public string PROPINSIKIRIMPOLIS { get; set; }
        public string NAMAKIRIMPOLIS { get; set; }
        public string PROPINSICODEKIRIMPOLIS { get; set; }
        public string KABUPATENCODEKIRIMPOLIS { get; set; }
        public string KECAMATANCODEKIRIMPOLIS { get; set; }
        public string KELURAHANCODEKIRIMPOLIS { get; set; }
        public string POLISNAMAIBUKANDUNG { get; set; }
        public string POLISNOIDENTITAS { get; set; }
        public int POLISIDENTITAS { get; set; }
        public int POLISSTATUS_KAWIN { get; set; }
        public string POLISNPWP { get; set; }
        /// <summary>
        /// POLISPENDIDIKAN_INT and POLISPENDIDIKAN are two columns for one stem, one int and one
        /// string; the same int-and-text split recurs for HUBUNGAN and in the TERTANGGUNG block.
        /// </summary>
        public int POLISPENDIDIKAN_INT { get; set; }
        public string POLISPENDIDIKAN { get; set; }
        public string POLISNOHP { get; set; }
        public string POLISEMAIL { get; set; }
        public int POLISKIRIM_POLIS { get; set; }
        /// <summary>
        /// POLISPEKERJAAN is an int with TEXT and CODE strings beside it, and JENISINDUSTRIPOLIS
        /// has CODE and CLASS strings, so one selection can end up written to as many as three
        /// columns.
        /// </summary>
        public int POLISPEKERJAAN { get; set; }
        public string POLISPEKERJAANTEXT { get; set; }
        public string POLISPEKERJAANCODE { get; set; }
        public string JENISINDUSTRIPOLIS { get; set; }
        public string JENISINDUSTRIPOLISCODE { get; set; }
        public string JENISINDUSTRIPOLISCLASS { get; set; }
        public int POLISJABATAN { get; set; }
        public string POLISJABATANTEXT { get; set; }
        public int POLISPENGHASILAN { get; set; }
        public int POLISSUMBER_PENGHASILAN { get; set; }
        public string POLISSUMBER_PENGHASILANTEXT { get; set; }
        /// <summary>
        /// Height and weight hold whole numbers only, and 0 also covers a value that was never set.
        /// </summary>
        public int POLISTINGGIBADAN { get; set; }
        public int POLISBERATBADAN { get; set; }
        /// <summary>
        /// POLISTERTANGGUNG and POLISSAMADENGANTERTANGGUNG in the SOFTCOPY group are separate
        /// flags, and nothing here keeps them equal.
        /// </summary>
        public bool POLISTERTANGGUNG { get; set; }

        //--- TABLE 3

        public string TERTANGGUNGNAMA { get; set; }
        /// <summary>
        /// The TERTANGGUNG block repeats the POLIS block field for field, with the same address,
        /// KORESPONDENSI and code columns, but has no KIRIMPOLIS address and no counterpart to
        /// POLISTERTANGGUNG.
        /// </summary>
        public string TERTANGGUNGTMPTLAHIR { get; set; }
        public string TERTANGGUNGTGLLAHIR { get; set; }
        public int TERTANGGUNGJK { get; set; }
        public int TERTANGGUNGAGAMA { get; set; }
        public string TERTANGGUNGALAMAT { get; set; }
        public string TERTANGGUNGALAMAT_RT { get; set; }
        public string TERTANGGUNGALAMAT_RW { get; set; }
        public string TERTANGGUNGALAMAT_KELURAHAN { get; set; }
        public string TERTANGGUNGALAMAT_KECAMATAN { get; set; }
        public string TERTANGGUNGALAMAT_KABUPATEN { get; set; }
        public string TERTANGGUNGALAMAT_KODEPOS { get; set; }
        public string TERTANGGUNGALAMAT_PROPINSI { get; set; }
        public string TERTANGGUNGALAMAT_PROPINSI_CODE { get; set; }
        public string TERTANGGUNGALAMAT_KELURAHAN_CODE { get; set; }
        public string TERTANGGUNGALAMAT_KECAMATAN_CODE { get; set; }
        public string TERTANGGUNGALAMAT_KABUPATEN_CODE { get; set; }
        public string TERTANGGUNGALAMAT_KORESPONDENSI { get; set; }
        public string TERTANGGUNGALAMAT_KORESPONDENSIRT { get; set; }
        public string TERTANGGUNGALAMAT_KORESPONDENSIRW { get; set; }
        public string TERTANGGUNGALAMAT_KORESPONDENSIKELURAHAN { get; set; }
        public string TERTANGGUNGALAMAT_KORESPONDENSIKECAMATAN { get; set; }
        public string TERTANGGUNGALAMAT_KORESPONDENSIKABUPATEN { get; set; }
        public string TERTANGGUNGALAMAT_KORESPONDENSIKODEPOS { get; set; }
        public string TERTANGGUNGALAMAT_KORESPONDENSIPROPINSI { get; set; }
        public string TERTANGGUNGALAMAT_KORESPONDENSIPROPINSI_CODE { get; set; }
        public string TERTANGGUNGALAMAT_KORESPONDENSIKELURAHAN_CODE { get; set; }
        public string TERTANGGUNGALAMAT_KORESPONDENSIKECAMATAN_CODE { get; set; }
        public string TERTANGGUNGALAMAT_KORESPONDENSIKABUPATEN_CODE { get; set; }
        public string TERTANGGUNGNAMAIBUKANDUNG { get; set; }
        public string TERTANGGUNGNOIDENTITAS { get; set; }
        public int TERTANGGUNGIDENTITAS { get; set; }
        public int TERTANGGUNGSTATUS_KAWIN { get; set; }
        public string TERTANGGUNGNPWP { get; set; }
        public int TERTANGGUNGPENDIDIKAN_INT { get; set; }
        public string TERTANGGUNGPENDIDIKAN { get; set; }
        public string TERTANGGUNGNOHP { get; set; }
        public string TERTANGGUNGEMAIL { get; set; }
        public int TERTANGGUNGKIRIM_POLIS { get; set; }
        public int TERTANGGUNGPEKERJAAN { get; set; }
        public string TERTANGGUNGPEKERJAANTEXT { get; set; }
        public string TERTANGGUNGPEKERJAANCODE { get; set; }
        public string JENISINDUSTRITERTANGGUNG { get; set; }
        public string JENISINDUSTRITERTANGGUNGCODE { get; set; }
        public string JENISINDUSTRITERTANGGUNGCLASS { get; set; }
        public int TERTANGGUNGJABATAN { get; set; }
        public string TERTANGGUNGJABATANTEXT { get; set; }
        public int TERTANGGUNGPENGHASILAN { get; set; }
        public int TERTANGGUNGSUMBER_PENGHASILAN { get; set; }
        public string TERTANGGUNGSUMBER_PENGHASILANTEXT { get; set; }
        public int TERTANGGUNGTINGGIBADAN { get; set; }
        public int TERTANGGUNGBERATBADAN { get; set; }

        //--- TABLE 4

        public int JENISPERTANGGUNGAN_INT { get; set; }
        public string JENISPERTANGGUNGAN { get; set; }
        /// <summary>
        /// UANGPERTANGGUNGAN and NILAIPREMI are strings while PREMI above is an int; nothing here
        /// derives one from another, so each is set on its own and needs parsing before arithmetic.
        /// </summary>
        public string UANGPERTANGGUNGAN { get; set; }
        public string NILAIPREMI { get; set; }
        /// <summary>
        /// MASAPERTANGGUNGAN is an int but MASAPREMI is a string, so comparing the two needs a
        /// conversion first.
        /// </summary>
        public int MASAPERTANGGUNGAN { get; set; }
        public int ALOKASIINVESTASI { get; set; }
        public string MASAPREMI { get; set; }        
        public int FREKUENSIPREMI { get; set; }
        public int CARABAYARPREMI { get; set; }

        /// <summary>
        /// These three flags are stored apart from the fields they describe; setting one to true
        /// copies no values in this class.
        /// </summary>
        public bool DATA_SAMADENGANMEMBER { get; set; }
        public bool DATA_POLISKORESPONDENSISAMADENGANKTP { get; set; }
        public bool DATA_TERTANGGUNGKORESPONDENSISAMADENGANKTP { get; set; }

        // TABLE NEW

        public bool PERTANYAAN1 { get; set; }
        public bool PERTANYAAN2 { get; set; }
        public bool PERTANYAAN3 { get; set; }
        public bool PERTANYAAN3_1 { get; set; }
        public bool PERTANYAAN3_2 { get; set; }
        public bool PERTANYAAN3_3 { get; set; }
        public bool PERTANYAAN3_4 { get; set; }
        public bool PERTANYAAN3_5 { get; set; }
        public bool PERTANYAAN3_6 { get; set; }
        public bool PERTANYAAN3_7 { get; set; }
        public bool PERTANYAAN3_8 { get; set; }
        public bool PERTANYAAN3_9 { get; set; }
        public bool PERTANYAAN3_10 { get; set; }
        public bool PERTANYAAN3_11 { get; set; }
        public bool PERTANYAAN3_12 { get; set; }
        public bool PERTANYAAN3_13 { get; set; }
        public bool PERTANYAAN3_14 { get; set; }
        public bool PERTANYAAN3_15 { get; set; }
        public bool PERTANYAAN3_16 { get; set; }
        /// <summary>
        /// PERTANYAAN3_16_TEXT holds an int, while PERTANYAAN3_17_TEXT and PERTANYAAN7_TEXT hold
        /// strings; the _NEW pair below follows the same split.
        /// </summary>
        public int PERTANYAAN3_16_TEXT { get; set; }
        public bool PERTANYAAN3_17 { get; set; }
        public string PERTANYAAN3_17_TEXT { get; set; }
        public bool PERTANYAAN4 { get; set; }
        public bool PERTANYAAN5 { get; set; }
        public bool PERTANYAAN6 { get; set; }
        public string PERTANYAAN7_TEXT { get; set; }

        /// <summary>
        /// PERTANYAAN_NEW has no bool counterpart above; the other _NEW ints follow the bool
        /// questions by number up to PERTANYAAN6_NEW, and there is no _NEW column for
        /// PERTANYAAN7_TEXT.
        /// </summary>
        public int PERTANYAAN_NEW { get; set; }
        public int PERTANYAAN1_NEW { get; set; }
        public int PERTANYAAN2_NEW { get; set; }
        public int PERTANYAAN3_NEW { get; set; }
        public int PERTANYAAN3_1_NEW { get; set; }
        public int PERTANYAAN3_2_NEW { get; set; }
        public int PERTANYAAN3_3_NEW { get; set; }
        public int PERTANYAAN3_4_NEW { get; set; }
        public int PERTANYAAN3_5_NEW { get; set; }
        public int PERTANYAAN3_6_NEW { get; set; }
        public int PERTANYAAN3_7_NEW { get; set; }
        public int PERTANYAAN3_8_NEW { get; set; }
        public int PERTANYAAN3_9_NEW { get; set; }
        public int PERTANYAAN3_10_NEW { get; set; }
        public int PERTANYAAN3_11_NEW { get; set; }
        public int PERTANYAAN3_12_NEW { get; set; }
        public int PERTANYAAN3_13_NEW { get; set; }
        public int PERTANYAAN3_14_NEW { get; set; }
        public int PERTANYAAN3_15_NEW { get; set; }
        public int PERTANYAAN3_16_NEW { get; set; }
        public int PERTANYAAN3_16_NEW_TEXT { get; set; }
        public int PERTANYAAN3_17_NEW { get; set; }
        public string PERTANYAAN3_17_NEW_TEXT { get; set; }
        public int PERTANYAAN4_NEW { get; set; }
        public int PERTANYAAN5_NEW { get; set; }
        public int PERTANYAAN6_NEW { get; set; }

        //--- TABLE SOFTCOPY

        public bool POLISSAMADENGANTERTANGGUNG { get; set; }
        /// <summary>
        /// Each document has a BINARY_ string column and a matching _URL column; GetTableDaftars
        /// loads every column of every row, so listing many records also reads all stored document
        /// strings into memory.
        /// </summary>
        public string BINARY_KTP { get; set; }
        public string BINARY_PERSETUJUAN { get; set; }
        public string BINARY_KTP_POLIS { get; set; }
        public string BINARY_KTP_PENANGGUNG { get; set; }
        public string BINARY_AKTE_LAHIR { get; set; }
        public string BINARY_KK_TERTANGGUNG { get; set; }
        public string BINARY_TRANSFER_PREMI { get; set; }
        public string BINARY_DOKUMEN_LAIN { get; set; }
        public string BINARY_DOKUMEN_LAIN_2 { get; set; }
        public string BINARY_DOKUMEN_LAIN_3 { get; set; }
        public string BINARY_DOKUMEN_LAIN_4 { get; set; }
        public string BINARY_DOKUMEN_FORM { get; set; }
        public string BINARY_NPWP { get; set; }
        /// <summary>
        /// BINARY_NPWP and BINARY_TABUNGAN keep their _URL columns right beside them, while the
        /// others keep theirs in the run below, where the extra documents put the number last, as
        /// in BINARY_DOKUMEN_LAIN_URL_2 against BINARY_DOKUMEN_LAIN_2.
        /// </summary>
        public string BINARY_NPWP_URL { get; set; }
        public string BINARY_TABUNGAN { get; set; }
        public string BINARY_TABUNGAN_URL { get; set; }

        




        public string BINARY_KTP_URL { get; set; }
        public string BINARY_PERSETUJUAN_URL { get; set; }
        public string BINARY_KTP_POLIS_URL { get; set; }
        public string BINARY_KTP_PENANGGUNG_URL { get; set; }
        public string BINARY_AKTE_LAHIR_URL { get; set; }
        public string BINARY_KK_TERTANGGUNG_URL { get; set; }
        public string BINARY_TRANSFER_PREMI_URL { get; set; }
        public string BINARY_DOKUMEN_LAIN_URL { get; set; }
        public string BINARY_DOKUMEN_LAIN_URL_2 { get; set; }
        public string BINARY_DOKUMEN_LAIN_URL_3 { get; set; }
        public string BINARY_DOKUMEN_LAIN_URL_4 { get; set; }
        public string BINARY_DOKUMEN_FORM_URL { get; set; }

        /// <summary>
        /// BINARY_KK_PAJAK and BINARY_SK_PAJAK follow the same content-plus-URL pairing.
        /// </summary>
        public string BINARY_KK_PAJAK { get; set; }
        public string BINARY_KK_PAJAK_URL { get; set; }

        public string BINARY_SK_PAJAK { get; set; }
        public string BINARY_SK_PAJAK_URL { get; set; }


        //--- TABLE LAMPIRAN

        public bool SETUJU_LAMPIRAN_1 { get; set; }
        public bool SETUJU_LAMPIRAN_2 { get; set; }
        public bool SETUJU_LAMPIRAN_3 { get; set; }
        public bool SETUJU_LAMPIRAN_4 { get; set; }
        public bool SETUJU_LAMPIRAN_5 { get; set; }
        public bool SETUJU_LAMPIRAN_GAIN_1 { get; set; }
        public bool SETUJU_LAMPIRAN_GAIN_2 { get; set; }
        public bool SETUJU_LAMPIRAN_GAIN_3 { get; set; }
        public bool SETUJU_LAMPIRAN_RENSAZO { get; set; }

        //--- TABLE Kuesioner

        public int KUESIONER_1 { get; set; }
        public int KUESIONER_2 { get; set; }
        public int KUESIONER_3 { get; set; }
        public int KUESIONER_4 { get; set; }
        public int KUESIONER_5 { get; set; }
        public int KUESIONER_6 { get; set; }
        public int KUESIONER_7 { get; set; }
        public int KUESIONER_8 { get; set; }
        public int KUESIONER_9 { get; set; }
        public bool SETUJU_KUESIONER { get; set; }

        //--- TABLE LAMPIRAN GAIN

        public bool SETUJU_LAMPIRAN_ISTIKMAL { get; set; }
        public bool SETUJU_LAMPIRAN_PROTEKSI8 { get; set; }

        //--- TABLE PENERIMA MANFAAT

        public List<PenerimaManfaat> PENERIMA_MANFAAT
        {
            // With only a getter, this property is not mapped to a column by SQLite-net; each read
            // runs a new query and returns a new list, so edits to that list are not saved back,
            // and reading it in a loop queries the database every time.
            get
            {
                // The query goes through App.CARDatabase.Connection, not _connection, so a row
                // built with the connection constructor still reads beneficiaries from the
                // app-wide database; if two PenerimaManfaat rows share this NOSPAJ, the list holds
                // both.
                return App.CARDatabase.Connection.Table<PenerimaManfaat>().Where(p => p.NOSPAJ == NOSPAJ).ToList();
            }
        }

        //--- TABLE TERAKHIR

        public DateTime TGLINPUT { get; set; }




        /// <summary>
        /// Table&lt;TableDaftar&gt;() requires a public parameterless constructor (its type
        /// parameter has a new() constraint), and SQLite-net runs this constructor for each row it
        /// reads, so every materialized row picks up App.CARDatabase.Connection.
        /// </summary>
        public TableDaftar()
        {
            _connection = App.CARDatabase.Connection;
        }

        /// <summary>
        /// Binds the instance to the caller's connection, so GetTableDaftars reads from it; the
        /// rows it returns are still built with the parameterless constructor and hold
        /// App.CARDatabase.Connection.
        /// </summary>
        public TableDaftar(SQLiteConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Returns all rows with no filter or ordering; ToList runs the query at once, so the
        /// result is a snapshot, and an empty table gives an empty list, not null.
        /// </summary>
        public IEnumerable<TableDaftar> GetTableDaftars()
        {
            return
              (from t in _connection.Table<TableDaftar>()
               select t).ToList();
        }

        
    }
}
