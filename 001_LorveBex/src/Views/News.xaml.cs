/*
 * Shows a searchable list of news items kept in a local SQLite table that is refilled from a REST
 * news endpoint. The constructor starts GetNews, which replaces the stored TableNews rows with the
 * server's result and then calls GetDate to rebind the list. Typing in the search box re-runs
 * GetDate alone, while pulling to refresh re-runs GetNews. The constructor also starts getCek, a
 * session check that clears local user data and returns to a LogIn page when the server answers
 * "0". NewsListViewCell is the row template bound to TableNews fields, Page1 is a small chart
 * page, and DataPembinaan is a plain data holder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using LorveBex.Models;
using EAF.Utils;
using SQLite;
using Plugin.Media;
using Xamarin.Essentials;

namespace LorveBex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class News : ContentPage
	{
		/// <summary>
		/// Rows currently bound to listView, ordered newest TGL first; both GetNews and the search
		/// handler reassign it.
		/// </summary>
		List<TableNews> DataSource;
		protected override void OnAppearing()
		{
			base.OnAppearing();
            // On Android with a major OS version of 15 or higher, pads the page top by the status
            // bar height. An existing top padding of 10 or more is left alone.
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android &&
                DeviceInfo.Version.Major >= 15)
            {
                // Falls back to 24 when no IStatusBarService implementation is found.
                var statusBarHeight = Xamarin.Forms.DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
		}

		public News()
		{
			InitializeComponent();
			// The navigation bar and its back button are hidden, so the btnBack tap handler below
			// is what pops this modal page.
			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);

			lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

			InitData();

			// Opens DetailNews modally with the chosen TableNews as its binding context, then
			// clears the selection so the same row can be tapped again. Clearing re-fires
			// ItemSelected with a null item, which the null check skips.
			listView.ItemSelected += (sender, e) =>
			{
				if (listView.SelectedItem != null)
				{
					TableNews viewmodel = e.SelectedItem as TableNews;
					DetailNews goPage = new DetailNews();
					Navigation.PushModalAsync(goPage);
					goPage.BindingContext = viewmodel;
				};
				listView.SelectedItem = null;
			};

			listView.Refreshing += ListView_Refreshing;

			layoutBack.IsVisible = true;
			TapGestureRecognizer btnBackFrame_Tap = new TapGestureRecognizer();
			btnBackFrame_Tap.Tapped += (s, e) =>
			{
				Navigation.PopModalAsync();
			};
			btnBack.GestureRecognizers.Add(btnBackFrame_Tap);

			txtSearch.Text = "";
			txtSearch.TextChanged += TxtSearch_TextChanged;

            // These server calls run on while the constructor finishes, so their results arrive
            // after the page is built.
            updateBadge();

            getCek();
            

        }

		/// <summary>
		/// Sends the current token and user id to the User service's ceklogin endpoint. Only the
		/// reply string "0" triggers the sign-out below; any other reply, including null, leaves
		/// the page as it is.
		/// </summary>
		public async Task getCek()
		{
			HttpRequest http = new HttpRequest();
			var data = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ceklogin", string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(String)) as String;
			if (data == "0")
			{
				App.Page = this;
				App.CurrentUser = null;

				// When App.SERVICE_IS_RUNNING is set, only the alert is shown. Otherwise the local
				// tables, the saved user file and the cached App.TABLE_STATERKIT and
				// App.TABLE_TRANSAKSI_STATERKIT lists are reset before navigating to LogIn.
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

					// Overwrites user.json with a Users object whose TOKEN is empty, replacing the
					// stored session.
					ServiceWellario.SaveFile(new Users { TOKEN = "" }, "user.json");
					App.TABLE_STATERKIT = new List<TableStaterKit>();
					App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

					LogIn goPage = new LogIn();
					// Inserts LogIn beneath the current root and then pops to root, so LogIn
					// becomes the new root and the other pages leave the stack. This runs on the
					// main thread because it changes navigation.
					Device.BeginInvokeOnMainThread(() =>
					{
						this.Navigation.InsertPageBefore(goPage, this.Navigation.NavigationStack[0]);
						this.Navigation.PopToRootAsync();
					});
				}
			}
		}

		/// <summary>
		/// Sends the current UserId to the User service's UpdateJmlBadge endpoint.
		/// </summary>
		private async void updateBadge()
		{
			HttpRequest http = new HttpRequest();
			var ret = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "UpdateJmlBadge", string.Format("UserId={0}", App.CurrentUser.USERID), typeof(String)) as string;
		}

		/// <summary>
		/// Re-queries the local table only, with no server call, on every text change, then rebinds
		/// the list. PanelListView shows when rows match and PanelNoData shows when none do.
		/// </summary>
		private async void TxtSearch_TextChanged(object sender, TextChangedEventArgs e)
		{
			App.PageHome.ShowDialog("", "Harap tunggu sebentar");

			DataSource = GetDate();
			listView.HasUnevenRows = true;
			listView.IsPullToRefreshEnabled = true;
			listView.ItemTemplate = new DataTemplate(typeof(NewsListViewCell));
			listView.ItemsSource = DataSource;

			listView.EndRefresh();

			PanelListView.IsVisible = false;
			PanelNoData.IsVisible = true;
			if (DataSource.Count > 0)
			{
				PanelListView.IsVisible = true;
				PanelNoData.IsVisible = false; ;
			}
			else
			{
				PanelListView.IsVisible = false;
				PanelNoData.IsVisible = true;
			}

			App.PageHome.HideDialog();
		}

		private async void ListView_Refreshing(object sender, EventArgs e)
		{
			var ret = await GetNews();
			listView.IsRefreshing = false;
		}

		public void InitData()
		{
			GetNews();
		}

		/// <summary>
		/// A non-blank search keeps rows whose KONTEN or TITLE contains the text,
		/// case-insensitively, by upper-casing both sides. Blank or whitespace-only text returns
		/// every row, and both branches sort by TGL descending. Trim is used only for the blank
		/// check, so " rapat" still needs the leading space to match.
		/// </summary>
		public List<TableNews> GetDate()
		{
			List<TableNews> ret;

			if (txtSearch.Text.Trim() != "")
			{
				ret = App.CARDatabase.Connection.Table<TableNews>().Where(p => p.KONTEN.ToUpper().Contains(txtSearch.Text.ToUpper()) ||
																	p.TITLE.ToUpper().Contains(txtSearch.Text.ToUpper())).OrderByDescending(p => p.TGL).ToList();
			}
			else
			{
				ret = App.CARDatabase.Connection.Table<TableNews>().OrderByDescending(p => p.TGL).ToList();
			}

			return ret;
		}

		/// <summary>
		/// The returned value is true whenever the method completes. Local rows are replaced only
		/// when the reply is non-null, Status is true and Result is non-null; otherwise the rows
		/// already stored stay in place.
		/// </summary>
		public async Task<bool> GetNews()
		{
			App.PageHome.ShowDialog("", "Harap tunggu sebentar");

			bool ret = true;
			HttpRequest http = new HttpRequest();
			var data = await http.RequestJSONObject(HttpRequest.RESTServices.News, HttpRequest.METHOD.GET, "List", "", typeof(NewsBindingViewModel)) as NewsBindingViewModel;
			if (data != null)
			{
				if (data.Status)
				{
					if (data.Result != null)
					{
						try
						{
							// Deletes the existing rows one by one before inserting. Any exception
							// during the deletion is caught and ignored, so the inserts still run.
							Database conn = new Database();
							foreach (TableNews news in conn.Connection.Table<TableNews>().Select(p => p).ToList())
							{
								conn.Connection.Delete(news);
							}
						}
						catch {}


						// Copies TITLE, TGL, DESKRIPSI, KONTEN and PUBLISH from each server item
						// into a new TableNews. Each insert opens its own Database instance.
						foreach (NewsViewModel news in data.Result)
						{
							TableNews item = new TableNews();
							item.TITLE = news.Title;
							item.TGL = news.Tanggal;
							item.DESKRIPSI = news.Deskripsi;
							item.KONTEN = news.Konten;
							item.PUBLISH = news.Publish;

							Database conn = new Database();
							conn.Connection.Insert(item);
						}
					}
				}
				else
				{
					// A failed reply shows its Message only when it is non-null and non-empty.
					if (!string.IsNullOrEmpty(data.Message))
					{
						await DisplayAlert("News", data.Message, "Ok");
					}
				}
			}

			// This rebinding runs whatever the server answered, so a null or failed reply still
			// shows the cached rows. EndRefresh stops the pull-to-refresh spinner.
			DataSource = GetDate();
			listView.HasUnevenRows = true;
			listView.IsPullToRefreshEnabled = true;
			listView.ItemTemplate = new DataTemplate(typeof(NewsListViewCell));
			listView.ItemsSource = DataSource;

			listView.EndRefresh();

			PanelListView.IsVisible = false;
			PanelNoData.IsVisible = true;
			if (DataSource.Count > 0)
			{
				PanelListView.IsVisible = true;
				PanelNoData.IsVisible = false; ;
			}
			else
			{
				PanelListView.IsVisible = false;
				PanelNoData.IsVisible = true;
			}

			App.PageHome.HideDialog();

			return ret;
		}
	}

	/// <summary>
	/// Row template for TableNews that binds TITLE, TGL formatted as dd/MM/yyyy, and DESKRIPSI,
	/// followed by a fixed italic prompt label.
	/// </summary>
	public class NewsListViewCell : ViewCell
	{
		public NewsListViewCell()
		{
			Label NewsTitle = new Label
			{
				FontSize = App.PixelRatioTextSize * 20,
				TextColor = Color.Black
			};
			NewsTitle.SetBinding(Label.TextProperty, "TITLE");

			Label NewsDate = new Label
			{
				FontSize = App.RatioTextSize,
				TextColor = Color.Gray
			};
			NewsDate.SetBinding(Label.TextProperty, "TGL", BindingMode.Default, null, "{0:dd/MM/yyyy}");

			Label NewsDesc = new Label
			{
				FontSize = App.RatioTextSize,
				TextColor = Color.Gray
			};
			NewsDesc.SetBinding(Label.TextProperty, "DESKRIPSI");

			Label lblSelanjutnya = new Label
			{
				FontSize = App.RatioTextSize,
				TextColor = Color.Blue,
				FontAttributes = FontAttributes.Italic
			};
			lblSelanjutnya.Text = "Selanjutnya klik disini ...";

			var contentPhotoes = new StackLayout
			{
				Padding = new Thickness(10, 0, 0, 0),
				Spacing = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Children =
				{
					NewsTitle,
					NewsDate,
					NewsDesc,
					lblSelanjutnya,
				}
			};

			// The outer horizontal stack only wraps the text column and adds the row padding.
			var content = new StackLayout
			{
				Spacing = 0,
				Padding = new Thickness(10, 5, 10, 5),
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Children =
				{
					contentPhotoes
				}
			};

			View = content;
		}
	}

	/// <summary>
	/// Builds a column chart from five fixed points on numeric axes, plus a button that saves the
	/// chart as test.jpg. The whole layout starts hidden.
	/// </summary>
	public class Page1 : ContentPage
	{
		readonly List<Syncfusion.SfChart.XForms.ChartDataPoint> data;
		StackLayout layout;

		Syncfusion.SfChart.XForms.SfChart sfChart;
		Syncfusion.SfChart.XForms.ColumnSeries columnSeries;

		Button btn;

		public Page1()
		{
			data = new List<Syncfusion.SfChart.XForms.ChartDataPoint>();
			layout = new StackLayout();
			btn = new Button();
			btn.Text = "SaveAsImage";
			btn.Clicked += btn_Clicked;

			data.Add(new Syncfusion.SfChart.XForms.ChartDataPoint(1, 56));
			data.Add(new Syncfusion.SfChart.XForms.ChartDataPoint(2, 60));
			data.Add(new Syncfusion.SfChart.XForms.ChartDataPoint(3, 40));
			data.Add(new Syncfusion.SfChart.XForms.ChartDataPoint(4, 45));
			data.Add(new Syncfusion.SfChart.XForms.ChartDataPoint(5, 97));

			sfChart = new Syncfusion.SfChart.XForms.SfChart();
			sfChart.PrimaryAxis = new Syncfusion.SfChart.XForms.NumericalAxis();
			sfChart.SecondaryAxis = new Syncfusion.SfChart.XForms.NumericalAxis();
			columnSeries = new Syncfusion.SfChart.XForms.ColumnSeries() { ItemsSource = data };
			sfChart.Series.Add(columnSeries);

			sfChart.VerticalOptions = LayoutOptions.FillAndExpand;
			layout.Children.Add(sfChart);
			layout.Children.Add(btn);

			this.Content = layout;
			layout.IsVisible = false;
		}

		void btn_Clicked(object sender,EventArgs e)
		{
			sfChart.SaveAsImage("test.jpg");
		}
	}

	public class DataPembinaan
	{
		public TipePembinaan TIPE { get; set; }
		public string JUDUL { get; set; }
		public string KETERANGAN { get; set; }
		public string PATH { get; set; }
		public string URL_VIDEO { get; set; }
		public bool AVAIABLE_VIDEO { get; set; }
		public Page PAGE { get; set; }
		/// <summary>
		/// Each item can hold child DataPembinaan items, so the data can nest as a tree.
		/// </summary>
		public List<DataPembinaan> DETAIL { get; set; }
	}
}
