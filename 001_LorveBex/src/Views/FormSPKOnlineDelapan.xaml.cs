/*
 * Shows one section of an agency agreement as fixed HTML in a web view, with a checkbox the agent
 * must tick before moving on. The constructor sets up the page, loads the HTML, wires the submit
 * button and starts cek, which reads the stored consent for section 8 from the User service and
 * sets the checkbox from it. On submit, a ticked box is saved through SetujuSPK with bagian=8, and
 * only a reply of "1" opens the next section, FormSPKOnlineSembilan, as a modal page. The back
 * control pops this modal page.
 */
using LorveBex.Models;
using EAF.Utils;
using System;
using Xamarin.Forms;

namespace LorveBex.Views
{
	public partial class FormSPKOnlineDelapan : ContentPage
	{
		/// <summary>
		/// Public title text, assigned in the constructor.
		/// </summary>
		public String judul;

		public FormSPKOnlineDelapan()
		{
			InitializeComponent();

			// The page draws its own header and back control, so the navigation bar and its back
			// button are turned off.
			NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

			// Header size scales with App.PixelRatioTextSize; for example, a ratio of 1.5 gives a
			// 30-point font.
			lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
			layoutBack.IsVisible = true;

            // Tapping the custom back control pops this page off the modal stack it was pushed
            // onto.
            var tapBack = new TapGestureRecognizer();
            tapBack.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapBack);

			// The web view fills all the space left in its layout, so the long agreement text
			// scrolls inside it.
			viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
			viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;

			judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";
			// The first row has no number and carries on a clause from before. After it come items
			// 10 to 14, then the heading for article 9 and its items 1 to 5.
			HtmlWebViewSource html = new HtmlWebViewSource();
			html.Html = "<html><body style='margin:0px;padding:0px;text-align:justify;'>" +
				"<div><table>" +
				"<tr><td valign=top>&nbsp;&nbsp;</td><td align=justify valign=top><i>Anty-Money Laundering Principles</i>) termasuk dan tidak terbatas kepada meneliti dengan seksama segala permohonan, profile, keterangan, informasi dan data-data dari calon Nasabah (pemegang polis), tertanggung, dan tertanggung tambahan (bila ada) untuk memastikan bahwa profile, keterangan, informasi dan data-data dari calon nasabah adalah benar, lengkap, dan akurat.</td></tr>" +
				"<tr><td valign=top>10.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> wajib menyaksikan sendiri penanda tanganan SPAJ yang dilakukan oleh Nasabah.</td></tr>" +
				"<tr><td valign=top>11.&nbsp;</td><td align=justify><strong>Agen</strong> wajib mengikuti semua bentuk training/pelatihan yang diwajibkan <strong>Perusahaan</strong>.</td></tr>" +
				"<tr><td valign=top>12.&nbsp;</td><td align=justify><strong>Agen</strong> wajib mengikuti semua jadwal meeting/rapat yang apabila diundang oleh <strong>Perusahaan</strong>.</td></tr>" +
				"</tr><tr><td valign=top>13.&nbsp;</td><td align=justify><strong>Agen</strong> wajib berpartisipasi dalam menjaga tata tertib, keselarasan serta keharmonisan hubungan antaraAgen dan <strong>Perusahaan</strong></td></tr>" +
				"<tr><td valign=top>14.&nbsp;</td><td align=justify><strong>Agen</strong> wajib mengembalikan atau membayarkan kembali kepada " +
				"<strong>Perusahaan</strong> seperti namun tidak terbatas pada penghargaan, produksi, komisi, atau bonus yang telah diterima dan/atau belum diterima/dibayarkan, " +
				"apabila <strong>Perusahaan</strong> membatalkan polis karena alasan-alasan yang ditentukan oleh <strong>Perusahaan</strong> sesuai dengan ketentuan yang berlaku di " +
				"<strong>Perusahaan</strong>.</td></tr>" +
				"</table>" +
				"<div><p align=center><strong>PASAL 9<br>" +
				"BATAS KEWENANGAN AGEN</strong></p></div>" +
				"<table>" +
				"<tr><td valign=top>&nbsp;1.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> dilarang untuk melakukan negosiasi, mengikatkan diri kedalam perjanjian " +
				"untuk dan atas nama <strong>Perusahaan</strong>, dan oleh karena itu <strong>Perusahaan</strong> " +
				"tidak akan terikat oleh perjanjian apapun yang dibuat oleh " +
				"<strong>Agen</strong>. Namun demikian, ketentuan dalam pasal ini tidak mempengaruhi atau mengurangi hak <strong>Agen</strong> untuk " +
				"memasarkan atau menjual produk asuransi dan/atau anuitas dengan " +
				"tujuan untuk mewujudkan Perjanjian Keagenan i antara " +
				"<strong>Perusahaan</strong> dengan <strong>Agen</strong>.</td></tr>" +
				"<tr><td valign=top>&nbsp;2.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> tidak mempunyai kewenangan untuk membuat, mengubah atau membatalkan " +
				"perjanjian apapun, atau menghapuskan atau menimbulkan kewajiban atau " +
				"hutang atau piutang <strong>Perusahaan</strong>; atau menerima uang yang menjadi atau akan menjadi jatuh tempo kepada " +
				"<strong>Perusahaan</strong>, kecuali atas dasar tanda terima premi yang telah ditandatangani oleh pejabat berwenang yang ditunjuk " +
				"<strong>Perusahaan</strong> untuk ditagihkan oleh <strong>Agen</strong> " +
				"apabila telah mematuhi syarat dan ketentuan yang tercantum dalam tanda terima tersebut. " +
				"<strong>Agen</strong> tidak berwenang untuk mengkredit atau memotong " +
				"premi yang belum secara sah diterima menurut Perjanjian dan instruksi " +
				"Perusahaan. Kewenangan <strong>Agen</strong> hanya sebatas yang telah dinyatakan secara tegas dalam Perjanjian Keagenan ini.</td></tr>" +
				"<tr><td valign=top>&nbsp;3.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> dilarang untuk menerima, menggunakan, memanfaatkan uang dan/atau barang-barang dan/atau jaminan yang diterima oleh <strong>Agen</strong> " +
				"untuk dan atas nama " +
				"<strong>Perusahaan</strong>.</td></tr>" +
				"<tr><td valign=top>&nbsp;4.&nbsp;</td><td align=justify valign=top>Apabila <strong>Agen</strong> menerima uang dan/atau barang-barang jaminan sebagaimana dimaksud pada ayat (3) di atas, maka dalam jangka waktu 1x24 jam sejak uang dan/atau barang-barang dan/atau jaminan tersebut diterima wajib diserahkan kepada <strong>Perusahaan</strong>.</td></tr>" +
				"<tr><td valign=top>&nbsp;5.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> hanya mewakili <strong>Perusahaan</strong>, seluruh SPAJ yang diterima oleh Agen untuk Asuransi Jiwa harus diserahkan kepada <strong>Perusahaan</strong>. <strong>Perusahaan</strong> berhak menolak atau tidak menyetujui pengajuan tersebut.</td></tr>" +
				"</table></body></html>";

