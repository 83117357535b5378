/*
 * Fetches a top-up premium submission from the topuppremi "detail" service and renders its
 * virtual-account numbers as an HTML table in a web view, together with a payment deadline three
 * days after creation. The nested classes mirror the JSON response, and of the data only VA and
 * createddt are read. Each table row has a Copy link whose href is the VA number. When the web
 * view navigates, webviewNavigated recovers that number from the URL, checks it against the
 * table_va markup that getva built, copies it to the clipboard and opens FormListEform. A copy
 * therefore only works after getva has succeeded and filled table_va.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorveBex.Controls;
using EAF.Utils;
using Newtonsoft.Json;

namespace LorveBex.Views
{
	public partial class FormReplyTopUpPremi : ContentPage
	{
		/// <summary>
		/// Response envelope for the detail call; getva treats STATUS 200 as success and reads only
		/// data.
		/// </summary>
		public class GetDetailPengajuan
		{
			public string MESSAGE { get; set; }
			public int STATUS { get; set; }
			public string code { get; set; }
			public ModelData data { get; set; }
			/// <summary>
			/// "params" is a C# keyword, so the property has a different name and JsonProperty maps
			/// the JSON key to it.
			/// </summary>
			[JsonProperty("params")]
			public modelParams paramss { get; set; }
			public string path { get; set; }
			public string timestamp { get; set; }
		}
		public class ModelData
		{
			/// <summary>
			/// getva turns each entry into one table row, in list order.
			/// </summary>
			public List<ListVA> VA { get; set; }
			public string accountemail { get; set; }
			public string accountmobileno { get; set; }
			public string clientemail { get; set; }
			public string clientmobiletelno { get; set; }
			public string clienttelno { get; set; }
			public string clproamt { get; set; }
			public string clproprcnt { get; set; }
			public string clult1amt { get; set; }
			public string clult1prcnt { get; set; }
			public string clult2amt { get; set; }
			public string clult2prcnt { get; set; }
			public string clult3amt { get; set; }
			public string clult3prcnt { get; set; }
			public string createddt { get; set; }
			public string dpaymentdate { get; set; }
			public string ftotftuamt { get; set; }
			public string holdernationalcode { get; set; }
			public string holname { get; set; }
			public string id { get; set; }
			public string insname { get; set; }
			public string no { get; set; }
			public List<ListNote> note { get; set; }
			public string saddr1 { get; set; }
			public string saddr2 { get; set; }
			public string saddr3 { get; set; }
			public string salttype { get; set; }
			public string sformtype { get; set; }
			public string spaymentstat { get; set; }
			public string splannarrative { get; set; }
			public string splname { get; set; }
			public string spolno { get; set; }
			public string sproductcode { get; set; }
			public string ssourcetopup { get; set; }
			public string sstatus { get; set; }
			public string stranstype { get; set; }
			public string username { get; set; }
		}
		public class ListVA
		{
			public string collbank { get; set; }
			public string collbankname { get; set; }
			public int id { get; set; }
			public string vanumber { get; set; }
			public string viracctype { get; set; }
			public string viracctypestr { get; set; }
		}
		public class ListNote
		{
			public string createdby { get; set; }
			public string createddt { get; set; }
			public string enabled { get; set; }
			public string extraprop { get; set; }
			public string id { get; set; }
			public string sclientid { get; set; }
			public string sdescription { get; set; }
			public string slifeno { get; set; }
			public string snote1 { get; set; }
			public string snote2 { get; set; }
			public string stype { get; set; }
			public string updatedby { get; set; }
			public string updateddt { get; set; }
			public string version { get; set; }
		}
		public class modelParams
		{
			public string error { get; set; }
		}

		/// <summary>
		/// Set by the constructor and sent to the service as the idpengajuan query value.
		/// </summary>
		public string no_pengajuan_br;

		/// <summary>
		/// table_va stays empty until a successful response, so webviewNavigated ignores every URL
		/// before then.
		/// </summary>
		public string table_va = "";
		public string end_tag = "";

		public FormReplyTopUpPremi(string no_pengajuan, string nmpolis, string nmtertanggung, string jmldana)
		{
			InitializeComponent();

			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);

			lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

			layoutBack.IsVisible = true;

			var tapBack = new TapGestureRecognizer();
			tapBack.Tapped += (s, e) => {
				Navigation.PopModalAsync();
			};
			btnBack.GestureRecognizers.Add(tapBack);
			btnTutup.Clicked += BtnTutup_Clicked;

			no_pengajuan_br = no_pengajuan;

			// getva is async void, so the constructor returns before the data arrives. The web
			// view stays empty if the result is null or STATUS is not 200.
			getva();
		}

		/// <summary>
		/// Leaves the page the same way a successful copy does: a modal FormListEform titled "Top
		/// Up".
		/// </summary>
		private async void BtnTutup_Clicked(object sender, EventArgs e)
		{
			NavigationPage page = new NavigationPage(new FormListEform());
			page.Title = "Top Up";
			page.BarTextColor = Color.White;
			await App.PageHome.Navigation.PushModalAsync(page, true);
		}

		public async void getva()
		{
			HttpRequest request = new HttpRequest();
			// The submission id and the current user's TOKEN go in the query string. The "as" cast
			// yields null when the result is not a GetDetailPengajuan, and the null check below
			// handles that.
			var result = await request.RequestJSONObject(HttpRequest.RESTServices.topuppremi,
											 HttpRequest.METHOD.GET, "detail",
											 "idpengajuan=" + no_pengajuan_br + "&token=" + App.CurrentUser.TOKEN + "",
											 typeof(GetDetailPengajuan)) as GetDetailPengajuan;
			if (result != null)
			{
				if (result.STATUS == 200)
				{
					// i counts the rows, so even indexes (0, 2, 4…) get the colored background;
					// the first and third rows are shaded and the second is plain.
					int i = 0;
					table_va = "<table cellpadding=0 cellspacing=0 border=0 > ";
					table_va = table_va + "<tr bgcolor=#0066cc><td colspan=3><font color=white size=3><center>Nomor VA untuk Pembayaran Premi Top-Up</center></font></td></tr>";
					table_va = table_va + "<tr bgcolor=#080856><td><font color=white size=3><center>Nama Bank</center></font></td><td colspan=2><font color=white size=3><center>Nomor VA</center></font></td></tr>";
					foreach (ListVA vas in result.data.VA)
					{
						// The same encoded VA string is used both as the visible text and as the
						// href. This lets webviewNavigated match a clicked number exactly against
						// table_va.
						string bankName = WebUtility.HtmlEncode(vas.collbankname ?? "");
						string vaNumber = WebUtility.HtmlEncode(vas.vanumber ?? "");
						if (i % 2 == 0) //cek ganjil/genap
							table_va = table_va + "<tr bgcolor=#c6e2f><td><font size=2>" + bankName + "</font></td><td>&nbsp;<font size=2>" + vaNumber + "</font></td><td>&nbsp;&nbsp;&nbsp;<font size=2><a href=\"" + vaNumber + "\">Copy</a></font></td></tr>";
						else
							table_va = table_va + "<tr><td><font size=2>" + bankName + "</font></td><td>&nbsp;<font size=2>" + vaNumber + "</font></td><td>&nbsp;&nbsp;&nbsp;<font size=2><a href=\"" + vaNumber + "\">Copy</a></font></td></tr>";
						i += 1;
					}
					table_va = table_va + "</table>";
					end_tag = "<div><font color=gray size=3>Daftar dan Petunjuk pembayaran dapat dilihat pada menu Petunjuk Pembayaran</font><br/></div>" +
							  "<br/><div><font color=gray size=3>Invoice Pembayaran ini dapat dilihat pada detail eForm dan juga dikirimkan ke email Anda, silahkan periksa email Anda. Jika Email tidak ditemukan, anda dapat mencoba periksa folder SPAM pada email anda.</font><br/></div>";

					var htmlSource = new HtmlWebViewSource();
					htmlSource.Html = "<html><body style='margin:0px;padding:0px;'><div><font color=black size=5><center>Terima kasih Pengajuan Anda telah diterima, segera lakukan pembayaran melalui Virtual Account</center></font><br/></div>" +
									  "<div><font color=black size=3><center>Batas akhir pembayaran:<br/>" +
									  Convert.ToDateTime(result.data.createddt).AddDays(3).ToString("dddd, dd MMMM yyyy HH:mm") +
									  "</center></font></div><div><font color=gray size=3><center>(Nomor pembayaran aktif sampai 3 hari dari pengajuan)</center></font><br/></div><br/>" +
									  "<div>" + table_va + "</div><br/>" +
									  end_tag +
									  "<br/></body></html>";
					viewKontent.Source = htmlSource;
				}
			}
		}
		public async void webviewNavigated(object sender, WebNavigatedEventArgs e)
		{
			// The URL is split at every 't' and only the second piece is used, with its first
			// character dropped. For example, pieces "ab" and ":12345" yield "12345", and any
			// later 't' cuts the number short.
			var get_url = e.Url.Split(new Char[] { 't' });
			// Ignored when the URL holds no 't', the second piece is empty, or the piece is not one of the VA links.
			if (get_url.Length < 2 || get_url[1].Length == 0)
				return;
			int count = get_url[1].Length;
			var get_vanumber = get_url[1].Substring(1, count - 1);
			// Only a value that appears as an exact href in the rendered table is copied, so the
			// initial load and other navigations do nothing.
			if (get_vanumber.Length == 0 || !table_va.Contains("href=\"" + get_vanumber + "\""))
				return;

			var hasText = Clipboard.HasText;
			// The VA number is copied to the clipboard first; then FormListEform is pushed as a
			// modal titled "Top Up".
			await Clipboard.SetTextAsync(get_vanumber);

			NavigationPage page = new NavigationPage(new FormListEform());
			page.Title = "Top Up";
			page.BarTextColor = Color.White;
			await App.PageHome.Navigation.PushModalAsync(page, true);
		}
	}
}
