/*
 * Lists the user's starter kits from a REST service, filtered by status, by quarter and year, and
 * paged twenty to a page. A status change, the search button, a refresh or a page tap sets PAGE
 * and calls GetDataTotalStaterKit. That method loads per-status counts into StaterKitStatus, works
 * out the page count, and has GetStokStaterKit download one page of kits into the local database.
 * It then rebuilds the count labels and rebinds the list through InitData. Typing in the search
 * box only filters the list already loaded, on a worker thread. A response whose Status is false
 * signs the user out.
 */
using EAF.Utils;
using LorveBex.Controls;
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
	public partial class ListDaftar : ContentPage
	{
		/// <summary>
		/// Rows shown in the list; stays null until InitData first fills it, so the search filter
		/// and InitPage rely on a completed fetch.
		/// </summary>
		private List<ViewTableStaterKit> DataSource;
		/// <summary>
		/// Months of the selected quarter, set from cboBulan by both fetch methods; they keep their
		/// previous values (0 at start) if no quarter is selected.
		/// </summary>
		private int bulan1;
		private int bulan2;
		private int bulan3;

		/// <summary>
		/// Not cached: each enumeration queries the local kit table again, so it reflects the rows
		/// GetStokStaterKit last wrote.
		/// </summary>
		public static IEnumerable<TableStaterKit> TABLE_STATERKIT {
			get {
				return App.CARDatabase.Connection.Table<TableStaterKit>().Select(p => p);
			}
		}
		/// <summary>
		/// One-based page requested from the server; InitPaging clamps it to TOTAL_PAGING.
		/// </summary>
		private int PAGE { set; get; }
		/// <summary>
		/// Number of 20-row pages for the selected status; 0 when that status has no kits.
		/// </summary>
		private int TOTAL_PAGING { set; get; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The top padding is set only when the current value is under 10, so a padding already
            // at least that large is left alone. If no IStatusBarService is registered, 24 is
            // used.
            if (Device.RuntimePlatform == Device.Android && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                var ds = Xamarin.Forms.DependencyService.Get<IStatusBarService>();
                var statusBarHeight = ds?.GetStatusBarHeight() ?? 24;
                if (Padding.Top < 10) Padding = new Thickness(0, statusBarHeight, 0, 0);
            }
        }

        /// <summary>
        /// Per-status counts keyed by server status code. UpdateStok and InitPaging read keys 1, 2,
        /// 3, 4, 5, 7 and 9 directly, so every one of them must exist or the indexer throws.
        /// </summary>
        public Dictionary<int, int> StaterKitStatus = new Dictionary<int, int>();

		public ListDaftar()
		{
			InitializeComponent();
			App.Page = this;

			txtSearch.FontSize = App.PixelRatioTextSize * 20;

			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);

			lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
			layoutBack.IsVisible = true;
			TapGestureRecognizer RecBack = new TapGestureRecognizer();
			RecBack.Tapped += (s, e) =>
			{
				Navigation.PopModalAsync();
			};
			btnBack.GestureRecognizers.Add(RecBack);

			listViewDaftar.Refreshing += ListViewDaftar_Refreshing;
			listViewDaftar.HasUnevenRows = true;
			listViewDaftar.SeparatorVisibility = SeparatorVisibility.Default;
			listViewDaftar.SeparatorColor = Color.Silver;
			listViewDaftar.ItemsSource = DataSource;
			listViewDaftar.ItemTemplate = new DataTemplate(typeof(ListViewCell));
			listViewDaftar.ItemSelected += ListViewDaftar_ItemSelected;

			Dictionary<int, string> mp = new Dictionary<int, string>();

			lblPaging.FontSize = App.PixelRatioTextSize * 18;
			TapGestureRecognizer RecPrev = new TapGestureRecognizer();
			RecPrev.Tapped += TapPrev_Tapped;
			imgPrev.GestureRecognizers.Add(RecPrev);

			TapGestureRecognizer RecNext = new TapGestureRecognizer();
			RecNext.Tapped += TapNext_Tapped;
			imgNext.GestureRecognizers.Add(RecNext);

            // Seeded with zeros so that the UpdateStok call below can read every key it needs
            // before any server data arrives.
            StaterKitStatus = new Dictionary<int, int>();

            StaterKitStatus.Add(0, 0);

            StaterKitStatus.Add(1, 0);
            StaterKitStatus.Add(2, 0);
            StaterKitStatus.Add(3, 0);
            StaterKitStatus.Add(4, 0);
            StaterKitStatus.Add(7, 0);
			StaterKitStatus.Add(9, 0);
			StaterKitStatus.Add(5, 0);
			mp.Add(0, "Booking dan Draft");
			mp.Add(1, "Booking");
			mp.Add(2, "Draft");
			mp.Add(3, "Submit");
			mp.Add(4, "Pending");
			mp.Add(5, "In Progress");
			mp.Add(8, "Non Aktif / Expired");
			mp.Add(6, "Approve");
			mp.Add(7, "Semua");

			cboStatus.DialogTitle = "Filter Status Pendaftaran";
			UpdateStok();
			cboStatus.ItemSource = mp;
			cboStatus.ValueChanged += CboStatus_ValueChanged;

			cboBulan.ItemSource.Add(1, "Januari - Maret");
			cboBulan.ItemSource.Add(2, "April - Juni");
			cboBulan.ItemSource.Add(3, "Juli - September");
			cboBulan.ItemSource.Add(4, "Oktober - Desember");

			// Preselects the quarter holding today's month, e.g. May gives index 1 ("April -
			// Juni").
			if (DateTime.Now.Month == 1 || DateTime.Now.Month == 2 || DateTime.Now.Month == 3)
				cboBulan.SelectedIndex = 0;
			else if (DateTime.Now.Month == 4 || DateTime.Now.Month == 5 || DateTime.Now.Month == 6)
				cboBulan.SelectedIndex = 1;
			else if (DateTime.Now.Month == 7 || DateTime.Now.Month == 8 || DateTime.Now.Month == 9)
				cboBulan.SelectedIndex = 2;
			else if (DateTime.Now.Month == 10 || DateTime.Now.Month == 11 || DateTime.Now.Month == 12)
				cboBulan.SelectedIndex = 3;

			var indexTahun = 0;
			// Adds one entry per year from 2016 through the current year; indexTahun ends as the
			// entry count, so indexTahun - 1 selects the current year.
			for (int year = 2016; year <= DateTime.Now.Year; year++)
			{
				cboTahun.ItemSource.Add(year, year.ToString());
				indexTahun++;
			}

			cboTahun.SelectedIndex = indexTahun - 1;
			cboTahun.WidthRequest = 245;

			btnMenuCari.Clicked += BtnMenuCari_Clicked;
			btnInputBaru.Clicked += TambahDaftar_Clicked;
			App.ListViewDaftar = listViewDaftar;
			App.FormListPendaftaran = this;

			// Filters the already fetched DataSource without contacting the server and shows the
			// no-data label when nothing matches.
			txtSearch.TextChanged += async delegate
			{
				var dataSource = await TempDataSource();
				listViewDaftar.ItemsSource = dataSource;

				lblNoData.IsVisible = false;
				listViewDaftar.IsVisible = false;
				if (dataSource.Count == 0)
					lblNoData.IsVisible = true;
				else
					listViewDaftar.IsVisible = true; ;
			};

			// Selecting the first status is expected to raise ValueChanged, which starts the first
			// fetch through CboStatus_ValueChanged.
			cboStatus.SelectedIndex = 0;

			btnRefresh.Clicked += BtnRefresh_Clicked;

			updateBadge();
		}

		/// <summary>
		/// Fire-and-forget GET that sends only the user ID; the reply is discarded.
		/// </summary>
		private async void updateBadge()
		{
			HttpRequest request = new HttpRequest();
			var result = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "UpdateJmlBadgeStaterkit",
				string.Format(
					"UserId={0}", App.CurrentUser.USERID), typeof(string));
		}
		private async void BtnMenuCari_Clicked(object sender, EventArgs e)
		{
			PAGE = 1;
			await GetDataTotalStaterKit();
		}
		/// <summary>
		/// With no pages it resets to page 1 and still fetches. On the last page it returns without
		/// a request.
		/// </summary>
		private async void TapNext_Tapped(object sender, EventArgs e)
		{
			if (TOTAL_PAGING == 0)
				PAGE = 1;
			else
			{
				if (PAGE == TOTAL_PAGING)
					return;
				else
					PAGE++;
			}
			await GetDataTotalStaterKit();
		}
		/// <summary>
		/// Moves back one page while PAGE is above 1; on page 1 it returns without a request.
		/// </summary>
		private async void TapPrev_Tapped(object sender, EventArgs e)
		{
			if (TOTAL_PAGING == 0)
				PAGE = 1;
			else
			{
				if (PAGE == TOTAL_PAGING && PAGE > 1)
					PAGE--;
				else if (PAGE > 1)
					PAGE--;
				else
					return;
			}
			await GetDataTotalStaterKit();
		}

		/// <summary>
		/// Rebuilds the status labels with counts. Key 0 sums codes 1 and 2, key 7 ("Semua") sums
		/// all seven codes, and the others map one code each, e.g. key 5 shows code 7 and key 6
		/// shows code 5. "n0" groups thousands and the comma is swapped for a dot, so 1234 shows as
		/// "1.234" under a comma-grouping culture.
		/// </summary>
		protected void UpdateStok()
		{
			Dictionary<int, string> mpStatus = new Dictionary<int, string>();
			int[] BookingAndDraft = { 1, 2 };
			int[] All = { 1, 2, 3, 4, 5, 7, 9 };
			mpStatus.Add(0, "Booking dan Draft (" + StaterKitStatus.Where(p => BookingAndDraft.Contains(p.Key)).Sum(p => p.Value).ToString("n0").Replace(",", ".") + ")");
			mpStatus.Add(1, "Booking (" + StaterKitStatus[1].ToString("n0").Replace(",", ".") + ")");
			mpStatus.Add(2, "Draft (" + StaterKitStatus[2].ToString("n0").Replace(",", ".") + ")");
			mpStatus.Add(3, "Submit (" + StaterKitStatus[3].ToString("n0").Replace(",", ".") + ")");
			mpStatus.Add(4, "Pending (" + StaterKitStatus[4].ToString("n0").Replace(",", ".") + ")");
			mpStatus.Add(5, "In Progress (" + StaterKitStatus[7].ToString("n0").Replace(",", ".") + ")");
			mpStatus.Add(8, "Non Aktif / Expired (" + StaterKitStatus[9].ToString("n0").Replace(",", ".") + ")");
			mpStatus.Add(6, "Approve (" + StaterKitStatus[5].ToString("n0").Replace(",", ".") + ")");
			mpStatus.Add(7, "Semua (" + StaterKitStatus.Where(p => All.Contains(p.Key)).Sum(p => p.Value).ToString("n0").Replace(",", ".") + ")");
			cboStatus.ItemSource = mpStatus;
		}

		/// <summary>
		/// Main refresh path. It shows a wait dialog, fetches the counts for the chosen quarter and
		/// year, and on success pages, downloads, relabels and rebinds. On a null response it
		/// zeroes the counts and shows the no-data label. The dialog is hidden at the end of both
		/// paths.
		/// </summary>
		private async Task GetDataTotalStaterKit()
		{
			if (cboBulan.SelectedIndex == 0)
			{
				bulan1 = 1;
				bulan2 = 2;
				bulan3 = 3;
			}
			else if (cboBulan.SelectedIndex == 1)
			{
				bulan1 = 4;
				bulan2 = 5;
				bulan3 = 6;
			}
			else if (cboBulan.SelectedIndex == 2)
			{
				bulan1 = 7;
				bulan2 = 8;
				bulan3 = 9;
			}
			else if (cboBulan.SelectedIndex == 3)
			{
				bulan1 = 10;
				bulan2 = 11;
				bulan3 = 12;
			}

			lblNoData.IsVisible = false;
			App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil data.");
			HttpRequest request = new HttpRequest();
			BindingTotalStaterkitViewModel model = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "TotalStaterKitNewApprove",
				string.Format(
					"Token={0}&bulan1={1}&bulan2={2}&bulan3={3}&tahun={4}",
					App.CurrentUser.TOKEN, bulan1, bulan2, bulan3, cboTahun.SelectedText), typeof(BindingTotalStaterkitViewModel)) as BindingTotalStaterkitViewModel;

			if (model != null)
			{
				// Replaces the whole dictionary with the server's; the later indexing in
				// InitPaging and UpdateStok needs the server to send every status key.
				StaterKitStatus = model.StaterKitStatus;

				// Paging must be known before the download so the clamped PAGE is what gets
				// requested.
				InitPaging();

				int Status = 0;
				// SelectedCode is the dictionary key of the chosen entry, not its position; if it
				// doesn't parse, Status stays 0 and becomes 100.
				Int32.TryParse(Convert.ToString(cboStatus.SelectedCode), out Status);
				// The server expects the drop-down position plus 100. Position 7 ("Approve") becomes
				// 107. Only that value shows the quarter and year filters and uses the period endpoint.
				Status += 100;
				if (Status == 107)
				{
					cboBulan.IsVisible = true;
					cboTahun.IsVisible = true;
					btnMenuCari.IsVisible = true;
				}
				else
				{
					cboBulan.IsVisible = false;
					cboTahun.IsVisible = false;
					btnMenuCari.IsVisible = false;
				}

				await GetStokStaterKit(PAGE, Status);

				UpdateStok();
				await InitData();
			}
			else
			{
				// Same zero seed as the constructor, so UpdateStok can still build its labels
				// after a failed request.
				StaterKitStatus = new Dictionary<int, int>();

				StaterKitStatus.Add(0, 0);
				StaterKitStatus.Add(1, 0);
				StaterKitStatus.Add(2, 0);
				StaterKitStatus.Add(3, 0);
				StaterKitStatus.Add(4, 0);
				StaterKitStatus.Add(7, 0);
				StaterKitStatus.Add(9, 0);
				StaterKitStatus.Add(5, 0);
				lblNoData.IsVisible = true;
				listViewDaftar.IsVisible = false;
				UpdateStok();
			}
			App.PageHome.HideDialog();
		}
		/// <summary>
		/// Downloads one page of kits and mirrors it into the local tables. Status 107 uses the
		/// period endpoint with quarter months and year; any other value uses the plain page
		/// endpoint. The local kit table is emptied before the response is checked, so a null
		/// response leaves it empty.
		/// </summary>
		private async Task GetStokStaterKit(int Page, int Status)
		{
			if (cboBulan.SelectedIndex == 0)
			{
				bulan1 = 1;
				bulan2 = 2;
				bulan3 = 3;
			}
			else if (cboBulan.SelectedIndex == 1)
			{
				bulan1 = 4;
				bulan2 = 5;
				bulan3 = 6;
			}
			else if (cboBulan.SelectedIndex == 2)
			{
				bulan1 = 7;
				bulan2 = 8;
				bulan3 = 9;
			}
			else if (cboBulan.SelectedIndex == 3)
			{
				bulan1 = 10;
				bulan2 = 11;
				bulan3 = 12;
			}

			HttpRequest request = new HttpRequest();
			BindingStaterkitViewModel model = null;
			if (Status == 107)
			{

				model = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "StaterKitPagePeriode",
				string.Format(
					"Token={0}&Page={1}&StatusStaterKit={2}&bulan1={3}&bulan2={4}&bulan3={5}&tahun={6}",
					App.CurrentUser.TOKEN, Page, Status, bulan1, bulan2, bulan3, cboTahun.SelectedText), typeof(BindingStaterkitViewModel)) as BindingStaterkitViewModel;
			}
			else
			{
				model = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "StaterKitPage",
				string.Format(
					"Token={0}&Page={1}&StatusStaterKit={2}",
					App.CurrentUser.TOKEN, Page, Status), typeof(BindingStaterkitViewModel)) as BindingStaterkitViewModel;
			}
			// Runs the deletion on a worker thread and waits for it, so the upserts below start
			// from an empty kit table.
			await Task.Run(() =>
			{
				foreach (var x in App.CARDatabase.Connection.Table<TableStaterKit>().Select(p => p))
				{
					App.CARDatabase.Connection.Delete(x);
				}
			});

			if (model != null)
			{
				if (model.Result != null)
				{
					// A false Status is treated as the session being used on another device: the
					// current user is cleared. When the service isn't running, local tables and
					// the saved token are wiped and login becomes the new root.
					if (!model.Status)
					{
						App.Page = this;
						App.CurrentUser = null;
						if (App.SERVICE_IS_RUNNING)
						{
							await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
						}
						else
						{
							await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
							App.CARDatabase.Connection.DeleteAll<Users>();
							App.CARDatabase.Connection.DeleteAll<TableDaftar>();
							App.CARDatabase.Connection.DeleteAll<TableJaringan>();
							App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
							App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
							ServiceWellario.SaveFile(new Users()
							{
								TOKEN = ""
							}, "user.json");
							App.TABLE_STATERKIT = new List<TableStaterKit>();
							App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();
							LogIn login = new LogIn();
							Device.BeginInvokeOnMainThread(delegate
							{
								// Inserting LogIn before the first page and then popping to root
								// leaves LogIn as the only page on the stack.
								Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);
								Navigation.PopToRootAsync();
							});
						}
					}
					else
					{
						foreach (var staterKit in model.Result)
						{
							// After the wipe above, a match here means an earlier item of this
							// same response had the same ID.
							var lastData = App.CARDatabase.Connection.Table<TableStaterKit>().Where(p => p.ID_STATERKIT == staterKit.IdStaterkit).FirstOrDefault();
							if (lastData == null)
							{
								var data = new TableStaterKit()
								{
									ID_STATERKIT = staterKit.IdStaterkit,
                                    STATUS = staterKit.Status == 8 ? 4 : staterKit.Status,
									PIN_LOGIN = staterKit.PINLogin,
									TGL_STATERKIT = staterKit.TglStaterKit.ToString("yyyy/MM/dd"),
									NAMA_BOOKING = staterKit.NamaBooking,
									DATA_DRAFT = staterKit.DataDraft,
									ID_SPAJ = staterKit.IdSpaj,
									NO_TRANSAKSI = staterKit.NoTransaksi,
									ID_TUJUAN_TRANSFER = staterKit.IdTujuanTransfer,
									NO_VA = staterKit.NoVA,
									MESSAGE_PENDING = staterKit.MessagePending,
									APPROVAL_AAJI = staterKit.ApprovalAAJI,
									NAMA_TRANSFER = staterKit.NamaTujuanTransfer,
									NO_SPAJ_VALID = staterKit.NoSPAJValid,
									TGL_PERTAMA_SUBMIT = staterKit.TglPertamaSubmit.ToString("yyyy/MM/dd"),
									TGLAPPROVE = staterKit.TglApprove.ToString("yyyy/MM/dd"),
									NOPOLIS = staterKit.NoPolis,
                                    TGL_SUBMIT_AWAL = staterKit.tgl_submit_awal.ToString("yyyy/MM/dd"),
                                    TGL_SUBMIT_AKHIR = staterKit.tgl_submit_akhir.ToString("yyyy/MM/dd"),
                               
                                    PROMO = staterKit.promo,
                                    FLAG_MEDIA = staterKit.flag_media
                                };

								App.CARDatabase.Connection.Insert(data);

								// Only an empty string skips decoding; the draft is Base64 of
								// UTF-8 JSON. That JSON is read twice, once as the registration
								// row and once for its beneficiary list.
								if (data.DATA_DRAFT != "")
								{
									byte[] data1 = Convert.FromBase64String(data.DATA_DRAFT);
									string decodedString = Encoding.UTF8.GetString(data1, 0, data1.Length);
									TableDaftar DaftarData = JsonConvert.DeserializeObject(decodedString, typeof(TableDaftar)) as TableDaftar;
									// Keeps one registration row per kit ID by deleting the
									// previous one before inserting.
									TableDaftar LastDaftarData = App.CARDatabase.Connection.Table<TableDaftar>().Where(p => p.IDSTATERKIT == data.ID_STATERKIT).FirstOrDefault();
									if (LastDaftarData != null)
										App.CARDatabase.Connection.Delete(LastDaftarData);

									App.CARDatabase.Connection.Insert(DaftarData);

									// Beneficiaries are keyed by the SPAJ ID; the old ones are
									// removed so a shorter new list leaves no stale rows.
									var LastPenerimaManfaat = App.CARDatabase.Connection.Table<PenerimaManfaat>().Where(p => p.NOSPAJ == data.ID_SPAJ).ToList();
									foreach (var x in LastPenerimaManfaat)
									{
										App.CARDatabase.Connection.Delete(x);
									}

									DetailPenerimaManfaat PenerimaManfaatData = JsonConvert.DeserializeObject(decodedString, typeof(DetailPenerimaManfaat)) as DetailPenerimaManfaat;
									try
									{
										if (PenerimaManfaatData != null)
										{
											foreach (var add in PenerimaManfaatData.PENERIMA_MANFAAT)
											{
												App.CARDatabase.Connection.Insert(add);
											}
										}
									}
									catch { }
								}
							}
							else
							{
								// Refreshes only the fields set below; booking name, kit date,
								// transfer target ID and transaction number keep their inserted
								// values.
								lastData.DATA_DRAFT = staterKit.DataDraft;
                                lastData.STATUS = staterKit.Status == 8 ? 4 : staterKit.Status;
								lastData.NO_VA = staterKit.NoVA;
                                lastData.MESSAGE_PENDING = staterKit.MessagePending;
								lastData.APPROVAL_AAJI = staterKit.ApprovalAAJI;
                                lastData.ID_SPAJ = staterKit.IdSpaj;
								lastData.PIN_LOGIN = staterKit.PINLogin;
                                lastData.NAMA_TRANSFER = staterKit.NamaTujuanTransfer;
								lastData.NO_SPAJ_VALID = staterKit.NoSPAJValid;
								lastData.TGL_PERTAMA_SUBMIT = staterKit.TglPertamaSubmit.ToString("yyyy/MM/dd");
								lastData.NOPOLIS = staterKit.NoPolis;
								lastData.TGLAPPROVE = staterKit.TglApprove.ToString("yyyy/MM/dd");
								lastData.TGL_SUBMIT_AWAL = staterKit.tgl_submit_awal.ToString("yyyy/MM/dd");
								lastData.TGL_SUBMIT_AKHIR = staterKit.tgl_submit_akhir.ToString("yyyy/MM/dd");
								lastData.PROMO = staterKit.promo;
								lastData.FLAG_MEDIA = staterKit.flag_media;
								if (lastData.DATA_DRAFT != "")
								{
									byte[] data1 = Convert.FromBase64String(lastData.DATA_DRAFT);
									string decodedString = Encoding.UTF8.GetString(data1, 0, data1.Length);
									TableDaftar DaftarData = JsonConvert.DeserializeObject(decodedString, typeof(TableDaftar)) as TableDaftar;
									TableDaftar LastDaftarData = App.CARDatabase.Connection.Table<TableDaftar>().Where(p => p.IDSTATERKIT == lastData.ID_STATERKIT).FirstOrDefault();
									if (LastDaftarData != null)
										App.CARDatabase.Connection.Delete(LastDaftarData);

									App.CARDatabase.Connection.Insert(DaftarData);

									var LastPenerimaManfaat = App.CARDatabase.Connection.Table<PenerimaManfaat>().Where(p => p.NOSPAJ == lastData.ID_SPAJ).ToList();
									foreach (var x in LastPenerimaManfaat)
									{
										App.CARDatabase.Connection.Delete(x);
									}

									DetailPenerimaManfaat PenerimaManfaatData = new DetailPenerimaManfaat();
									PenerimaManfaatData = JsonConvert.DeserializeObject(decodedString, typeof(DetailPenerimaManfaat)) as DetailPenerimaManfaat;
									try
									{
										if (PenerimaManfaatData != null)
										{
											foreach (var add in PenerimaManfaatData.PENERIMA_MANFAAT)
											{
												App.CARDatabase.Connection.Insert(add);
											}
										}
									}
									catch { }
								}
								// Persisted after the draft handling, so the updated fields are
								// written even when the draft is empty.
								App.CARDatabase.Connection.Update(lastData);
							}
						}


					}
				}
				else
				{
					// With no Result, only a false Status is handled; a true Status with no Result
					// leaves the table empty.
					if (!model.Status)
					{
						App.Page = this;
						App.CurrentUser = null;
						if (App.SERVICE_IS_RUNNING)
						{
							await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
						}
						else
						{
							await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
							App.CARDatabase.Connection.DeleteAll<Users>();
							App.CARDatabase.Connection.DeleteAll<TableDaftar>();
							App.CARDatabase.Connection.DeleteAll<TableJaringan>();
							App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
							App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
							ServiceWellario.SaveFile(new Users()
							{
								TOKEN = ""
							}, "user.json");
							App.TABLE_STATERKIT = new List<TableStaterKit>();
							App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();
							LogIn login = new LogIn();
							Device.BeginInvokeOnMainThread(delegate
							{
								Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);
								Navigation.PopToRootAsync();
							});
						}
					}
				}
			}
		}
		/// <summary>
		/// Ceiling division of the selected status count by 20, e.g. 45 kits give 45 / 20 = 2 plus
		/// 1 for the remainder, so 3 pages; 40 gives 2 and 0 gives 0. It switches on the drop-down
		/// position: case 6 reads code 9, case 7 reads code 5 and case 8 sums all seven codes.
		/// </summary>
		public void InitPaging()
		{
			switch (cboStatus.SelectedIndex)
			{
				case 0:
					int countBookingDraft = StaterKitStatus[1] + StaterKitStatus[2];
					int PageBookingDraft = countBookingDraft / 20;
					if (countBookingDraft % 20 != 0)
						PageBookingDraft++;
					TOTAL_PAGING = PageBookingDraft;
					break;
				case 1:
					int countBooking = StaterKitStatus[1];
					int PageBooking = countBooking / 20;
					if (countBooking % 20 != 0)
						PageBooking++;
					TOTAL_PAGING = PageBooking;
					break;
				case 2:
					int countDraft = StaterKitStatus[2];
					int PageDraft = countDraft / 20;
					if (countDraft % 20 != 0)
						PageDraft++;
					TOTAL_PAGING = PageDraft;
					break;
				case 3:
					int countSubmit = StaterKitStatus[3];
					int PageSubmit = countSubmit / 20;
					if (countSubmit % 20 != 0)
						PageSubmit++;
					TOTAL_PAGING = PageSubmit;
					break;
				case 4:
					int countPending = StaterKitStatus[4];
					int PagePending = countPending / 20;
					if (countPending % 20 != 0)
						PagePending++;
					TOTAL_PAGING = PagePending;
					break;
				case 5:
					int countInProgres = StaterKitStatus[7];
					int PageInProgres = countInProgres / 20;
					if (countInProgres % 20 != 0)
						PageInProgres++;
					TOTAL_PAGING = PageInProgres;
					break;
				case 6:
					int countExpired = StaterKitStatus[9];
					int PageExpired = countExpired / 20;
					if (countExpired % 20 != 0)
						PageExpired++;
					TOTAL_PAGING = PageExpired;
					break;
				case 7:
					int countApprove = StaterKitStatus[5];
					int CurrentPageApprove = countApprove / 20;
					if (countApprove % 20 != 0)
						CurrentPageApprove++;
					TOTAL_PAGING = CurrentPageApprove;
					break;
				case 8:

					var countRecord = StaterKitStatus[1] + StaterKitStatus[2] + StaterKitStatus[3] + StaterKitStatus[4] + StaterKitStatus[5] + StaterKitStatus[7] + StaterKitStatus[9];
					var CurrentPageAll = countRecord / 20;
					if (countRecord % 20 != 0)
						CurrentPageAll++;
					TOTAL_PAGING = CurrentPageAll;
					break;
			}

			// Pulls PAGE back when the count shrank, e.g. PAGE 5 with 3 pages becomes 3; with 0
			// pages PAGE is left unchanged.
			if (TOTAL_PAGING > 0 && PAGE > TOTAL_PAGING)
				PAGE = TOTAL_PAGING;
		}

		/// <summary>
		/// Reads the list from the local tables by status position on a worker thread, then binds
		/// it on the calling thread. EndRefresh stops the pull-to-refresh spinner.
		/// </summary>
		public async Task InitData()
		{
			InitPaging();
			await Task.Run(() =>
			{
				DataSource = StaterKitData.GetData(cboStatus.SelectedIndex);
			});

			listViewDaftar.ItemsSource = DataSource;
			listViewDaftar.EndRefresh();

			// The pager is hidden for zero or one page; otherwise it shows e.g. "Halaman 2 - 3".
			if (TOTAL_PAGING <= 1)
			{
				layoutPaging.IsVisible = false;
			}
			else
			{
				layoutPaging.IsVisible = true;
				lblPaging.Text = "Halaman " + PAGE.ToString().Replace(",", ".") + " - " + TOTAL_PAGING.ToString("n0").Replace(",", ".");
			}

			lblNoData.IsVisible = false;
			listViewDaftar.IsVisible = true;
			if (DataSource.Count == 0)
			{
				lblNoData.IsVisible = true;
				listViewDaftar.IsVisible = false;
			}
		}
		private async void BtnRefresh_Clicked(object sender, EventArgs e)
		{
			ListViewDaftar_Refreshing(listViewDaftar, new EventArgs());
		}
		private async void ListDaftar_Clicked(object sender, EventArgs e)
		{
			NavigationPage fr = new NavigationPage(new FormApprovalAAJI());
			fr.BarTextColor = Color.White;
			await Navigation.PushModalAsync(fr);
		}
		private async void CboStatus_ValueChanged(object sender, EventArgs e)
		{
			PAGE = 1;
			await GetDataTotalStaterKit();
		}
		/// <summary>
		/// The filter runs as a cold Task executed synchronously inside Task.Run, so it runs off
		/// the UI thread while ret is filled through the closure. Rows must match the status
		/// position. ID and SPAJ matches are case-sensitive; the name match is not.
		/// </summary>
		private async Task<List<ViewTableStaterKit>> TempDataSource()
		{
			List<ViewTableStaterKit> ret = new List<ViewTableStaterKit>();
			var lastTask = new Task(() =>
			{
				if (txtSearch.Text.Trim() == "")
				{
					ret = DataSource.Where(p => p.STATUS_INT == cboStatus.SelectedIndex).ToList();
				}
				else
				{
					ret = DataSource
						.Where(p =>
						(p.ID_STATERKIT.Contains(txtSearch.Text) ||
							p.NAMA.ToLower().Contains(txtSearch.Text.ToLower()) ||
											p.ID_SPAJ.Contains(txtSearch.Text)) &&
							p.STATUS_INT == cboStatus.SelectedIndex).ToList();
				}
			});
			await Task.Run(() =>
			{
				lastTask.RunSynchronously();
				if (ret != null) ret.ToString();
			});

			return ret;
		}

		/// <summary>
		/// Clearing the selection removes the highlight, so tapping the same row again raises
		/// ItemSelected again.
		/// </summary>
		private async void ListViewDaftar_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			listViewDaftar.SelectedItem = null;
		}
		/// <summary>
		/// Opens the page modally without animation.
		/// </summary>
		public async Task ShowForm(Page page)
		{
			await Navigation.PushModalAsync(page, false);
		}
		public void RefreshListView()
		{
			ListViewDaftar_Refreshing(listViewDaftar, new EventArgs());
		}
		private async void ListViewDaftar_Refreshing(object sender, EventArgs e)
		{
			await GetDataTotalStaterKit();
		}
		/// <summary>
		/// Queues a full refresh on the main thread and returns false at once, before the fetch
		/// runs.
		/// </summary>
		private bool UpdateDataDaftar()
		{
			Task.Run(() =>
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					await GetDataTotalStaterKit();
				});
			});
			return false;
		}
		/// <summary>
		/// Opens registration for the first local kit with status 0 or 1. NoID is set on the first
		/// registration form only after the modal push completes. With no such kit it offers to buy
		/// one.
		/// </summary>
		private async void TambahDaftar_Clicked(object sender, EventArgs e)
		{
			var tabel = new TableStaterKit(App.CARDatabase.Connection);

            var firstData = TABLE_STATERKIT.Where(p => p.STATUS == 0 || p.STATUS == 1).FirstOrDefault();
			if (firstData != null)
			{
				App.CurrentIDStaterKit = firstData.ID_STATERKIT;
				NavigationPage fr1 = new NavigationPage(new TabPagePendaftaran());
				fr1.BarTextColor = Color.White;
				await Navigation.PushModalAsync(fr1);
				((FormFormulirNetwork)App.FormPendaftaran[0]).NoID = App.CurrentIDStaterKit;
			}
			else
			{
				if (await DisplayAlert("Pendaftaran", "Anda belum memiliki stok eStaterKit.", "Beli eStaterKit", "Cancel"))
					await Navigation.PushModalAsync(new FormBeliStaterKit());
			}
		}
		/// <summary>
		/// Toggles the list and no-data label from DataSource; it returns early with the list
		/// hidden when there are no rows.
		/// </summary>
		private void InitPage()
		{
			lblNoData.IsVisible = false;
			listViewDaftar.IsVisible = false;
			if (DataSource.Count == 0)
			{
				lblNoData.IsVisible = true;
				return;
			}
			listViewDaftar.IsVisible = true;
			listViewDaftar.ItemsSource = DataSource;
			listViewDaftar.EndRefresh();
		}
	}
}
