/*
 * Shows the user's marketing kit orders and lets them place a new one. On appearing and on
 * pull-to-refresh, RefreshData fetches the order list from the StaterKit service and replaces the
 * rows of the local TableTransaksiStaterKit table with it. InitData then rebuilds the list from
 * that table through ListTransaksiStaterKitData.GetData. A purchase validates the quantity, asks
 * for confirmation, calls the Buy action and inserts the returned order into the same table. The
 * list is always read from the local table, never straight from a server response.
 */
namespace LorveBex.Views {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using LorveBex.Utils.Tables;
	using LorveBex.Models;
	using EAF.Utils;
	using System.Threading.Tasks;

	public partial class FormBeliStaterKit: ContentPage {

		/// <summary>
		/// Display rows rebuilt by every InitData call and handed to the list view as its
		/// ItemsSource.
		/// </summary>
		List<ViewListTransaksiStaterKit> DataSource;

		/// <summary>
		/// The wait dialog covers the whole fetch. On Android 15 and later, the top padding is set
		/// to the status bar height, or 24 if no IStatusBarService is registered. It is only set
		/// while the top padding is under 10.
		/// </summary>
		protected override async void OnAppearing() {
			base.OnAppearing ();
			App.PageHome.ShowDialog ("", "Silahkan tunggu, aplikasi sedang mengambil data eStater Kit.");
			await RefreshData ();
			App.PageHome.HideDialog ();
			if (Device.RuntimePlatform == Device.Android) {
				if (Xamarin.Essentials.DeviceInfo.Version.Major >= 15) {
					int newValue = (int)(DependencyService.Get<LorveBex.Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24);
					if(Padding.Top < 10)
                        Padding = new Thickness(0, newValue, 0, 0);
				}
			}
		}

		/// <summary>
		/// InitData runs here before any network call, so orders stored in the local table from
		/// earlier fetches show at once.
		/// </summary>
		public FormBeliStaterKit () {
			InitializeComponent ();
			NavigationPage.SetBackButtonTitle (this, "");
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);
			lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
			layoutBack.IsVisible = true;
			var back_tap = new TapGestureRecognizer();
			back_tap.Tapped += (s,e)=>{
				Navigation.PopModalAsync();
			};
			btnBack.GestureRecognizers.Add(back_tap);
			ProgressIndicator.IsVisible = false;
			btnBeliStaterKit.Clicked += BtnBeliStaterKit_Clicked;
			listViewTransaksi.IsPullToRefreshEnabled = true;
			listViewTransaksi.Refreshing += ListViewTransaksi_Refreshing;
			listViewTransaksi.ItemSelected += ListViewTransaksi_ItemSelected;
			InitData ();
			this.txtTotalQty.SetBinding(Entry.TextProperty,"Qty");
			this.txtTotalQty.SetBinding(Entry.TextProperty, new Binding ("Qty", converter: new IntegerConverter ()));
			PanelViewTransaksi.HeightRequest = 1000;
			listViewTransaksi.HeightRequest = 1000;
			lblBeliCaption.FontSize = App.PixelRatioTextSize*30;
			txtTotalQty.FontSize = App.PixelRatioTextSize*20;
			lblQtyCaption.FontSize = App.RatioTextSize;
			btnBeliStaterKit.FontSize = App.PixelRatioTextSize*20;
			lblNoDataCaption.FontSize = App.PixelRatioTextSize * 20;
			lblBeliCaption.TextColor = Color.White;
			lblQtyCaption.TextColor = Color.White;
		}

		/// <summary>
		/// Clears the selection so tapped rows do not stay highlighted.
		/// </summary>
		void ListViewTransaksi_ItemSelected (object sender, SelectedItemChangedEventArgs e) {
			listViewTransaksi.SelectedItem = null;
		}

		protected override void OnBindingContextChanged(){
			base.OnBindingContextChanged ();
			PanelViewTransaksi.HeightRequest = 1000;
			listViewTransaksi.HeightRequest = 1000;
		}

		async void ListViewTransaksi_Refreshing(object sender, EventArgs e) {
			await RefreshData();
		}

