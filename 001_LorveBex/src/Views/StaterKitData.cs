/*
 * Builds display records for starter kits from the local database. GetStaterKit pairs each starter
 * kit whose status is not 0 with its matching TableDaftar rows and makes one Card for each pair.
 * Each Card gets a two-part title, status and action text with icons, and the minutes elapsed
 * since input. GetData turns a tab index into a status code, filters the shared
 * ListDaftar.TABLE_STATERKIT collection, and then builds one ViewTableStaterKit of labelled
 * strings per kit. It reads the kit's first TableDaftar row from App.CARDatabase and picks one of
 * two ways of building the record depending on whether that row exists.
 */
using LorveBex.Controls;
using LorveBex.Utils.Tables;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace LorveBex.Views
{
    /// <summary>
    /// Holds no state of its own. Both methods read App.CARDatabase, and GetData also reads the
    /// shared ListDaftar.TABLE_STATERKIT list, so results follow whatever those hold at call time.
    /// </summary>
    public static class StaterKitData
    {
        /// <summary>
        /// Returns one Card for every pair of a starter kit with non-zero STATUS and a TableDaftar
        /// row with the same ID. A kit with no matching row adds nothing, and a kit matched by
        /// three rows adds three cards.
        /// </summary>
        public static List<Card> GetStaterKit()
        {
            var CardList = new List<Card>();
            // Materialised with ToList so the loop can index it and read Count.
            var sk = new TableStaterKit(App.CARDatabase.Connection).GetStaterKits().ToList();
            for (int i = 0; i < sk.Count; i++)
            {
                // A status of 0 is skipped entirely, so those kits never produce a card.
                if (sk[i].STATUS != 0)
                {
                    // The TableDaftar rows are fetched again for every kit that passes the status
                    // check, and the whole set is scanned each time.
                    foreach (var item in new TableDaftar().GetTableDaftars())
                    {
                        if (item.IDSTATERKIT == sk[i].ID_STATERKIT)
                        {
                            // Description is left empty, and DueDate takes the row's input time
                            // unchanged.
                            Card c = new Card()
                            {
                                Description = "",
                                DueDate = item.TGLINPUT
                            };
                            // The first span is the kit ID followed by a comma. The second is the
                            // registrant's name in bold at 20 scaled by App.PixelRatioTextSize.
                            // For example, a ratio of 1.5 gives size 30.
                            c.Title = new FormattedString
                            {
                                Spans ={
                                new Span{ Text =  item.IDSTATERKIT + ", "},
                                new Span{ Text = item.NAMA , FontAttributes = FontAttributes.Bold, FontSize =  App.PixelRatioTextSize * 20},
                            }
                            };
                            // Only statuses 1, 2 and 3 set status and action text and icons. Any
                            // other non-zero status leaves those four properties at their
                            // defaults. Below, the cast to int drops the fraction, so 125.9
                            // minutes is stored as 125, and an input time in the future gives a
                            // negative value.
                            switch (sk[i].STATUS)
                            {
                                case 1:
                                    c.StatusMessage = "Input";
                                    c.StatusMessageFileSource = StyleKit.Icons.Unresolved;
                                    c.ActionMessage = "Resume";
                                    c.ActionMessageFileSource = StyleKit.Icons.Resume;
                                    break;
                                case 2:
                                    c.StatusMessage = "Pending Approve";
                                    c.StatusMessageFileSource = StyleKit.Icons.Completed;
                                    c.ActionMessage = "View";
                                    c.ActionMessageFileSource = StyleKit.Icons.Report;
                                    break;
                                case 3:
                                    c.StatusMessage = "Failed";
                                    c.StatusMessageFileSource = StyleKit.Icons.Alert;
                                    c.ActionMessage = "Edit";
                                    c.ActionMessageFileSource = StyleKit.Icons.Resume;
                                    break;
                            }

                            // TimeSpan.TotalMinutes is the whole elapsed time in minutes. For
                            // example, 2 h 5 min gives 125.
                            c.DirationInMinutes = (int)(DateTime.Now - item.TGLINPUT).TotalMinutes;
                            CardList.Add(c);
                        }
                    }
                }
            }
            // The card order follows the kit order from GetStaterKits and then the order of the
            // TableDaftar rows.
            return CardList;
        }

        /// <summary>
        /// Status is a tab index from 0 to 8, not a status code. Any other value throws
        /// IndexOutOfRangeException at the array lookup. The result has one entry per filtered kit,
        /// in the order the chosen filter produced.
        /// </summary>
        public static List<ViewTableStaterKit> GetData(int Status)
        {
            List<ViewTableStaterKit> listFilter = new List<ViewTableStaterKit>();

            // Maps tab index to status code. Index 5 gives 9, index 6 gives 13, index 7 gives 5
            // and index 8 gives 7.
            int[] arrStaterKitStatus = new int[] { 0, 1, 2, 3, 4, 9, 13, 5, 7 };
            //Selesai
            int[] statusViewSelect = new int[] { 1, 2, 3, 4, 5, 8, 9, 10, 13 };
            // From here on Status holds the mapped code, and every branch below tests that code,
            // not the index.
            Status = arrStaterKitStatus[Status];

            // Each branch below sets this list, and the loop after the branches reads it.
            List<TableStaterKit> listStaterKitFilter = null;

            // Code 0 (index 0) returns kits whose STATUS is 1 or 2, sorted by ID, not kits whose
            // STATUS is 0.
            if (Status == 0)   //Stock
            {
                int[] statusSelect = new int[] { 1, 2};
                listStaterKitFilter = ListDaftar.TABLE_STATERKIT.Where(p => statusSelect.Contains(p.STATUS)).OrderBy(p => p.ID_STATERKIT).ToList();
            }
            else if (Status == 1 || Status == 2 || Status == 3 || Status == 4 || Status == 9 || Status == 10 || Status == 13)//Booking||Draft||Submit||Pending||Progress||Batal 
            {
                // Single-code filters return kits with exactly that STATUS. Code 4 is widened to
                // also match 10, so that tab lists both kinds of pending kits.
                int[] statusSelect = new int[] { Status };
                //Pending|| Pending (Ketentuan khusus)
                if (Status == 4)
                    statusSelect = new int[] { 4, 10 };
                listStaterKitFilter = ListDaftar.TABLE_STATERKIT.Where(p => statusSelect.Contains(p.STATUS)).OrderBy(p => p.ID_STATERKIT).ToList();
            }
            else if (Status == 5) //Approve
            {
                int[] statusSelect = new int[] { Status };
                // Reads every TableDaftar row as an (ID, submission time) pair. Convert.ToDateTime
                // parses TGLPENGAJUAN here, so a value it cannot parse throws before any filtering
                // happens.
                List<(string IDSTATERKIT, DateTime TGLPENGAJUAN)> TABLE_DAFTAR_PENGAJUAN = App.CARDatabase.Connection.Table<TableDaftar>().Select(p => (p.IDSTATERKIT, Convert.ToDateTime(p.TGLPENGAJUAN))).ToList();
                // This is an inner join, so approved kits with no TableDaftar row are dropped. A
                // kit with two rows appears twice. The order is newest TGLAPPROVE first, with ties
                // broken by the later submission time.
                listStaterKitFilter = ListDaftar.TABLE_STATERKIT.Join(

                    TABLE_DAFTAR_PENGAJUAN,
                    p => p.ID_STATERKIT,
                    q => q.IDSTATERKIT,
                    (p, q) => (p, q)).Where(
                        c => statusSelect.Contains(c.p.STATUS)).OrderByDescending(c => c.p.TGLAPPROVE)
                        .ThenByDescending(c => c.q.TGLPENGAJUAN)
                        .Select(c => c.p).ToList();
            }
            else
            {
                // && binds tighter than ||. For code 7 (index 8) the first clause is false,
                // because 7 is neither below 7 nor above 8. The second clause then keeps every kit
                // whose STATUS is in statusViewSelect, and none of those is 7. So this tab lists
                // kits with status 1, 2, 3, 4, 5, 8, 9, 10 or 13.
                listStaterKitFilter = ListDaftar.TABLE_STATERKIT.Where(p => statusViewSelect.Contains(p.STATUS) && p.STATUS == Status && (Status<7 || Status >8) || statusViewSelect.Contains(p.STATUS) && Status == 7 && p.STATUS != 7).OrderBy(p => p.ID_STATERKIT).ToList();
            }

            // Each filtered kit produces exactly one record. The first path below handles a kit
            // that has a TableDaftar row, and the else path handles one that does not.
            for (int i = 0; i < listStaterKitFilter.Count; i++)
            {
                var NoStaterKit = listStaterKitFilter[i].ID_STATERKIT;
                // Takes only the first TableDaftar row with this kit ID. Any further rows for the
                // same kit are ignored.
                var val = App.CARDatabase.Connection.Table<TableDaftar>().Where(p => p.IDSTATERKIT == NoStaterKit).FirstOrDefault();
                if (val != null)
                {
                    if (val.IDSTATERKIT == listStaterKitFilter[i].ID_STATERKIT)
                    {
                        // All five strings start as the raw NO_VA, which must be non-null because
                        // its Length is read next. NO_VA values shorter than 16 characters are
                        // shown unchanged.
                        string no_va = listStaterKitFilter[i].NO_VA;
                        string no_vaCIMB = listStaterKitFilter[i].NO_VA;
                        string no_vaMandiri = listStaterKitFilter[i].NO_VA;
                        string no_vaBCA = listStaterKitFilter[i].NO_VA;
                        string no_vaBRI = listStaterKitFilter[i].NO_VA;
                        if (no_va.Length >= 16)
                        {
                            // Groups the number as 5, 4, 4 and the rest. A 16-character value
                            // abcdefghijklmnop becomes "abcde fghi jklm nop".
                            no_va  = no_va.Substring(0, 5) + " " + no_va.Substring(5, 4) + " " + no_va.Substring(9, 4) + " " + no_va.Substring(13);
                            // Joins the same four slices without separators, so the result equals
                            // the original string.
                            no_vaCIMB = no_vaCIMB.Substring(0, 5) + no_vaCIMB.Substring(5, 4) + no_vaCIMB.Substring(9, 4) + no_vaCIMB.Substring(13);
                            // Replaces the first five characters with the fixed prefix 23222 and
                            // keeps characters 5 onward.
                            no_vaMandiri = "23222" + no_vaMandiri.Substring(5, 4) + no_vaMandiri.Substring(9, 4) + no_vaMandiri.Substring(13);
                            no_vaBCA = no_vaCIMB.Substring(0, 5) + " " + no_vaCIMB.Substring(5, 4) + " " + no_vaCIMB.Substring(9, 4) + " " + no_vaCIMB.Substring(13);
                            // Spaced form of the prefixed variant, grouped 5, 4, 4 and the rest.
                            // For the example above this gives "23222 fghi jklm nop".
                            no_vaBRI = "23222 " + no_vaMandiri.Substring(5, 4) + " " + no_vaMandiri.Substring(9, 4) + " " + no_vaMandiri.Substring(13);
                        }
                        // The row's offer method is copied when its string form is non-empty.
                        // Otherwise 0 is used.
                        int METODEPENAWARANSPAJ = 0;
                        if(!string.IsNullOrEmpty(Convert.ToString(val.METODEPENAWARANSPAJ)))
                        {
                            METODEPENAWARANSPAJ = val.METODEPENAWARANSPAJ;
                        }
                        // Every text field carries its display label. NO_VA and NO_VA_LAIN start
                        // with the spaced plain and spaced prefixed numbers, and the switch below
                        // may replace them with dashes.
                        var ccx = new ViewTableStaterKit
                        {
                            ID_STATERKIT = listStaterKitFilter[i].ID_STATERKIT,
                            ID_STATERKIT_STRING = "No. ID : " + listStaterKitFilter[i].ID_STATERKIT,
                            ID_SPAJ = "No. SPAJ : " + listStaterKitFilter[i].NO_SPAJ_VALID,
                            NAMA = "Nama : " + val.NAMA,
                            ALAMAT = "Alamat : " + val.ALAMAT,
                            IMAGE = "agen.png",
                            NO_VA = "No. VA BCA / Mandiri / BRI: " + no_vaBCA,
                            NO_VA_LAIN = "No. VA Mandiri & BRI : " + no_vaBRI,
                            NOSPAJVALID = listStaterKitFilter[i].NO_SPAJ_VALID,
                            PROMO = listStaterKitFilter[i].PROMO,
                            FLAG_MEDIA = listStaterKitFilter[i].FLAG_MEDIA,
                            METODEPENAWARANSPAJ = METODEPENAWARANSPAJ
                        };
                        // Sets the status text and status-specific fields. Statuses without a case
                        // keep the VA and SPAJ text from the initializer, and their STATUS stays
                        // null until the prefix is added.
                        switch (listStaterKitFilter[i].STATUS)
                        {
                            case 0:
                                ccx.STATUS = "Stock";
                                ccx.ID_SPAJ = "No. SPAJ : -";
                                ccx.NO_VA = "No. VA BCA / Mandiri / BRI: -";
                                ccx.NO_VA_LAIN = "No. VA Mandiri & BRI: -";
                                break;
                            case 1:
                                ccx.STATUS = "Booking";
                                ccx.ID_SPAJ = "No. SPAJ : -";
                                ccx.NO_VA = "No. VA BCA / Mandiri / BRI: -";
                                ccx.NO_VA_LAIN = "No. VA Mandiri & BRI: -";
                                break;
                            case 2:
                                ccx.STATUS = "Draft";
                                if (string.IsNullOrEmpty(listStaterKitFilter[i].NO_SPAJ_VALID))
                                {
                                    ccx.ID_SPAJ = "No. SPAJ : -";
                                }
                                else
                                {
                                    ccx.ID_SPAJ = "No. SPAJ : " + listStaterKitFilter[i].NO_SPAJ_VALID;
                                }
                                ccx.NO_VA = "No. VA BCA / Mandiri / BRI: -";
                                ccx.NO_VA_LAIN = "No. VA Mandiri & BRI: -";
                                break;
                            // From here on the date fields are sliced at fixed positions.
                            // Characters 8–9, 5–6 and 0–3 give DD/MM/YYYY from a YYYY-MM-DD
                            // string, so each date needs at least 10 characters or Substring
                            // throws.
                            case 3:
                                ccx.STATUS = "Submit";
                                ccx.TGL_SUBMIT_AWAL = "Tgl Submit Awal : " + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(0, 4);
                                ccx.TGL_SUBMIT_AKHIR = "Tgl Submit Akhir : " + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(0, 4);
                                break;
                            case 4:
                                ccx.STATUS = "Pending";
                                ccx.TGL_SUBMIT_AWAL = "Tgl Submit Awal : " + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(0, 4);
                                ccx.TGL_SUBMIT_AKHIR = "Tgl Submit Akhir : " + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(0, 4);
                                break;
                            case 10:
                                ccx.STATUS = "Pending (Ketentuan Khusus)";
                                ccx.TGL_SUBMIT_AWAL = "Tgl Submit Awal : " + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(0, 4);
                                ccx.TGL_SUBMIT_AKHIR = "Tgl Submit Akhir : " + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(0, 4);
                                break;
                            // Approved kits also get the policy number and the approval date,
                            // formatted the same way.
                            case 5:
                                ccx.STATUS = "Approve";
                                if (val != null)
                                {
                                    ccx.TGL_SUBMIT_AWAL = "Tgl Submit Awal : " + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(0, 4);
                                    ccx.TGL_SUBMIT_AKHIR = "Tgl Submit Akhir : " + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(0, 4);
                                    ccx.NOPOLIS = "No Polis : " + listStaterKitFilter[i].NOPOLIS;
                                    ccx.TGLAPPROVE = "Tgl Approve : " + listStaterKitFilter[i].TGLAPPROVE.Substring(8, 2) + "/" + listStaterKitFilter[i].TGLAPPROVE.Substring(5, 2) + "/" + listStaterKitFilter[i].TGLAPPROVE.Substring(0, 4);
                                }
                                break;
                            case 9:
                                ccx.STATUS = "In Progress";
                                if (val != null)
                                {
                                    ccx.TGL_SUBMIT_AWAL = "Tgl Submit Awal : " + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(0, 4);
                                    ccx.TGL_SUBMIT_AKHIR = "Tgl Submit Akhir : " + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(0, 4);
                                }
                                break;
                            case 13:
                                ccx.STATUS = "Non Aktif / Expired";
                                if (val != null)
                                {
                                    ccx.TGL_SUBMIT_AWAL = "Tgl Submit Awal : " + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(0, 4);
                                    ccx.TGL_SUBMIT_AKHIR = "Tgl Submit Akhir : " + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(0, 4);
                                }
                                break;
                        }
                        if (string.IsNullOrEmpty(val.NAMA)) // Abis approve gk ada di privacy_alamat jdi nama dri bookingan
                        {
                            // When the TableDaftar row has no name, the name comes from
                            // NAMA_BOOKING of the first shared-list kit with the same ID.
                            var IdStaterKit = listStaterKitFilter[i].ID_STATERKIT;
                            var staterKitFilter = ListDaftar.TABLE_STATERKIT.Where(p => p.ID_STATERKIT == IdStaterKit).FirstOrDefault();
                            if (staterKitFilter != null)
                            {
                                ccx.NAMA = "Nama : " + staterKitFilter.NAMA_BOOKING;
                                // The pending message is shown only for statuses 4, 5, 9, 10 and
                                // 13.
                                if (listStaterKitFilter[i].STATUS == 4 || listStaterKitFilter[i].STATUS == 9 || listStaterKitFilter[i].STATUS == 5 || listStaterKitFilter[i].STATUS == 10 || listStaterKitFilter[i].STATUS == 13)
                                    ccx.MESSAGE_PENDING = staterKitFilter.MESSAGE_PENDING;
                            }
                        }
                        else if (listStaterKitFilter[i].STATUS == 4 || listStaterKitFilter[i].STATUS == 9 || listStaterKitFilter[i].STATUS == 5 || listStaterKitFilter[i].STATUS == 10 || listStaterKitFilter[i].STATUS == 13)
                            ccx.MESSAGE_PENDING = listStaterKitFilter[i].MESSAGE_PENDING;

                        // The label is added after the switch, so switch cases must write the bare
                        // status text.
                        ccx.STATUS = "Status : " + ccx.STATUS;
                        ccx.STATUS_INT = listStaterKitFilter[i].STATUS;
                        ccx.APPROVAL_AAJI = listStaterKitFilter[i].APPROVAL_AAJI;
                        ccx.PIN = "Kode Akses : " + listStaterKitFilter[i].PIN_LOGIN;
                        // For the same five statuses, this overwrites the message with the current
                        // kit's MESSAGE_PENDING, whichever path above ran.
                        if (listStaterKitFilter[i].STATUS == 4 || listStaterKitFilter[i].STATUS == 9 || listStaterKitFilter[i].STATUS == 5 || listStaterKitFilter[i].STATUS == 10 || listStaterKitFilter[i].STATUS == 13)
                            ccx.MESSAGE_PENDING = listStaterKitFilter[i].MESSAGE_PENDING;

                        // A draft with a non-blank message shows its SPAJ number and the unspaced
                        // plain and prefixed VA numbers in place of the dashes set by the switch.
                        if (!String.IsNullOrWhiteSpace(listStaterKitFilter[i].MESSAGE_PENDING) && listStaterKitFilter[i].STATUS == 2)
                        {
                            ccx.MESSAGE_PENDING = listStaterKitFilter[i].MESSAGE_PENDING;
                            ccx.ID_SPAJ = "No. SPAJ : " + listStaterKitFilter[i].NO_SPAJ_VALID;
                            ccx.NO_VA = "No. VA BCA / Mandiri / BRI: " + no_vaCIMB;
                            ccx.NO_VA_LAIN = "No. VA Mandiri & BRI : " + no_vaMandiri;
                        }
                        listFilter.Add(ccx);
                    }
                }
                else  //jika kosong
                {
                    // Without a TableDaftar row, only the unspaced plain and prefixed VA variants
                    // are built. The same 16-character threshold applies, and NO_VA must be
                    // non-null.
                    string no_vaCIMB = listStaterKitFilter[i].NO_VA;
                    string no_vaMandiri = listStaterKitFilter[i].NO_VA;
                    if (no_vaCIMB.Length >= 16)
                    {
                        no_vaCIMB = no_vaCIMB.Substring(0, 5) + no_vaCIMB.Substring(5, 4) + no_vaCIMB.Substring(9, 4) + no_vaCIMB.Substring(13);
                        no_vaMandiri = "23222" + no_vaMandiri.Substring(5, 4) + no_vaMandiri.Substring(9, 4) + no_vaMandiri.Substring(13);
                        
                    }
                    // Name and address start empty and the offer method is 0. ID_SPAJ combines the
                    // kit's ID_SPAJ with the unspaced VA number.
                    ViewTableStaterKit cek = new ViewTableStaterKit
                    {
                        ID_STATERKIT = listStaterKitFilter[i].ID_STATERKIT,
                        ID_STATERKIT_STRING = "No. ID : " + listStaterKitFilter[i].ID_STATERKIT,
                        ID_SPAJ = "No. SPAJ / No. VA BCA & Mandiri & BRI : " + listStaterKitFilter[i].ID_SPAJ + " / " + no_vaCIMB,
                        NAMA = "",
                        ALAMAT = "",
                        IMAGE = "agen.png",
                        NOSPAJVALID = listStaterKitFilter[i].NO_SPAJ_VALID,
                        PROMO = listStaterKitFilter[i].PROMO,
                        FLAG_MEDIA = listStaterKitFilter[i].FLAG_MEDIA,
                        METODEPENAWARANSPAJ = 0
                    };


                    // Cases mirror the first path, except that Booking takes the name from
                    // NAMA_BOOKING and Submit adds an approval-stage suffix. Statuses 4 and 10 set
                    // only their text.
                    switch (listStaterKitFilter[i].STATUS)
                    {
                        case 0:
                            cek.STATUS = "Stock";
                            cek.ID_SPAJ = "No. SPAJ : -";
                            cek.NO_VA = "No. VA BCA / Mandiri / BRI: -";
                            cek.NO_VA_LAIN = "No. VA Mandiri & BRI: -";
                            break;
                        case 1:
                            cek.STATUS = "Booking";
                            cek.ID_SPAJ = "No. SPAJ : -";
                            cek.NO_VA = "No. VA BCA / Mandiri / BRI: -";
                            cek.NO_VA_LAIN = "No. VA Mandiri & BRI: -";
                            // Uses the first shared-list kit with this ID. If none is found, NAMA
                            // stays empty.
                            var IdStaterKit = listStaterKitFilter[i].ID_STATERKIT;
                            var staterKitFilter = ListDaftar.TABLE_STATERKIT.Where(p => p.ID_STATERKIT == IdStaterKit).FirstOrDefault();
                            if (staterKitFilter != null)
                            {
                                cek.NAMA = "Nama : " + staterKitFilter.NAMA_BOOKING;
                            }
                            break;
                        case 2:
                            cek.STATUS = "Draft";
                            if (String.IsNullOrEmpty(listStaterKitFilter[i].NO_SPAJ_VALID))
                            {
                                cek.ID_SPAJ = "No. SPAJ : -";
                            }
                            else
                            {
                                cek.ID_SPAJ = "No. SPAJ : " + listStaterKitFilter[i].NO_SPAJ_VALID;
                            }
                            cek.NO_VA = "No. VA BCA / Mandiri / BRI: -";
                            cek.NO_VA_LAIN = "No. VA Mandiri & BRI: -";
                            break;
                        case 3:
                            cek.STATUS = "Submit";
                            // An APPROVAL_AAJI of 0 selects the first suffix. Any other value
                            // selects the underwriting suffix.
                            if (listStaterKitFilter[i].APPROVAL_AAJI == 0)
                            {
                                cek.STATUS = cek.STATUS + " - Pending Approval Agen AAJI";
                            }
                            else
                            {
                                cek.STATUS = cek.STATUS + " - Pending Approval Underwriting";

                                if (val != null)
                                {
                                    cek.TANGGAL = "Tgl Submit / Approve Agen AAJI : " + listStaterKitFilter[i].TGL_PERTAMA_SUBMIT + " / " + val.TGLSUBMITUNDERWRITING;
                                }

                            }

                            break;
                        case 4:
                            cek.STATUS = "Pending";
                            break;
                        case 10:
                            cek.STATUS = "Pending (Ketentuan Khusus)";
                            break;
                        case 5:
                            cek.STATUS = "Approve";
                            if (val != null)
                            {
                                cek.TGL_SUBMIT_AWAL = "Tgl Submit Awal : " + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(0, 4);
                                cek.TGL_SUBMIT_AKHIR = "Tgl Submit Akhir : " + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(0, 4);
                                cek.NOPOLIS = "No Polis : " + listStaterKitFilter[i].NOPOLIS;
                                cek.TGLAPPROVE = "Tgl Approve : " + listStaterKitFilter[i].TGLAPPROVE.Substring(8, 2) + "/" + listStaterKitFilter[i].TGLAPPROVE.Substring(5, 2) + "/" + listStaterKitFilter[i].TGLAPPROVE.Substring(0, 4);
                            }
                            break;
                        case 9:
                            cek.STATUS = "In Progress";
                            if (val != null)
                            {
                                cek.TGL_SUBMIT_AWAL = "Tgl Submit Awal : " + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(0, 4);
                                cek.TGL_SUBMIT_AKHIR = "Tgl Submit Akhir : " + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(0, 4);
                            }
                            break;
                        case 13:
                            cek.STATUS = "Non Aktif / Expired";
                            if (val != null)
                            {
                                cek.TGL_SUBMIT_AWAL = "Tgl Submit Awal : " + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AWAL.Substring(0, 4);
                                cek.TGL_SUBMIT_AKHIR = "Tgl Submit Akhir : " + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(8, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(5, 2) + "/" + listStaterKitFilter[i].TGL_SUBMIT_AKHIR.Substring(0, 4);
                            }
                            break;
                    }

                    // Adds the same label as the first path. A status with no case here becomes
                    // just "Status : ".
                    cek.STATUS = "Status : " + cek.STATUS;
                    cek.STATUS_INT = listStaterKitFilter[i].STATUS;
                    cek.APPROVAL_AAJI = listStaterKitFilter[i].APPROVAL_AAJI;
                    cek.PIN = "Kode Akses : " + listStaterKitFilter[i].PIN_LOGIN;
                    // This list has four statuses, so on this path a status-13 kit gets no pending
                    // message.
                    if (listStaterKitFilter[i].STATUS == 4 || listStaterKitFilter[i].STATUS == 9 || listStaterKitFilter[i].STATUS == 5 || listStaterKitFilter[i].STATUS == 10)
                        cek.MESSAGE_PENDING = listStaterKitFilter[i].MESSAGE_PENDING;

                    // Same draft rule as the first path, using the two unspaced VA variants built
                    // above.
                    if (!String.IsNullOrWhiteSpace(listStaterKitFilter[i].MESSAGE_PENDING) && listStaterKitFilter[i].STATUS == 2)
                    {
                        cek.MESSAGE_PENDING = listStaterKitFilter[i].MESSAGE_PENDING;
                        cek.ID_SPAJ = "No. SPAJ : " + listStaterKitFilter[i].NO_SPAJ_VALID;
                        cek.NO_VA = "No. VA BCA / Mandiri / BRI: " + no_vaCIMB;
                        cek.NO_VA_LAIN = "No. VA Mandiri & BRI : " + no_vaMandiri;
                    }
                    listFilter.Add(cek);
                }
            }
            // The list is empty when no kit passes the chosen filter.
            return listFilter;
        }
    }
}