			// Assigning Source makes the web view render the HTML string.
			viewKontent.Source = html;

			btnSubmit.Clicked += BtnSubmit_Clicked;
			// cek is async void and is not awaited, so the constructor returns at once and the
			// checkbox may change after the page is already showing.
			cek();
		}
		/// <summary>
		/// Asks CekSetujuSPK for the current user and casts the reply to SPKOnline. A null result,
		/// whether from a failed request or a reply of another type, leaves the checkbox as it was.
		/// </summary>
		public async void cek()
		{
			HttpRequest http = new HttpRequest();
			SPKOnline result = await http.RequestJSONObject(HttpRequest.RESTServices.User,
				HttpRequest.METHOD.GET,
				"CekSetujuSPK",
				string.Format("UserId={0}",
					App.CurrentUser.USERID
				),
				typeof(SPKOnline)
			) as SPKOnline;
			if (result != null)
			{
				// Only a setuju_8 value of exactly 1 ticks the box; 0 or any other number clears
				// it.
				if (result.setuju_8 == 1)
				{
					chk1.Checked = true;
				}
				else
				{
					chk1.Checked = false;
				}
			}
		}

		/// <summary>
		/// The section number 8 sent here is the same section that cek reads back through setuju_8.
		/// </summary>
		async void BtnSubmit_Clicked(object sender, EventArgs e)
		{
			if (chk1.Checked)
			{
				HttpRequest http = new HttpRequest();
				// Consent is recorded before the next section opens. Navigation goes ahead
				// only when the request returns "1".
				var result = await http.RequestJSONObject(HttpRequest.RESTServices.User,
					HttpRequest.METHOD.GET, "SetujuSPK",
					string.Format("UserId={0}&bagian={1}", App.CurrentUser.USERID, 8),
					typeof(string));
				// Any reply other than the string "1", including null, shows the alert and returns
				// before the wait dialog appears, so the user stays on this section.
				if ((result as string) != "1")
				{
					await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
					return;
				}
				// The next section is wrapped in a new NavigationPage and pushed through
				// App.PageHome's navigation. The wait dialog stays up until that push completes.
				App.PageHome.ShowDialog("", "Harap tunggu sebentar");
				Page page = new FormSPKOnlineSembilan();
				var navigationPage = new NavigationPage(page);
				await App.PageHome.Navigation.PushModalAsync(navigationPage, true);
				App.PageHome.HideDialog();
			}
			else
			{
				// An unticked box never reaches the server; the user just gets this alert.
				await DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
			}
		}
	}
}