		/// <summary>
		/// A null result, meaning the request failed or the response did not parse as the list
		/// type, leaves the local rows untouched. EndRefresh runs in both cases, so the
		/// pull-to-refresh spinner always stops.
		/// </summary>
		private async Task RefreshData(){
			HttpRequest req = new HttpRequest();
			var transaksi_res = await req.RequestJSONObject(HttpRequest.RESTServices.StaterKit, method: HttpRequest.METHOD.GET, action: "List", GetParam: string.Format("Token={0}", App.CurrentUser.TOKEN), Type: typeof(List<StaterKitViewModel>)) as List<StaterKitViewModel> ;
			if (transaksi_res != null) {
				// replace existing data in local db
				App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit> ();
				foreach(StaterKitViewModel v in transaksi_res) {
					TableTransaksiStaterKit t = new TableTransaksiStaterKit {
						NO_TRANSAKSI = v.NoTransaksi,
						HARGA = v.Harga,
						TOTAL = v.Total,
						STATUS = v.Status,
						NO_VA = v.NoVA,
						TGL_TRANSAKSI = v.TglTransaksi,
						TGL_TRANSAKSI_STRING = v.TglTransaksi.ToString("dd/MM/yyyy HH:mm:ss"),
					};
					App.CARDatabase.Connection.Insert(t);
				}
			}
			InitData ();
			listViewTransaksi.EndRefresh ();
		}

		private async void BtnBeliStaterKit_Clicked(object sender, EventArgs e) {
			// Orders with STATUS 0 are the ones GetData labels "Order". More than three such rows
			// block a new purchase.
			var check = App.CARDatabase.Connection.Table<TableTransaksiStaterKit>().Where(p => p.STATUS == 0).ToList();
			// Turns a null Text into an empty string so the Trim below cannot throw.
			if (txtTotalQty.Text == null) txtTotalQty.Text = "";
			if (check.Count > 3)
				await DisplayAlert ("Beli Marketing Kit", "Tidak bisa order. Masih ada 3 order yang belum dibayar. Silahkan melakukan pembayaran untuk melakukan order berikutnya.", "Ok");
			else if (txtTotalQty.Text.Trim() == "")
				await DisplayAlert ("Beli Marketing Kit", "Jumlah beli Marketing Kit harus diisi.", "Ok");
			else {
				int j_kit = 0;
				// Non-numeric input leaves j_kit at 0, so text like "abc" ends at the
				// minimum-quantity alert.
				int.TryParse (txtTotalQty.Text, out j_kit);
				if (j_kit > 0 && j_kit <= 100) {
					// Each kit costs 50000, so 3 kits give 150000. If n0 uses a comma group
					// separator, that prints "150,000" and the Replace shows it as "150.000".
					if (await DisplayAlert ("Beli Marketing Kit", "Anda yakin akan melakukan pembelian Marketing Kit sebanyak " + j_kit.ToString ("n0") + " (@Rp 50.000,-). Total Harga Rp " + (j_kit * 50000).ToString ("n0").Replace (",", ".") + ",- ?", "Ok", "Batal")) {
						App.PageHome.ShowDialog ("", "Harap tunggu sebentar");
						ProgressIndicator.IsVisible = true;
						btnBeliStaterKit.IsVisible = false;
						// The Buy action is sent as a GET with the token and quantity in the query
						// string.
						var req = new HttpRequest ().RequestJSONObject (HttpRequest.RESTServices.StaterKit, method: HttpRequest.METHOD.GET, action: "Buy", GetParam: string.Format ("Token={0}&Amount={1}", App.CurrentUser.TOKEN, j_kit.ToString()), Type: typeof(BindingBeliStaterKitViewModel));
						var respon = await req as BindingBeliStaterKitViewModel;
						if (respon != null) {
							if (respon.Status == true) {
								if (respon.Result != null) {
									// The local row takes the device's current time, not the
									// server's TglTransaksi, which is shown only in the alert
									// below.
									TableTransaksiStaterKit _data = new TableTransaksiStaterKit ();
									_data.TGL_TRANSAKSI = DateTime.Now;
									_data.NO_TRANSAKSI = respon.Result.NoTransaksi;
									_data.TOTAL = respon.Result.Total;
									_data.HARGA = respon.Result.Harga;
									_data.STATUS = respon.Result.Status;
									_data.NO_VA = respon.Result.NoVA;
									_data.TGL_TRANSAKSI_STRING = DateTime.Now.ToString ("dd/MM/yyyy HH:mm:ss");
									App.CARDatabase.Connection.Insert (_data);
									// The order number is formatted with n0 and its commas are
									// stripped, so 12,345 is shown as "12345".
									await DisplayAlert ("Konfirmasi Pembelian Marketing Kit", "Pembelian Marketing Kit berhasil.\nNo. Order : " + respon.Result.NoTransaksi.ToString ("n0").Replace (",", "") + "\nTanggal Transaksi : " + (respon.Result.TglTransaksi).ToString ("dd MMMM yyyy") + "\nJumlah Beli : " + respon.Result.Total.ToString () + "\nTotal Bayar : Rp " + respon.Result.Harga.ToString ("n0").Replace (",", ".") + ",-\nSilahkan transfer ke Rekening BCA Virtual Account : " + respon.Result.NoVA + ".", "Ok");
								}
								// The quantity resets whenever Status is true, even when Result is
								// null and no row was inserted.
								txtTotalQty.Text = "0";
							} else if (!respon.Message.Equals ("")) {
								ProgressIndicator.IsVisible = false;
								btnBeliStaterKit.IsVisible = true;
								await DisplayAlert("Beli Marketing Kit", respon.Message, "Ok");
							}
						}
						App.PageHome.HideDialog ();
					}
					// These lines also run when the user cancels the confirmation, restoring the
					// button. InitData then shows any row just inserted.
					ProgressIndicator.IsVisible = false;
					btnBeliStaterKit.IsVisible = true;
					InitData ();
				} else if(j_kit > 100)
					await DisplayAlert ("Beli Marketing Kit", "Jumlah pembelian Marketing Kit maksimal 100 Pcs / Order.", "Ok");
				else
					await DisplayAlert ("Beli Marketing Kit", "Jumlah pembelian Marketing Kit minimal 1 Pcs/Order.", "Ok");
			}
		}

