/*
 * Exercises the eStarterKit screens for agent 1001: listing and filtering kits, booking and
 * cancelling a kit, buying kits (orders stay unpaid) and transferring kits to another member. Two
 * more tests cover the hidden menu for an agent without a licence and the background sync.
 * OpenKits waits for the sync after login before opening the menu, so the list is built from the
 * kits the sync stored. Server rows are read under Server.State.Lock. After each step the tests
 * check the kit's numeric Status: 0 for a kit in stock, 1 once booked and 6 once transferred.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LorveBex.Tests.Jobs
{
    /// <summary>S1–S4: the eStarterKit list, booking a kit, buying kits (orders stay unpaid), transferring kits.</summary>
    public class StarterKitJobsTests : AppSession
    {
        /// <summary>
        /// Filters on agent 1001 because a transfer adds a row for the same kit under the
        /// recipient. This way it returns the sender's row, which holds the transferred status.
        /// First throws when the kit is missing.
        /// </summary>
        JObject Kit(string id)
        {
            lock (Server.State.Lock)
                return Server.State.Rows("kits").First(k => (string)k["IdStaterkit"] == id && (string)k["agent"] == "1001");
        }

        /// <summary>1001 (his new ePolis counts as approved already: while one waits, Home asks for it on every return)
        /// on the eStarterKit list.</summary>
        string OpenKits()
        {
            LogInApprovedToHome("1001", "123456");
            // The sync must finish before the list opens, or the list would be built from a table
            // that is still empty.
            WaitForSync();
            var screen = Device.Tap("btnStaterKit");
            Assert.Equal("FormStaterKit", Shown);
            return screen;
        }

        [Fact]
        public void S1_KitList_ShowsTheStock_AndFiltersByStatus()
        {
            var screen = OpenKits();
            // Stock kits hide their access code as "******"; booked kits show it.
            Assert.Contains("lblCaption: \"Stok (3)\"", screen);
            Assert.Contains("listViewStaterKit: (3 rows)", screen);
            Assert.Contains("[0] No. ID : SK1001001 | Kode Akses : ****** | Status : Stok | Booking", screen);

            // Filter indexes in use: 0 stock (the default), 1 booking, 2 transfer, 3 "Semua". The
            // seed has 3 kits in stock and 1 booked, so "Semua" counts 4.
            screen = Device.Pick("cboStatus", 1);
            Assert.Contains("lblCaption: \"Booking (1)\"", screen);
            Assert.Contains("[0] No. ID : SK1001004. Nama : Hendra Wijaya | Kode Akses : 318845 | Status : Booking | Batal", screen);

            // "Semua": stock, booking and transfer together.
            screen = Device.Pick("cboStatus", 3);
            Assert.Contains("lblCaption: \"Semua (4)\"", screen);
            Assert.Contains("listViewStaterKit: (4 rows)", screen);
        }

        [Fact]
        public void S2_BookAKitForAProspect_ThenCancelTheBooking()
        {
            OpenKits();
            // "Semua" puts stock kit SK1001001 first, which is why row 0 offers "Booking".
            Device.Pick("cboStatus", 3);
            Device.Row("listViewStaterKit", 0, "\"Booking\"");
            Assert.Equal("FormBooking", Shown);

            Device.Tap("btnBooking");
            Assert.Equal("Nama harus diisi.", Device.Dialog.Message);
            Device.Answer("accept");

            Device.Type("txtNama", "Rina Kusuma");
            Device.Tap("btnBooking");
            Assert.Equal("Update booking eStaterKit berhasil.", Device.Dialog.Message);
            var screen = Device.Answer("accept");
            Assert.Equal("FormStaterKit", Shown);
            // Booking reveals the kit's access code, and the server stores Status 1 along with the
            // booking name.
            Assert.Contains("[0] No. ID : SK1001001. Nama : Rina Kusuma | Kode Akses : 482913 | Status : Booking | Batal", screen);
            Assert.Equal(1, (int)Kit("SK1001001")["Status"]);
            Assert.Equal("Rina Kusuma", (string)Kit("SK1001001")["NamaBooking"]);

            // Cancelling asks for confirmation first, then reports the result; both dialogs are
            // answered with "accept".
            Device.Row("listViewStaterKit", 0, "\"Batal\"");
            Assert.Equal("Anda yakin ingin membatalkan Marketing Kit yang sudah anda booking?", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("Pembatalan booking Marketing Kit berhasil.", Device.Dialog.Message);
            screen = Device.Answer("accept");
            Assert.Contains("[0] No. ID : SK1001001 | Kode Akses : ****** | Status : Stok | Booking", screen);
            // The freed kit leaves the booking count: still 4 kits in all.
            Assert.Contains("lblCaption: \"Semua (4)\"", screen);
            Assert.Equal(0, (int)Kit("SK1001001")["Status"]);
        }

        [Fact]
        public void S3_BuyKits_GivesAnUnpaidOrderWithAVirtualAccount_ToCopy()
        {
            OpenKits();
            var screen = Device.Tap("btnMenuBeli");
            Assert.Equal("FormBeliStaterKit", Shown);
            // The seed already holds one paid order, which is listed before anything is bought.
            Assert.Contains("No. Order : 2401010001", screen);
            Assert.Contains("Status : Paid", screen);

            Device.Type("txtTotalQty", "2");
            Device.Tap("btnBeliStaterKit");
            // The confirmation multiplies quantity by the unit price: 2 × Rp 50.000 = Rp 100.000.
            Assert.Equal("Anda yakin akan melakukan pembelian Marketing Kit sebanyak 2 (@Rp 50.000,-). Total Harga Rp 100.000,- ?", Device.Dialog.Message);
            Device.Answer("accept");

            JObject order;
            lock (Server.State.Lock)
                order = Server.State.Mine("kitOrders", "1001").Single(o => (int)o["Total"] == 2);
            Assert.Equal(0, (int)order["Status"]);
            Assert.Equal(100000m, (decimal)order["Harga"]);
            var message = Device.Dialog.Message;
            Assert.StartsWith("Pembelian Marketing Kit berhasil.", message);
            Assert.Contains("Jumlah Beli : 2", message);
            Assert.Contains("Total Bayar : Rp 100.000,-", message);
            // The virtual account in the message is the server's NoVA for the new order.
            Assert.EndsWith("Virtual Account : " + (string)order["NoVA"] + ".", message);

            screen = Device.Answer("accept");
            // The list holds the seeded paid order and the new one, which shows as "Order" while
            // unpaid (Status 0).
            Assert.Contains("listViewTransaksi: (2 rows)", screen);
            Assert.Contains("Jumlah : 2 | Total Harga : Rp 100.000,- | Status : Order", screen);

            // Cleared so the clipboard check can only match this copy.
            Device.ClearLines();
            Device.Row("listViewTransaksi", 0, "\"Copy No VA\"");
            Assert.Contains("[clipboard] " + (string)order["NoVA"], Device.Lines);
        }

        [Fact]
        public void S3_BuyKits_QuantityOutsideOneToHundred_AndAFourthUnpaidOrder_AreRefused()
        {
            OpenKits();
            Device.Tap("btnMenuBeli");

            // A blank quantity, 0 and 101 are each refused before any confirmation; the allowed
            // range is 1 to 100.
            Device.Tap("btnBeliStaterKit");
            Assert.Equal("Jumlah beli Marketing Kit harus diisi.", Device.Dialog.Message);
            Device.Answer("accept");
            Device.Type("txtTotalQty", "0");
            Device.Tap("btnBeliStaterKit");
            Assert.Equal("Jumlah pembelian Marketing Kit minimal 1 Pcs/Order.", Device.Dialog.Message);
            Device.Answer("accept");
            Device.Type("txtTotalQty", "101");
            Device.Tap("btnBeliStaterKit");
            Assert.Equal("Jumlah pembelian Marketing Kit maksimal 100 Pcs / Order.", Device.Dialog.Message);
            Device.Answer("accept");

            // Each purchase needs two answers: the confirmation, then the success message. Three
            // purchases leave three unpaid orders.
            for (int i = 0; i < 3; i++)
            {
                Device.Type("txtTotalQty", "1");
                Device.Tap("btnBeliStaterKit");
                Device.Answer("accept");
                Assert.StartsWith("Pembelian Marketing Kit berhasil.", Device.Dialog.Message);
                Device.Answer("accept");
            }
            Device.Type("txtTotalQty", "1");
            Device.Tap("btnBeliStaterKit");
            // The fourth order is refused only after its confirmation, and the server still holds
            // exactly three unpaid orders.
            Device.Answer("accept");
            Assert.Equal("Masih ada 3 transaksi yang belum dibayar.", Device.Dialog.Message);
            lock (Server.State.Lock)
                Assert.Equal(3, Server.State.Mine("kitOrders", "1001").Count(o => (int)o["Status"] == 0));
        }

        [Fact]
        public void S4_TransferKits_ToAnotherMember()
        {
            OpenKits();
            Device.Tap("btnMenuTransfer");
            Assert.Equal("FormTransferStaterKitPaging", Shown);

            // Typing the recipient's ID looks the member up and fills in the name.
            var screen = Device.Type("txtNoIDTujuan", "1002");
            Assert.Contains("txtNamaAnggota: \"Sari Wulandari\"", screen);
            // Tapping rows selects them: rows 0 and 2 give a total of 2.
            Device.Row("listView", 0, "\"No. ID : SK1001001\"");
            screen = Device.Row("listView", 2, "\"No. ID : SK1001003\"");
            Assert.Contains("lblTotalTransfer: \"2\"", screen);

            Device.Tap("btnTransfer");
            Assert.Equal("Apakah anda yakin akan transfer No. ID eStarterKit : SK1001001, SK1001003 ke No. ID Anggota (Tujuan) 1002?", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("Transfer ID eStarterKit berhasil.", Device.Dialog.Message);
            screen = Device.Answer("accept");
            // The transferred kits leave the list, so only SK1001002 remains.
            Assert.Contains("listView: (1 rows)", screen);
            Assert.Contains("No. ID : SK1001002", screen);

            // The sender's row becomes Status 6, and the recipient now owns both kits on the
            // server.
            Assert.Equal(6, (int)Kit("SK1001001")["Status"]);
            lock (Server.State.Lock)
                Assert.Equal(new[] { "SK1001001", "SK1001003" },
                    Server.State.Mine("kits", "1002").Select(k => (string)k["IdStaterkit"]).OrderBy(x => x).ToArray());

            Device.Back();
            // The transfer filter (index 2) shows the kit together with its recipient's ID and
            // name.
            screen = Device.Pick("cboStatus", 2);
            Assert.Contains("No. ID : SK1001001 | ID Tujuan : 1002. Nama : Sari Wulandari", screen);
        }

        [Fact]
        public void S4_TransferKits_WithoutRecipientOrKits_OrToAnUnknownMember_IsRefused()
        {
            OpenKits();
            Device.Tap("btnMenuTransfer");

            // The checks come in order: recipient, then selection. An unknown member is refused by
            // the server only after the confirmation.
            Device.Tap("btnTransfer");
            Assert.Equal("No. ID Anggota (Tujuan) harus diisi.", Device.Dialog.Message);
            Device.Answer("accept");

            Device.Type("txtNoIDTujuan", "1002");
            Device.Tap("btnTransfer");
            Assert.Equal("Belum ada ID eStarterKit yang pilih.", Device.Dialog.Message);
            Device.Answer("accept");

            var screen = Device.Type("txtNoIDTujuan", "9999");
            Assert.Contains("txtNamaAnggota: \"\"", screen);
            Device.Row("listView", 0, "\"No. ID : SK1001001\"");
            Device.Tap("btnTransfer");
            Device.Answer("accept");
            Assert.Equal("No. ID Anggota (Tujuan) tidak ditemukan.", Device.Dialog.Message);
            // The refused transfer leaves the kit in stock.
            Assert.Equal(0, (int)Kit("SK1001001")["Status"]);
        }

        [Fact]
        public void S1_AnUnlicensedAgent_HasNoEStarterKitMenu()
        {
            // Uses the plain login, not the approved one, for agent 1002. The kit menu is both
            // missing from the dump and invisible.
            var screen = LogInToHome("1002", "234567");
            Assert.Equal("Home", Shown);
            Assert.DoesNotContain("btnStaterKit", screen);
            Assert.False(Device.Find<Xamarin.Forms.Button>("btnStaterKit").IsVisible);
        }

        [Fact]
        public void S1_AfterLogIn_TheBackgroundSyncStoresTheServersKitsOnThePhone()
        {
            LogInToHome("1001", "123456");
            WaitForSync();
            // Keeps only notification texts, taken after their ": " separator, in the order they
            // were shown.
            var shown = Device.Lines.Where(l => l.StartsWith("[notification] ")).Select(l => l.Substring(l.IndexOf(": ") + 2)).ToList();
            int started = shown.IndexOf("Sinkronisasi Data StaterKit");
            // The upper bound is the success index minus 1, so this fails if the start notice is
            // missing or comes after the success notice.
            Assert.InRange(started, 0, shown.IndexOf("Sinkronisasi Data Sukses") - 1);
            // The kit list's "Semua" (stock, booking, transfer) is on the phone.
            var stored = Device.Invoke(() => App.CARDatabase.Connection.Table<LorveBex.Utils.Tables.TableStaterKit>().ToList()).Select(k => k.ID_STATERKIT).OrderBy(id => id);
            Assert.Equal(new[] { "SK1001001", "SK1001002", "SK1001003", "SK1001004" }, stored);
            Assert.Equal(4, App.TABLE_STATERKIT.Count);
        }
    }
}
