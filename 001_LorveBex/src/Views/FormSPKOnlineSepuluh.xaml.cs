/*
 * Shows one fixed part of an agency agreement (clauses 6 to 13.4) in a web view and records that
 * the user accepts it. The constructor builds the page, loads the HTML and starts cek. cek asks
 * the server whether part 10 was already accepted and sets chk1 to match. BtnSubmit_Clicked
 * requires chk1 to be ticked, reports acceptance of part 10, and only on a "1" reply pushes
 * FormSPKOnlineSebelas as the next modal page over App.PageHome. The number 10 must match between
 * the setuju_10 field read in cek and the bagian value sent on submit.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using EAF.Utils;


namespace LorveBex.Views{
	public partial class FormSPKOnlineSepuluh : ContentPage{
		public string judul;
		public FormSPKOnlineSepuluh(){
			InitializeComponent();
			NavigationPage.SetBackButtonTitle(this, "");
			// With the navigation bar hidden, the btnBack tap set up below is the only way back
			// that this page shows.
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);

			// The base size of 20 is scaled by the device text ratio, so a ratio of 1.5 gives a
			// header font size of 30.
			lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

			layoutBack.IsVisible = true;

			TapGestureRecognizer btnBackTapped = new TapGestureRecognizer();
			btnBackTapped.Tapped += (s, e) => {
				// The pop is not awaited, so the tap handler returns at once. It removes whichever
				// page is topmost on the modal stack.
				Navigation.PopModalAsync();
			};
			btnBack.GestureRecognizers.Add(btnBackTapped);

			// Filling both directions gives the web view all the space left in its layout, so the
			// HTML is not squeezed to a minimal size.
			viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
			viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;

			judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";

			HtmlWebViewSource source = new Xamarin.Forms.HtmlWebViewSource();
			// The clause numbers sit in their own table cells, and nested tables hold sub-clauses
			// such as 13.1, so the justified text lines up beside each number.
			source.Html = "<html><body style='margin:0px;padding:0px;text-align:justify;'><table><tr><td valign=top>&nbsp;6.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> dilarang membuat perjanjian atau memberikan janji/pernyataan/kesediaan dengan mengatasnamakan <strong>Perusahaan</strong>, membujuk pemegang polis atau <strong>Perusahaan</strong> lain agar mau membeli polis baru atau mengubah, mengganti, membatalkan (<i>lapse</i>), atau menyerahkan/menebus polis yang sudah ada (<i>surrender</i>), mengurangi apapun dari ketentuan-ketentuan yang telah ditetapkan oleh <strong>Perusahaan</strong>, kecuali bila ada ijin dan pernyataan tertulis dari <strong>Perusahaan</strong>.</td></tr><tr><td valign=top>&nbsp;7.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> dilarang menandatangani/bertindak seolah-olah sebagai saksi, kecuali jika <strong>Agen</strong> menyaksikan sendiri pada waktu Nasabah menandatangani SPAJ atau dokumen-dokumen resmi lainnya.</td></tr><tr><td valign=top>&nbsp;8.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> dilarang menahan polis Nasabah dalam penguasaan <strong>Agen</strong> untuk disimpan ataupun untuk tujuan lain, membujuk atau menggerakkan Nasabah untuk melakukan transaksi atas polis Nasabah bagi kepentingan <strong>Agen</strong> atau tindakan-tindakan lain yang dapat digolongkan sebagai penyalahgunaan polis Nasabah bagi kepentingan <strong>Agen</strong>.</td></tr><tr><td valign=top>&nbsp;9.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> dilarang melakukan tindakan apapun yang seolah-olah dilakukan oleh atau untuk kepentingan Nasabah, yang secara langsung maupun tidak langsung menguntungkan <strong>Agen</strong>.</td></tr><tr><td valign=top>10.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> dilarang memberikan informasi mengenai data-data polis baik diminta maupun tidak kepada sesama agen dan/atau kepada pihak lain, kecuali diminta oleh <strong>Perusahaan</strong>.</td></tr><tr><td valign=top>11.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> dilarang menggunakan Fasilitas <strong>Perusahaan</strong> untuk kepentingan pribadi.</td></tr><tr><td valign=top>12.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> dilarang memakai, memiliki dan/atau dengan cara apapun menghilangkan/melenyapkan uang/harta benda atau barang-barang milik <strong>Perusahaan</strong>, akan tetapi akan segera melaporkan dan menyerahkan kepada <strong>Perusahaan</strong> semua uang atau barang-barang yang dikuasai olehnya. Terhadap barang-barang dalam penguasaan <strong>Agen</strong> yang hilang, <strong>Perusahaan</strong> berhak untuk meminta penggantian atau pertanggungjawaban <strong>Agen</strong>.</td></tr><tr><td valign=top>13.&nbsp;</td><td align=justify>Selama Perjanjian Keagenan berlaku atau setelah Perjanjian Keagenan berakhir,<strong>Agen</strong> dilarang untuk :<br><table><tr><td>13.1.&nbsp;</td><td align=justify>Melakukan <i>Churning</i> atau <i>Twisting</i>;</td></tr><tr><td>13.2.&nbsp;</td><td align=justify>Membayarkan atau memberikan atau menawarkan potongan premi sebagai bujukan terhadap seseorang untuk membeli produk asuransi;</td></tr><tr><td valign=top>13.3.&nbsp;</td><td align=justify>Membujuk, baik secara langsung maupun tidak langsung kepada <strong>Agen</strong> lainnya untuk menghentikan kerjasama dengan <strong>Perusahaan</strong> atau mengakhiri Perjanjian Keagenan;</td></tr><tr><td valign=top>13.4.&nbsp;</td><td align=justify>Menerbitkan atau menyebabkan diterbitkannya iklan apapun mengenai <strong>Perusahaan</strong> di media cetak atau media tertulis atau media elektronik tanpa mendapatkan ijin tertulis terlebih dahulu dari <strong>Perusahaan</strong>. <strong>Agen</strong> juga dilarang untuk membagikan, mendistribusikan atau menyebabkan diterbitkannya atau diidistribusikannya surat edaran atau tulisan, atau menyebabkan dituliskannya suatu berita di surat kabar, majalah, publikasi, media lain atau kepada pihak yang </td></tr></table></td></tr></table></body></html>";
			viewKontent.Source = source;

			btnSubmit.Clicked += BtnSubmit_Clicked;

			// cek is async void and is not awaited, so the constructor returns before the server
			// replies and chk1 keeps its initial state until then.
			cek();
		}

		/// <summary>
		/// Only setuju_10 equal to 1 ticks the box, and any other value clears it. If the reply is
		/// not an SPKOnline object, the as cast gives null and chk1 is left untouched.
		/// </summary>
		public async void cek(){
			HttpRequest httpReq = new HttpRequest();
			SPKOnline spk = await httpReq.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "CekSetujuSPK",
														   string.Format("UserId={0}",
														  			    App.CurrentUser.USERID),
			                                               typeof(SPKOnline)) as SPKOnline;
			if(spk != null){
				if(spk.setuju_10 == 1){
					chk1.Checked = true;
				} else{
					chk1.Checked = false;
				}
			}
		}

		/// <summary>
		/// The server is contacted only when chk1 is ticked, and the next part opens only after the
		/// server accepts the agreement.
		/// </summary>
		private async void BtnSubmit_Clicked(object sender, EventArgs e){
			if(chk1.Checked){
				HttpRequest httpReq = new HttpRequest();
				// The next section opens only when the agreement call returns "1".
				var result = await httpReq.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "SetujuSPK",
														   string.Format("UserId={0}&bagian={1}",
														  			    App.CurrentUser.USERID, 10),
			                                               typeof(string));
				// A null or non-string result also fails here, because the as cast yields null.
				// Any unexpected reply therefore keeps the user on this page.
				if((result as string) != "1"){
					await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
					return;
				}
				// The wait dialog belongs to App.PageHome, not to this page. It is hidden only
				// after the push finishes, and the new form goes onto PageHome's modal stack
				// inside its own NavigationPage.
				App.PageHome.ShowDialog("", "Harap tunggu sebentar");
				var form_product = new NavigationPage(new FormSPKOnlineSebelas());
				await App.PageHome.Navigation.PushModalAsync(form_product, true);
				App.PageHome.HideDialog();
			} else{
				// No request is sent while the box is unticked, and the user stays on this part.
				await DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
			}
		}
	}
}