		/// <summary>
		/// Rebuilds the list from the local table and shows the history panel only when at least
		/// one row exists.
		/// </summary>
		public void InitData () {
			DataSource = ListTransaksiStaterKitData.GetData ();
			listViewTransaksi.HasUnevenRows = true;
			listViewTransaksi.ItemTemplate = new DataTemplate (typeof(StaterKitTransaksiListViewCell));
			listViewTransaksi.ItemsSource = DataSource;
			listViewTransaksi.EndRefresh ();
			PanelHistoryTransaksi.IsVisible = false;
			PanelNoHistoryTransaksi.IsVisible = true;
			if(DataSource.Count > 0) {
				PanelHistoryTransaksi.IsVisible = true;
				PanelNoHistoryTransaksi.IsVisible = false;
			}
		}
	}

	/// <summary>
	/// One display row of ready-made label strings, filled by GetData from one table row.
	/// </summary>
	public class ViewListTransaksiStaterKit {
		public string DETAIL_TRANSAKSI { get; set; }
		public string DETAIL_BELI { get; set; }
		public string TGL_BELI { get; set; }
		public string NO_VA { get; set; }
		public decimal NO_TRANSAKSI { get; set; }
		public string TOTAL { get; set; }
		public string HARGA { get; set; }
		public string IMAGE { get; set; }
		public string STATUS { get; set; }
	}

	public static class ListTransaksiStaterKitData {
		public static List<ViewListTransaksiStaterKit> GetData() {
			List<ViewListTransaksiStaterKit> ret = new List<ViewListTransaksiStaterKit>();
			// Highest order numbers come first, and equal numbers are ordered by newest
			// transaction date.
			List<TableTransaksiStaterKit> _data = App.CARDatabase.Connection.Table<TableTransaksiStaterKit>().OrderByDescending(p=>p.NO_TRANSAKSI).ThenByDescending(p=>p.TGL_TRANSAKSI).ToList();
			for (int i = 0; i < _data.Count; i++) {
				ViewListTransaksiStaterKit t = new ViewListTransaksiStaterKit {
					NO_TRANSAKSI = _data[i].NO_TRANSAKSI,
					TOTAL = "Total Harga : Rp " + _data[i].HARGA.ToString("n0").Replace(",", ".") + ",-",
					HARGA = Convert.ToString(_data[i].HARGA),
					IMAGE = "agen.png",
					STATUS = "Status : Not Paid",
					DETAIL_TRANSAKSI = "No. Order : " + Convert.ToString(_data[i].NO_TRANSAKSI),
					TGL_BELI = "Tanggal : " + _data[i].TGL_TRANSAKSI_STRING,
					NO_VA = "No. Virtual Acc. : " + _data[i].NO_VA,
					DETAIL_BELI = "Jumlah : " + Convert.ToString(_data[i].TOTAL),
				};
				// Status codes 0 to 3 map to Order, Paid, Expired and Hold with their icons. Any
				// other code keeps the agen.png image.
				switch (_data [i].STATUS) {
				case 0:
					t.STATUS = "Order";
					t.IMAGE = "Alert.png";
					break;
				case 1:
					t.STATUS = "Paid";
					t.IMAGE = "Completed.png";
					break;
				case 2:
					t.STATUS = "Expired";
					t.IMAGE = "Unresolved.png";
					break;
				case 3:
					t.STATUS = "Hold";
					t.IMAGE = "Unresolved.png";
					break;
				}
				// The "Status : " prefix is added after the switch, so code 1 shows "Status :
				// Paid".
				t.STATUS = "Status : " + t.STATUS;
				ret.Add(t);
			}
			return ret;
		}
	}
}
