/*
 * Builds a life-insurance agency agreement for one agent as a single HTML string and shows it in
 * the page's web view whenever the page's binding context changes. The bound
 * TablePengkinianDataAgen record supplies the agent's name, identity number, address parts, agent
 * code and submission date. The birthplace and birth date come from a profile request to the user
 * REST service, made with the current user's token. Each per-agent value is cut past a fixed
 * number of leading characters, HTML-encoded by HtmlText and spliced into otherwise static markup,
 * and the finished document goes to viewKontent in one assignment at the end.
 */
using LorveBex.Utils.Tables;
using System;
using System.Net;
using Xamarin.Forms;

namespace LorveBex.Views
{
	public partial class FormSPKOnlineShow : ContentPage
	{
		/// <summary>
		/// Turns any value into text that can sit safely between tags. WebUtility.HtmlEncode
		/// escapes characters such as &lt;, &gt;, &amp; and quotes, so an address holding "A &amp;
		/// B" enters the markup as "A &amp;amp; B" and is shown literally rather than parsed as
		/// markup. The parameter is object so that non-string fields can be passed without a cast;
		/// their ToString result is what gets encoded. A null value returns null, and C# string
		/// concatenation in the callers treats that null as empty text, so a missing field leaves a
		/// blank between its separators instead of throwing.
		/// </summary>
		private static string HtmlText(object value)
		{
			return value == null ? null : WebUtility.HtmlEncode(value.ToString());
		}

		/// <summary>
		/// Runs each time the page's BindingContext is set or replaced. It is async void because
		/// the override has to keep the void signature while awaiting the profile request. As a
		/// result, the agreement is assembled and shown only after that request completes, and
		/// until then the web view keeps whatever source it already had. If the context changes
		/// again before an earlier run finishes, each run still ends by assigning its own source,
		/// so whichever run completes last decides what is displayed.
		/// </summary>
		protected override async void OnBindingContextChanged()
		{
			// Keeps the base class behaviour, which includes raising the BindingContextChanged
			// event, before any of the page-specific work starts.
			base.OnBindingContextChanged();

			// The as cast yields null when the context is null or of another type. Every per-agent
			// row below dereferences news without checking it, so this page expects to be bound to
			// a TablePengkinianDataAgen. With any other context, the first Substring call throws
			// NullReferenceException, and by that point the profile request has already run.
			TablePengkinianDataAgen news = BindingContext as TablePengkinianDataAgen;

			// judul is assigned before the first await, so it is set synchronously as soon as the
			// context changes rather than after the network round trip.
			judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";

			// The birth fields start as empty strings rather than null. When no profile arrives,
			// the two birth rows still render, showing only the separators as ", ,", because
			// encoding an empty string gives an empty string.
			string tmp_lhr = "";
			string tgl_lhr = "";
			EAF.Utils.HttpRequest req = new EAF.Utils.HttpRequest();
			// Sends a GET to the "profile" endpoint of the User service, passing a "Token=" string
			// built from App.CurrentUser.TOKEN, so App.CurrentUser must already be set when the
			// page is bound. The format string has only the {0} placeholder, so the trailing
			// empty-string argument does not appear in the output. The result is cast with as, so
			// a response that is not a ProfileBinding is treated exactly like a null return. The
			// birth details therefore describe the signed-in user's profile, not anything stored
			// in the bound record.
			Models.ProfileBinding profile = await req.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "profile", String.Format("Token={0}", App.CurrentUser.TOKEN, ""), typeof(Models.ProfileBinding)) as Models.ProfileBinding;
			// With a null profile both birth fields stay empty, and the rest of the agreement is
			// still built and shown. The document is never held back for lack of profile data.
			if (profile != null)
			{
				tmp_lhr = profile.TEMPATLAHIR;
				// Produces a two-digit day, a two-digit month and a four-digit year, so the
				// seventh day of the third month prints as "07/03/" followed by the year. In .NET
				// custom date formats the "/" is replaced by the current culture's date separator,
				// so a culture using a different separator changes what the agent sees.
				tgl_lhr = profile.TANGGALLAHIR.ToString("dd/MM/yyyy");
			}


			// A single HtmlWebViewSource holds the whole document. Its Html string grows append by
			// append below and is handed to the web view only once, at the end, so the view never
			// shows a partly built agreement.
			var htmlSource = new HtmlWebViewSource();
			// This is the only plain assignment to Html, and every later line appends with +=.
			// Moving this line below an append would discard the text before it, and turning it
			// into an append would keep stale content. It opens html and body with zero margin and
			// padding and justified text; the final append is what closes body and html. The
			// agreement number after "No.:" is a fixed underline, not a value read from any field.
			htmlSource.Html = @"<html><body style='margin:0px;padding:0px;text-align:justify;'><div><p align=center><font size=2><strong>PERJANJIAN KEAGENAN ASURANSI JIWA<br/>(PERJANJIAN KEAGENAN)<br/></strong> No.: ___________________________________</font></p></div>";
			// Body text here and throughout uses <font size=1>, the smallest of the legacy HTML
			// font sizes, so the long agreement is rendered in small print.
			htmlSource.Html += "<font size=1><div><p align=justify>Telah ditandatangani suatu Perjanjian Keagenan oleh dan antara :</p></div></font>";
			// The two parties are laid out as a two-column table: a narrow cell for the roman
			// numeral and a wide justified cell for the party text. The same pattern, a marker
			// cell followed by a body cell, is reused for every numbered and lettered list in the
			// agreement.
			htmlSource.Html += "<div><table>";
			// valign=top pins the marker to the first line of a paragraph that wraps over several
			// lines. Non-breaking spaces pad the marker because ordinary spaces next to it would
			// collapse in HTML.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;I.&nbsp;</td>";
			htmlSource.Html += "<td align=justify><font size=1><strong>CONTOH PROTEKSI SENTOSA</strong>, suatu perseroan terbatas yang didirikan dan tunduk pada hukum Negara Republik Indonesia, berkedudukan dan berkantor pusat di Jakarta, beralamat di Gedung Contoh Lantai 1, Jln. Contoh No. 1, Jakarta 10000, dalam hal ini diwakili oleh Direksi Perusahaan dan sah bertindak untuk dan atas nama perseroan sebagaimana dimaksud dalam Anggaran Dasar Perseroan selanjutnya disebut dengan “<strong>Perusahaan</strong>”.</font></td></tr>";
			htmlSource.Html += "<tr><td>&nbsp;&nbsp;</td><td>&nbsp;</td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;II.&nbsp;</font></td>";
			htmlSource.Html += "<td align=justify><font size=1>";
			// Party II's identity details go in an inner table without cell padding or spacing.
			// Each row has three cells: a label, a colon, and the value. Keeping the colon in its
			// own cell lines all colons up in one column whatever the label length. Because this
			// table sits inside party II's body cell, it is indented under the numeral "II.".
			htmlSource.Html += "<table cellpadding=0 cellspacing=0>";
			// Drops the first 12 characters of NAMAAGEN and encodes the rest; Substring(12, Length
			// - 12) keeps exactly the tail from index 12. For a 20-character value it keeps the
			// characters at indices 12 to 19, which is 8 characters. NAMAAGEN must be non-null and
			// at least 12 characters long: a shorter value makes Length - 12 negative and
			// Substring throws ArgumentOutOfRangeException, while exactly 12 characters gives an
			// empty name. The appendix statement repeats this expression, so any change to the cut
			// must be made in both places.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;Nama&nbsp;</font></td><td><font size=1>&nbsp;:&nbsp;</font></td><td><font size=1>" + HtmlText(news.NAMAAGEN.Substring(12, news.NAMAAGEN.Length - 12)) + ",</font></td></tr>";
			// Birthplace and birth date come from the profile fetched above, not from the bound
			// record. They are joined by ", " and followed by a comma, so without a profile this
			// row shows only ", ,".
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;Tempat dan tanggal lahir&nbsp;</font></td><td><font size=1>&nbsp;:&nbsp;</font></td><td><font size=1>" + HtmlText(tmp_lhr) + ", " + HtmlText(tgl_lhr) + ",</font></td></tr>";
			// NIK is cut after its first 9 characters rather than 12. A 20-character value keeps
			// its last 11 characters. Fewer than 9 characters makes Substring throw, and exactly 9
			// prints an empty identity number followed by the trailing comma.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;No. Induk Kependudukan (NIK)&nbsp;</font></td><td><font size=1>&nbsp;:&nbsp;</font></td><td><font size=1>" + HtmlText(news.NIK.Substring(9, news.NIK.Length - 9)) + ",</font></td></tr>";
			// ALAMAT uses the same 9-character cut as NIK and the same length precondition. Unlike
			// the rows above, this row has no trailing comma because the address continues in the
			// next two rows.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;Alamat&nbsp;</font></td><td><font size=1>&nbsp;:&nbsp;</font></td><td><font size=1>" + HtmlText(news.ALAMAT.Substring(9, news.ALAMAT.Length - 9)) + "</font></td></tr>";
			// The address continuation rows leave the label cell blank but still print the colon
			// cell, which keeps their values aligned under the street address. RT, RW, KELURAHAN
			// and KECAMATAN are printed whole, with no prefix cut. Each goes through HtmlText, so
			// a null part leaves an empty slot between the ", " separators; a missing RW, for
			// example, shows as two commas in a row.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;&nbsp;</font></td><td><font size=1>&nbsp;:&nbsp;</font></td><td><font size=1>" + HtmlText(news.RT) + ", " + HtmlText(news.RW) + ", " + HtmlText(news.KELURAHAN) + ", " + HtmlText(news.KECAMATAN) + "</font></td></tr>";
			// The regency or city, province and postcode are printed whole in the same way.
			// Because HtmlText takes object, this row works whether KODEPOS holds text or a
			// number.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;&nbsp;</font></td><td><font size=1>&nbsp;:&nbsp;</font></td><td><font size=1>" + HtmlText(news.KAB_KOTA) + ", " + HtmlText(news.PROVINSI) + ", " + HtmlText(news.KODEPOS) + "</font></td></tr>";
			// KODEAGEN gets the same 12-character cut and length precondition as NAMAAGEN. The
			// agent code appears only in this party block; the appendix statement has no
			// agent-code row.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;Kode Agen <strong>Perusahaan</strong>&nbsp;</font></td><td><font size=1>&nbsp;:&nbsp;</font></td><td><font size=1>" + HtmlText(news.KODEAGEN.Substring(12, news.KODEAGEN.Length - 12)) + "</font></td></tr>";
			// colspan=3 lets the closing clause span the label, colon and value columns, so it
			// reads as one sentence beneath the details instead of being squeezed into the label
			// column.
			htmlSource.Html += "<tr><td colspan=3 valign=top><font size=1>&nbsp;dalam hal ini bertindak untuk diri sendiri, untuk selanjutnya disebut dengan “<strong>Agen</strong>“.&nbsp;</font></td></tr>";
			// Closes, in reverse order of opening, the details table, party II's font and body
			// cell, and finally the outer party table together with its div.
			htmlSource.Html += "</table>";
			htmlSource.Html += "</font></td></tr>";
			htmlSource.Html += "</table></div>";

			// A static paragraph declaring that both parties accept the agreement in electronic
			// form. It uses the same bold role words that the two party clauses define.
			htmlSource.Html += "<div><p align=justify><font size=1><strong>Perusahaan</strong> dan <strong>Agen</strong> telah menyetujui Perjanjian Keagenan ini yang diterbitkan dan / atau dibuat secara elektronik. </font></p></div>";

			// A static paragraph introducing the collective terms for the parties and the bold
			// short name of the agreement that the articles below rely on.
			htmlSource.Html += "<div><p align=justify><font size=1><strong>Perusahaan</strong> dan <strong>Agen</strong>, masing disebut <strong>PIHAK</strong> atau Pihak, dan secara bersama disebut <strong>PARA PIHAK</strong> atau Para Pihak,dengan  menandatangi Perjanjian Keagenan ini dan penuh tanggung jawab telah memahami isi dan maksud, saling setuju serta sepakat bahwa Perjanjian Keagenan adalah Perjanjian Keagenan Asuransi Jiwa, berikut segenap perubahan, tambahan, pembaharuan atau perbaikannya dikemudian hari, selanjutnya disebut dengan “<strong>Perjanjian Keagenan</strong>”, dengan uraian, syarat-syarat dan ketentuan-ketentuan sebagaimana tercantum dalam Perjanjian Keagenan ini.</font></p></div>";

			// The validity sentence is split across two appends so that the submission date can be
			// inserted after the colon. This append deliberately leaves its font, paragraph and
			// div open.
			htmlSource.Html += "<div><p align=justify><font size=1><strong>Perjanjian Keagenan</strong> ini berlaku dalam jangka waktu 5 (lima) tahun sejak tanggal: ";
			// TGLPENGAJUAN loses its first 20 characters and the rest is printed as stored, so the
			// date appears in whatever format the stored text uses rather than being reformatted.
			// It must be at least 20 characters long or Substring throws. With exactly 20
			// characters, nothing follows the colon. The tags left open by the previous append are
			// closed here.
			htmlSource.Html += HtmlText(news.TGLPENGAJUAN.Substring(20, news.TGLPENGAJUAN.Length - 20)) + " </font></p></div>";

			// The effectiveness conditions are a dash-marked two-row table nested in a div. The
			// closing append ends the table, font, paragraph and div and adds a line break, which
			// separates this preamble from Article 1.
			htmlSource.Html += "<div><font size=1><strong>Perjanjian Keagenan</strong> akan dievaluasi setiap tahun dan mulai berlaku efektif sejak:";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;-&nbsp;</font></td><td align=justify><font size=1>disetujui <strong>PARA PIHAK</strong> dan agen telah memiliki lisensi keagenan yang sah, atau </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;-&nbsp;</font></td><td align=justify><font size=1>disetujui <strong>PARA PIHAK</strong> tanggal <strong>AGEN</strong> dinyatakan lulus ujian sertifikasi keagenan yang diselenggarakan oleh AAJI atau AASI dan mendapatkan nomor lisensi;</font></td></tr>";
			htmlSource.Html += "</table></font></p></div><br />";

			// Each of the 25 articles starts with its own centred bold heading div reading "PASAL"
			// and the article number, and Article 1's heading also carries the agreement title.
			// The numbers are literal text, and several clauses refer to other articles by number,
			// so inserting, removing or renumbering an article means updating those references by
			// hand.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PERJANJIAN KEAGENAN<br />PASAL 1</strong></font></p></div>";
			// Article 1 defines the terms used in the rest of the agreement. Its list items are
			// rows of a table opened inside the introductory paragraph's font tag.
			htmlSource.Html += "<div><p align=justify><font size=1>Dalam <strong>Perjanjian Keagenan</strong> ini, dengan mengacu kepada peraturan dan perundang-undangan di bidang perasuransian, yang dimaksud dengan:";
			htmlSource.Html += "<table>";
			// List numbers are typed into each marker cell instead of being generated with an
			// <ol>. Adding or removing a definition therefore means renumbering every following
			// row by hand, here and in every other list.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1><strong>AAJI</strong> adalah Asosiasi Asuransi Jiwa Indonesia.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1><strong>AASI</strong> adalah Asosiasi Asuransi Syariah Indonesia.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> adalah Agen Asuransi atau pihak yang memasarkan Produk Asuransi Perusahaan bertindak untuk dan atas nama Perusahaan untuk mewakili Perusahaan dalam memasarkan produk Perusahaan sesuai profesi lisensi keagenan yang dimilikinya.</font></td></tr>";
			// Definition 4 names the practice and ethics code that later articles abbreviate in
			// their own text, so the definition and the abbreviation have to stay consistent
			// across the articles.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;4.&nbsp;</font></td><td align=justify><font size=1><strong>Standar Praktik dan Kode Etik (SPKE) Agen Asuransi Jiwa</strong>  adalah Kode Etik Agen Asuransi Jiwa yang dikeluarkan oleh AAJI dan merupakan bagian yang tidak terpisahkan dari Perjanjian Keagenan.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;5.&nbsp;</font></td><td align=justify><font size=1><strong>Perusahaan Asuransi Jiwa</strong> adalah perusahaan asuransi yang menyelenggarakan usaha asuransi jiwa sebagaimana dimaksud dalam Undang Undang No. 40 tahun 2014 tentang Perasuransian beserta peraturan pelaksanaannya.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;6.&nbsp;</font></td><td align=justify><font size=1><strong>Quick Start Training (QST)</strong> adalah basic training paling tidak yaitu profil perusahaan, konsep dasar asuransi jiwa, kompensasi, produk, kode etik, dan tata kelola perusahaan yang baik, yang diberikan oleh Perusahaan kepada Agen yang telah memenuhi syarat.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;7.&nbsp;</font></td><td align=justify><font size=1><strong>Pernyataan dan Persetujuan Agen</strong> adalah sebagai bukti pernyataan yang ditandatangani oleh <strong>Agen</strong> yang menyatakan telah membaca dan menyetujui Perjanjian Keagenan dan merupakan bagian yang tidak terpisahkan dari Perjanjian Keagenan.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;8.&nbsp;</font></td><td align=justify><font size=1><strong>Produk Asuransi</strong> atau <strong>Produk</strong> adalah program Perusahaan yang menjanjikan perlindungan terhadap 1 (satu) jenis atau lebih risiko yang dapat diasuransikan yang timbul dari suatu peristiwa yang tidak pasti dengan memberikan penggantian sebagaimana diatur dalam Polis sesuai peraturan dan perundang-undangan dalam bidang perasuransian</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;9.&nbsp;</font></td><td align=justify><font size=1><strong>Polis</strong> adalah akta perjanjian asuransi atau dokumen lain yang dipersamakan dengan akta perjanjian asuransi, serta dokumen lain yang merupakan satu kesatuan yang tidak terpisahkan dengan perjanjian asuransi, yang dibuat secara tertulis dan memuat perjanjian antara pihak Perusahaan dan pemegang polis.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;10.&nbsp;</font></td><td align=justify><font size=1><strong>Premi</strong> adalah sejumlah uang yang ditetapkan oleh Perusahaan dan disetujui oleh pemegang polis untuk dibayarkan berdasarkan perjanjian asuransi untuk memperoleh manfaat.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;11.&nbsp;</font></td><td align=justify><font size=1><strong>Kontribusi</strong> adalah sejumlah uang yang ditetapkan oleh Perusahaan dan disetujui oleh pemegang polis untuk dibayarkan berdasarkan perjanjian asuransi syariah untuk memperoleh manfaat dari dana tabarru’ dan/atau dana investasi peserta dan untuk membayar biaya pengelolaan atau untuk memperoleh manfaat berdasarkan prinsip syariah.</font></td></tr>";
			// The foreign terms in definitions 12 to 14 are wrapped in <i>, while later articles
			// use <em> for the same kind of word. Both render as italics, so the difference is
			// only in the markup.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;12.&nbsp;</font></td><td align=justify><font size=1><strong><i>Churning</i></strong> adalah tindakan Agen yang membujuk dan/atau mempengaruhi pemegang polis Perusahaan untuk mengubah atau mengganti Polis Asuransi yang ada dengan Polis Asuransi yang baru dari Perusahaan, dan/atau membeli Polis Asuransi baru Perusahaan dengan menggunakan dana yang berasal dari Polis Asuransi dari Perusahaan yang masih aktif tanpa penjelasan terlebih dahulu kepada pemegang polis mengenai kerugian yang dapat diderita oleh pemegang polis akibat perubahan/penggantian tersebut.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;13.&nbsp;</font></td><td align=justify><font size=1><strong><i>Pooling</i></strong> adalah tindakan Agen atau pihak yang memasarkan produk asuransi dengan cara mengalihkan hasil penjualan Produk Asuransi Perusahaan yang telah dilakukan kepada pihak lainnya.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;14.&nbsp;</font></td><td align=justify><font size=1><strong><i>Twisting</i></strong> adalah tindakan Agen atau pihak yang memasarkan produk asuransi dengan cara membujuk dan/atau mempengaruhi pemegang polis untuk mengubah spesifikasi Polis Asuransi Perusahaan atau mengganti Polis Asuransi Perusahaan dengan Polis Asuransi yang baru pada Perusahaan lainnya, dan/atau membeli Polis Asuransi baru dengan menggunakan dana yang berasal dari Polis Asuransi yang masih aktif pada suatu Perusahaan lainnya dalam jangka waktu 6 (enam) bulan sebelum atau sesudah tanggal Polis Asuransi baru di Perusahaan lain diterbitkan</font></td></tr>";
			// Definition 15 leaves its body cell open so that a nested table with criteria a and b
			// can be appended inside it. The term it defines is used again in Article 5 item 9.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;15.&nbsp;</font></td><td align=justify><font size=1><strong>Pemasaran Berjenjang</strong> adalah suatu strategi atau sistem pemasaran Produk Asuransi Perusahaan yang menggunakan kriteria sebagai berikut: ";
			// Nested lists open a fresh <table> inside the parent item's body cell, so the
			// sub-items are indented under the parent's text rather than under its number.
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td align=justify><font size=1>Perusahaan memberikan kewenangan kepada Agen untuk melakukan perekrutan Agen lain secara berjenjang (<i>member get member</i>); dan </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1>Agen tidak hanya mendapatkan komisi dan/atau imbalan dalam bentuk lain atas penjualan yang secara langsung dilakukan oleh Agen bersangkutan, tetapi juga atas penjualan Produk Asuransi oleh Agen lain yang direkrut oleh Agen bersangkutan.</font></td></tr>";
			// After criterion b this closes, in order, the nested table, definition 15's font,
			// cell and row, the Article 1 list table, and the surrounding font, paragraph and div,
			// then adds a line break before Article 2.
			htmlSource.Html += "</table></font></td></tr></table></font></p></div><br />";

			// Article 2 covers the scope of the appointment. Its list table is opened in the same
			// append as item 1, so the table start and the first row always travel together.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 2<br />RUANG LINGKUP</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1>";
			htmlSource.Html += "<table><tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1><strong>Perusahaan</strong> menunjuk <strong>Agen</strong>,dan <strong>Agen</strong> setuju atas penunjukan untuk memasarkan Produk Asuransi yang dikeluarkan <strong>Perusahaan, entah konvensional atau syariah sesuai lisensi yang dimiliki <strong>Agen</strong>, termasuk namun tidak terbatas kepada asuransi jiwa perorangan/individu, produk asuransi kesehatan, produk asuransi kumpulan, produk asuransi yang dikaitkan dengan investasi (PAYDI), anuitas dan produk lain yang telah disetujui sebelumnya oleh Perusahaan,selanjutnya disebut <strong>Produk Asuransi</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1><strong>Perusahaan</strong> dan <strong>Agen</strong> sepakat bahwa Perjanjian Keagenan ini bukan hubungan antara pemberi kerja dengan karyawan dan/atau antara atasan dengan bawahan, tetapi merupakan hubungan mitra kerja dari <strong>Perusahaan</strong> sebagaimana dimaksud dalam peraturan dan perundang-undangan dalam bidang perasuransian, dengan demikian <strong>Agen</strong> bukan karyawan atau pekerja dari <strong>Perusahaan</strong>.</font></td></tr>";
			// Item 3 nests a lettered table for a to d inside its body cell. That nested table,
			// and the row of item 3 itself, are closed right after item d, before item 4 is
			// appended. Without that close, item 4 would render as a row of the nested table.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1>Dengan menandatangani Perjanjian Keagenan ini dan menjalankan ruang lingkup, dengan ini <strong>Agen</strong> menyatakan bahwa: ";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> telah mendapatkan persetujuan tertulis (Surat Persetujuan) dari Perusahaan tempat Agen Asuransi mengikat perjanjian keagenan, apabila Agen Asuransi masih terikat perjanjian keagenan dengan perusahaan lain yang tidak menjalankan usaha asuransi jiwa;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> tidak terikat perjanjian keagenan dengan perusahaan lain yang menjalankan usaha asuransi jiwa;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;c.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> telah mengakhiri perjanjian keagenan dan menyelesaikan seluruh kewajibannya pada perusahaan sebelumnya dengan pernyataan tertulis, dalam hal Agen Asuransi dimaksud pernah terikat perjanjian keagenan dengan perusahaan tersebut.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;d.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> yang akan menjalankan dan atau terikat perjanjian dengan perusahaan lain yang memiliki sistem perekrutan dalam memasarkan produk barang / jasa wajib mendapatkan persetujuan Perusahaan. Yang dimaksud sistem perekrutan adalah suatu sistem ketika pihak yang merekrut mendapatkan keuntungan (benefit) dari hasil rekrutannya.</font></td></tr>";
			htmlSource.Html += "</table></font></td></tr>";
			// Item 5 refers back to this item as "ayat 4", so the two must stay in this order and
			// keep these numbers.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;4.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib bergabung dengan wadah organisasi keagenan internal yang ditentukan oleh <strong>Perusahaan</strong>, maupun organisasi industri asuransi, termasuk namun tidak terbatas kepada keanggotaan AAJI dan/atau AASI.</font></td></tr>";

			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;5.&nbsp;</font></td><td align=justify><font size=1>Hubungan dengan Organisasi keagenan sebagaimana dimaksud ayat 4 di atas wajib dilakukan <strong>Agen</strong> selama Perjanjian Keagenan berlangsung dengan tunduk kepada aturan dan ketentuan yang diatur dalam Buku Pedoman Pemasaran dan/atau pedoman lain terkait pemasaran yang diterbitkan Perusahaan dari Perjanjian Keagenan ini.</font></td></tr>";

			// The company's site names in this item are plain text, not anchor elements.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;6.&nbsp;</font></td><td align=justify><font size=1>Buku Pedoman Pemasaran dan/atau pedoman lain atau aturan terkait pemasaran atau media pemasaran (<i>marketing kit</i>) atau ringkasan informasi produk atas Produk Asuransi yang diterbitkan Perusahaan, termasuk perubahannya, tersedia dalam bentuk cetakan digital atau elektronik, yang diunggah dalam media-media milik Perusahaan, termasuk namun tidak terbatas kepada situs resmi Perusahaan https://www.company.example dan atau www.agency.example.</font></td></tr>";

			// Item 7 is the last item of Article 2, and its append closes the list table, font,
			// paragraph and div, then adds a line break.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;7.&nbsp;</font></td><td align=justify><font size=1><strong>Perusahaan</strong> memiliki kewenangan sepenuhnya atas pengambilan keputusan <i>underwriting</i> dan keputusan klaim (penerimaan, penolakan, dan besaran klaim).Prosedur penyelesaian dan pembayaran klaim wajib mengikuti ketentuan Polis Produk Asuransi masing-masing. Prosedur penanganan pengaduan dari pemegang polis, tertanggung dan/atau peserta ditetapkan dalam masing-masing Polis Produk Asuransi, Agen wajib mempelajari prosedur penyelesaian dan pembayaran klaim dan prosedur penanganan pengaduan dari setiap Produk Asuransi yang dipasarkan sebagaimana tercantum dalam Ketentuan Umum Polis (KUP).</font></td></tr></table></font></p></div><br />";

			// Article 3 sets out the marketing mechanism. It is the most deeply nested article:
			// item 4 contains a lettered list, and one of that list's letters contains its own
			// list.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 3<br />MEKANISME PEMASARAN</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1>";
			// Item 1 opens its body cell and leaves it open. The lettered conditions a to c are
			// appended into that cell as a nested table, which is closed right after c together
			// with item 1's row.
			htmlSource.Html += "<table><tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> setuju untuk memasarkan Produk Asuransi sebagaimana tercantum dalam Lampiran Perjanjian dan/atau dalam situs resmi Perusahaan maupun turunannya termasuk namun tidak terbatas kepada situs https://www.company.example atas Produk yang masih dapat dipasarkan, dan yang sewaktu-waktu dapat diubah oleh Perusahaan, dengan syarat-syarat dan ketentuan: ";

			htmlSource.Html += "<table>";

			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td align=justify><font size=1>sesuai dengan tata cara dan prosedur pemasaran Produk yang berlaku di <strong>Perusahaan</strong>;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1>sesuai dengan syarat-syarat dan ketentuan yang berlaku pada setiap Produk; dan</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;c.&nbsp;</font></td><td align=justify><font size=1>tidak melanggar SKPE dan kode etik yang ditetapkan oleh Perusahaan ataupun hukum yang berlaku di Indonesia;</font></td></tr>";
			htmlSource.Html += "</table></font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1>Dalam menjalankan fungsinya, <strong>Agen</strong> berada dibawah koordinasi struktur organisasi yang ditetapkan oleh <strong>Perusahaan</strong>.</font></td></tr>";

			// Item 3 lists the documents an agent must supply. Article 17 refers to this item as
			// "Pasal 3 ayat 3", so changing its position changes the meaning of that reference.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1>Kewenangan, hak dan kewajiban <strong>Agen</strong>, terkait pemasaran Produk Perusahaan, termasuk namun tidak terbatas berlakunya Perjanjian Keagenan, berlaku efektif apabila <strong>Agen</strong> telah memiliki nomor lisensi, melengkapi isian data aplikasi, menyampaikan kepada Perusahaan dan/atau mengunggah secara elektronik/digital dalam aplikasi elektronik yang disediakan <strong>Perusahaan</strong>. Dokumen-dokumen yang diperlukan sebagai persyaratan menjadi Agen di <strong>Perusahaan</strong>, paling tidak mencakup: ";
			htmlSource.Html += "<table>";
			// Only the first row of this nested table carries width attributes. Table columns
			// share one width, so 13 and 834 apply to the marker and body columns of every row in
			// the table.
			htmlSource.Html += "<tr><td width=13 valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td width=834 align=justify><font size=1>Pernyataan dan Persetujuan Agen;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1>Foto berwarna Kartu Tanda Penduduk (KTP);</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;c.&nbsp;</font></td><td align=justify><font size=1>Foto setengah badan (pas foto) berwarna ukuran minimal 4x6cm cetak atau digital;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;d.&nbsp;</font></td><td align=justify><font size=1>Nomor Pokok Wajib Pajak (NPWP); dan </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;e.&nbsp;</font></td><td align=justify><font size=1>Halaman depan buku atau tampilan secara elektronik rekening tabungan yang masih aktif dan tidak terblokir;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;f.&nbsp;</font></td><td align=justify><font size=1>Foto diri berwarna tampak wajah sambil menunjukkan bagian depan KTP asli;</font></td></tr>";
			// The trailing condition row uses colspan=2 so its text spans both the marker and body
			// columns. It reads as a closing sentence for the whole a to f list rather than as an
			// extra item.
			htmlSource.Html += "<tr><td colspan=2><font size=1>serta Agen tidak dalam status penangguhan(suspend) atau skorsing sementara atas kegiatan dan hak - hak keagenan berdasarkan ketentuan dalam Perjanjian Keagenan maupun ketentuan yang ditetap oleh Perusahaan serta Agen tidak masuk dalam daftar hitam atau tersangkut perkara pidana.</font></td></tr>";
			htmlSource.Html += "</table></font></td></tr>";
			// Item 4 holds eleven lettered obligations, a to k. Letter g carries its own
			// third-level list, so the table nesting goes three deep inside this item.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;4.&nbsp;</font></td><td align=justify><font size=1>Dalam memasarkan Produk Asuransi, <strong>Agen</strong> wajib memenuhi ketentuan:";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td align=justify><font size=1>memenuhi kode etik atau SKPE yang ditetapkan oleh asosiasi (AAJI atau AASI) yang berwenang termasuk namun tidak terbatas kepada untuk tidak melakukan <i>Churning</i>, <i>Pooling</i>, dan <i>Twisting</i>; </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1>memasarkan Produk Asuransi terbatas pada yang tercantum dalam Perjanjian Keagenan; </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;c.&nbsp;</font></td><td align=justify><font size=1>menunjukkan lisensi keagenan yang berlaku yang dikeluarkan Perusahaan, memperkenalkan diri kepada calon pemegang polis, tertanggung, dan/atau peserta; </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;d.&nbsp;</font></td><td align=justify><font size=1>menyampaikan informasi yang akurat, jelas, jujur, dan tidak menyesatkan mengenai Produk Asuransi kepada calon pemegang polis, tertanggung, atau peserta sebelum calon pemegang polis, tertanggung, dan/atau peserta memutuskan untuk mengadakan perjanjian pertanggungan asuransi dengan Perusahaan; </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;e.&nbsp;</font></td><td align=justify><font size=1>meminta persetujuan Perusahaan dalam hal terdapat permintaan pertanggungan asuransi yang berbeda dengan syarat dan ketentuan Produk Asuransi yang dipasarkan; </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;f.&nbsp;</font></td><td align=justify><font size=1>tidak mereferensikan kepada perusahaan lain dalam hal terdapat permintaan pertanggungan asuransi yang berbeda dengan syarat dan ketentuan Produk Asuransi yang dipasarkan;     </font></td></tr>";
			// Letter g opens a third nesting level with markers 1) to 4). That level is closed
			// immediately after 4), so letter h is appended back into the a to k table at the
			// second level.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;g.&nbsp;</font></td><td align=justify><font size=1>memberikan layanan administrasi dalam rangka permohonan menjadi pemegang polis, tertanggung, dan/atau peserta, antara lain: ";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;1)&nbsp;</font></td><td align=justify><font size=1>menginformasikan dokumen yang diperlukan untuk pengajuan formulir permohonan penutupan asuransi atau Surat Permintaan Asuransi Jiwa (SPAJ) atau Surat Permintaan Asuransi Jiwa Syariah (SPAJ Syariah) termasuk menginformasikan tata cara pengisian SPAJ atau SPAJ Syariah beserta dokumen yang diperlukan untuk pengajuan permohonan penutupan asuransi; </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2)&nbsp;</font></td><td align=justify><font size=1>meminta dokumen yang diperlukan untuk syarat kelengkapan SPAJ atau SPAJ Syariah dan dokumen lainnya yang diperlukan oleh Perusahaan untuk memenuhi syarat pertanggungan asuransi; dan  </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3)&nbsp;</font></td><td align=justify><font size=1>memastikan pemegang polis, tertanggung, dan/atau peserta mengisi SPAJ atau SPAJ Syariah secara lengkap sesuai dengan dokumen yang disampaikan; </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;4)&nbsp;</font></td><td align=justify><font size=1>menyampaikan kepada pemegang polis, tertanggung, dan/atau peserta bahwa SPAJ atau SPAJ Syariah yang diisi dengan memberikan informasi yang lengkap dan benar adalah sebagai dasar berlakunya pertanggungan asuransi dan penerbitan Polis. </font></td></tr>";
			htmlSource.Html += "</table></font></td></tr>";
			// Letters h to k continue the second-level table that letter a opened. The append
			// after k closes that table and item 4's row.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;h.&nbsp;</font></td><td align=justify><font size=1>menyerahkan Premi atau Kontribusi kepada Perusahaan sesuai jangka waktu penyerahan Premi atau Kontribusi yang telah ditentukan oleh Perusahaan dalam Perjanjian Keagenan, dalam hal Perusahaan memberikan kewenangan kepada Agen Asuransi untuk menerima Premi atau Kontribusi; </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;i.&nbsp;</font></td><td align=justify><font size=1>mendukung Perusahaan dalam penerapan praktik prinsip mengenal nasabah (<i>know your customer</i> - KYC) untuk memastikan kesesuaian Produk Asuransi dengan kebutuhan pemegang polis, tertanggung, atau peserta; </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;j.&nbsp;</font></td><td align=justify><font size=1>mendukung Perusahaan dalam pelaksanaan kewajiban Anti Pencucian Uang - Pencegahan Pendanaan Terorisme (APU-PPT);dan </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;k.&nbsp;</font></td><td align=justify><font size=1>menolak namanya dicantumkan dalam dokumen SPAJ atau SPAJ Syariah sebagai Agen Asuransi yang melakukan pertanggungan, dalam hal tidak melakukan pemasaran dan/atau pemberian penjelasan Produk Asuransi kepada calon pemegang polis, tertanggung, atau peserta (<i>Anti Pooling</i>).</font></td></tr>";
			htmlSource.Html += "</table></font></td></tr>";
			// Item 5 refers back to item 3 as "ayat 3", and its nested a to e list is closed
			// together with item 5's row after letter e.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;5.&nbsp;</font></td><td align=justify><font size=1>Paling lambat 30 (tiga puluh) hari kalender setelah pendaftaran kelengkapan administrasi sebagaimana dimaksud ayat 3 di atas, Agen wajib:";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td align=justify><font size=1>mengirimkan asli dokumen Pernyataan dan Persetujuan Agen yang telah ditandatangani di atas meterai;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1>mengirimkan dokumen keagenan yang dipersyaratkan;</font></td></tr>";
			// Letter c refers to letters a, b and c of this same list by name. Inserting a letter
			// ahead of them would make that reference point at the wrong items.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;c.&nbsp;</font></td><td align=justify><font size=1>mengirimkan secara elektronik yang ditentukan Perusahaan untuk huruf a, b, dan c di atas;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;d.&nbsp;</font></td><td align=justify><font size=1>mengikuti <em><strong>QST</strong></em>, atau pelatihan lain yang ditentukan Perusahaan; dan</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;e.&nbsp;</font></td><td align=justify><font size=1>membaca dan telah memahami Buku Pedoman Pemasaran dan/atau pedoman lain atau aturan terkait pemasaran yang diterbitkan Perusahaan.</font></td></tr>";
			htmlSource.Html += "</table></font></td></tr>";
			// Closes a table and a row after item 5. This is the outer list of Article 3 being
			// wound down before Article 4 begins.
			htmlSource.Html += "</table></font></td></tr>";


			htmlSource.Html += " </table></p></div></table></p></div>";

			// Article 4 covers appointment and authority. It is a two-item list whose table is
			// opened in the first item's append and closed at the end of the second.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 4<br />PENGANGKATAN DAN KEWENANGAN</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1><table><tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1><strong>Perusahaan</strong> berhak mengangkat <strong>Agen</strong> dengan suatu pangkat dan/atau jabatan yang ditetapkan Perusahaan dalam suatu struktur organisasi pemasaran melalui agen dan <strong>Agen</strong> menerima penunjukan dan/atau pengangkatan tersebut menurut ketentuan dan persyaratan yang ditetapkan Perusahaan.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1>Selama berlakunya Perjanjian Keagenan, <strong>Agen</strong> mengikatkan diri untuk tidak memasarkan/menjual produk asuransi jiwa pihak lain dengan cara atau bentuk apapun termasuk memasarkan/menjual barang/jasa Perusahaan yang memiliki sistem perekrutan.Kegagalan untuk memenuhi ketentuan ini merupakan suatu pelanggaran Perjanjian Keagenan dan dapat dikenakan sanksi.</font></td></tr></table></font></p></div><br />";

			// Article 5 covers how products are to be marketed. Its introductory sentence stays
			// inside the open font tag, and the numbered table follows directly after it.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 5<br />TATA CARA PEMASARAN PRODUK</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1>Dalam melaksanakan tugasnya, Agen memasarkan produk berdasarkan ketentuan-ketentuan bagian dari Uraian Tugas dibawah ini:";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1>Berkewajiban mengikuti pendidikan dan pelatihan tentang Produk yang telah ditentukan oleh Perusahaan, serta wajib menerapkan segenap keahlian, perhatian, dan kecermatan dalam melayani atau bertransaksi dengan Pemegang Polis, Tertanggung, atau Peserta.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1>Berkewajiban membaca dan memahami Buku Pedoman Pemasaran, dokumen, aturan dan/lampiran dari Perjanjian Keagenan ini, pengumuman, surat-surat edaran, memorandum, dan/atau ketentuan-ketentuan yang telah dan akan dikeluarkan dan/atau disediakan <strong>Perusahaan</strong>, baik di Kantor Pusat, kantor-kantor <strong>Perusahaan</strong>, organisasi keagenanmaupun sarana-sarana yang disediakan <strong>Perusahaan</strong>, serta peraturan dan perundang-undangan dalam bidang perasuransian.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1>Dengan penuh tanggung jawab mengikuti aturan dan tata cara pemasaran yang diterbitkan oleh <strong>Perusahaan</strong>, termasuk didalamnya, memberikan ilustrasi, menerangkan produk dengan sejelas-jelasnya kepada Nasabah (Pemegang Polis dan/atau Tertanggung dan/atau Peserta) dan hal-hal lainnya yang sesuai dengan produk dan tidak menyimpang dari ketentuan atau syarat-syarat dan kondisi dari produk yang dipasarkan.</font></td></tr>";
			// Item 4 nests the lettered steps a to e. Article 15 item 8 cites this item as "Pasal
			// 5 ayat 4", so it has to keep its number.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;4.&nbsp;</font></td><td align=justify><font size=1>Pada saat melakukan prospek kepada calon pemegang polis, tertanggung, dan/atau peserta atau dalam memenuhi permohonan calon pemegang polis, tertanggung, dan/atau peserta yang akan membeli produk, harus melalui tahap penjelasan, diskusi dan informasi yang benar, tidak palsu dan tidak menyesatkan atas risiko, manfaat, kewajiban dan pembebanan biaya terkait Produk Asuransi yang dipasarkan sesuai media pemasaran (<em>marketing kit</em>), dengan cara:";
			htmlSource.Html += "<table>";
			// The tab character at the start of this text, like those in some later rows, is
			// collapsed as whitespace by HTML, so it does not indent the rendered text.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td align=justify><font size=1>	menilai kesesuaian Produk yang ditawarkan dengan kebutuhan Nasabah;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1>menyampaikan Proposal atau gambaran/ilustrasi sesuai kondisi dan kebutuhan Nasabah sebagaimana dimaksud huruf a di atas;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;c.&nbsp;</font></td><td align=justify><font size=1>brosur atau <em>leaflet</em> atau <em>Marketing Kit </em>yang disampaikan adalah yang disediakan <strong>Perusahaan</strong>;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;d.&nbsp;</font></td><td align=justify><font size=1>contoh Polis atau produk yang akan dipasarkan adalah yang disediakan <strong>Perusahaan</strong>;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;e.&nbsp;</font></td><td align=justify><font size=1>asumsi yang digunakan harus sesuai dengan contoh yang diberikan <strong>Perusahaan</strong>.</font></td></tr>";
			htmlSource.Html += "</table></font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;5.&nbsp;</font></td><td align=justify><font size=1>Berkewajiban memberikan keterangan dengan baik dan benar kepada Nasabah terhadap tata cara pengisian SPAJ atau SPAJ Syariah beserta dokumen yang menyertainya; pembayaran premi NON-TUNAI; dan jumlah premi yang harus dibayar, tata cara dan prosedur klaim.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;6.&nbsp;</font></td><td align=justify><font size=1>Menjaga nama baik dan hubungan baik antara <strong>Perusahaan</strong> dengan Nasabah (calon pemegang polis, tertanggung, dan/atau peserta), <strong>Agen</strong> dengan Nasabah, serta <strong>Agen</strong> dengan <strong>Perusahaan</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;7.&nbsp;</font></td><td align=justify><font size=1>Melaksanakan ketentuan, peraturan dan perundang-undangan dalam bidang perasuransian, khususnya berhubungan dengan pemasaran produk <strong>Perusahaan</strong> termasuk namun tidak terbatas pada hal-hal yang disampaikan melalui pelatihan, training maupun diskusi dengan pejabat atau pihak-pihak yang ditunjuk oleh <strong>Perusahaan</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;8.&nbsp;</font></td><td align=justify><font size=1>Berhak mengikuti bimbingan dan pembinaan dari atasan/pimpinannya dalam organisasi keagenan <strong>Perusahaan</strong> maupun pejabat <strong>Perusahaan</strong> yang diberi wewenang untuk itu, dalam hubungannya dengan pemasaran produk-produk asuransi <strong>Perusahaan</strong>.</font></td></tr>";
			// Item 9 applies the tiered-marketing term defined in Article 1 item 15. Its nested a
			// to f table is closed after letter f, in the same append that closes item 9's row.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;9.&nbsp;</font></td><td align=justify><font size=1>Dalam hal Agen melakukan Pemasaran Berjenjang, wajib memenuhi syarat dan ketentuan sebagai berikut:";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td align=justify><font size=1>Agen harus memastikan bahwa pemegang polis, tertanggung, peserta, dan/atau pihak manapun yang bermaksud memasarkan Produk Asuransi harus menjadi Agen terlebih dahulu dan memiliki lisensi keagenan;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1>Agen wajib melakukan pemasaran hanya menggunakan media pemasaran (<em>marketing kit</em>) dan ringkasan informasi Produk Asuransi yang telah disetujui atau ditetapkan oleh Perusahaan; </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;c.&nbsp;</font></td><td align=justify><font size=1>Pemegang polis, tertanggung, peserta, dan/atau pihak manapun yang menjadi Agen Asuransi sebagaimana dimaksud dalam huruf a dan secara aktif memasarkan Produk Asuransi wajib dilakukan berdasarkan perjanjian keagenan;   </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;d.&nbsp;</font></td><td align=justify><font size=1>Penawaran Produk Asuransi harus dilakukan secara terpisah dengan aktivitas perekrutan Agen agar calon pemegang polis, tertanggung, atau peserta dapat membedakan spesifikasi dan persyaratan Produk Asuransi dan spesifikasi dan persyaratan sistem Pemasaran Berjenjang. Pemisahan tersebut antara lain dengan menggunakan media pemasaran dan ringkasan informasi Produk Asuransi yang terpisah dari media promosi atau penawaran sistem Pemasaran Berjenjang;  </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;e.&nbsp;</font></td><td align=justify><font size=1>Perusahaan akan memberikan mekanisme pembinaan Agen Asuransi oleh Agen Asuransi yang bertindak sebagai leader; dan</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;f.&nbsp;</font></td><td align=justify><font size=1>Mekanisme sistem Pemasaran Berjenjang Perusahaan adalah independen dan tidak dapat digabung dengan sistem pemasaran keagenan lain yang ada dalam Perusahaan. </font></td></tr>";
			htmlSource.Html += "</table></font></td></tr></table></font></td></tr>";
			// The closing tags here end Article 5's outer list and its paragraph and div, and add
			// the line break that comes before Article 6.
			htmlSource.Html += "</table></td></tr></table></p></div><br />";

			// Article 6 covers premium and contribution payments. Article 17 item 2d cites it by
			// number for the deposit deadline, so it has to keep the number 6.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 6<br />PEMBAYARAN PREMI DAN/ATAU KONTRIBUSI</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1><table><tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib memberitahukan kepada Nasabah agar setiap pembayaran premi dan/atau kontribusi tidak dibayar secara tunai (NON-TUNAI), tetapi wajib dilakukan melalui mekanisme perbankan atau transfer ke rekening bank atau melalui mekanisme pembayaran non tunai lainnya yang ditunjuk oleh atau yang sudah melakukan kerja sama dengan <strong>Perusahaan</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang menerima pembayaran premi dan/atau kontribusi secara tunai atau pembayaran langsung dari nasabah kepada Agen dengan alasan apapun.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang menahan atau mengelola premi dan/atau kontribusi dengan alasan apapun.</font></td></tr>";
			// Item 4 nests letters a and b about depositing payments received directly from
			// customers. The 1 x 24 hour deadline in letter a is literal text, not a computed
			// value.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;4.&nbsp;</font></td><td align=justify><font size=1>Dalam hal <strong>Agen</strong> menerima pembayaran premi dan/atau kontribusi langsung dari Nasabah, Agen wajib mendapat persetujuan <strong>Perusahaan</strong> dengan ketentuan sebagai berikut:";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib menyetorkan pembayaran premi dan/atau kontribusi tersebut kepada <strong>Perusahaan</strong> melalui transfer ke virtual account  atas nama nasabah yang membayar premi atau ke rekening bank yang ditunjuk oleh <strong>Perusahaan</strong> untuk an atas nasabah yang membayar premi, dalam jangka waktu 1 x 24 jam terhitung sejak menerima pembayaran uang premi tersebut. </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1>Dalam hal <strong>Agen</strong> lalai melakukan kewajiban penyetoran pembayaran premi dan/atau kontribusi sebagaimana dimaksud huruf a di atas tanpa suatu keterangan yang jelas yang dapat diterima oleh <strong>Perusahaan</strong> akan berakibat berakhirnya Perjanjian Keagenan sebagaimana diatur dalam Perjanjian Keagenan ini tanpa mengurangi kewajiban <strong>Agen</strong> untuk tetap bertanggung jawab dan menyetorkan pembayaran premi dan/atau kontribusi yang telah diterimanya kepada <strong>Perusahaan</strong>.</font></td></tr>";
			htmlSource.Html += "</table></font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;5.&nbsp;</font></td><td align=justify><font size=1>Kelalaian untuk melakukan ketentuan sebagaimana diatur dalam pasal ini adalah pelanggaran.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;6.&nbsp;</font></td><td align=justify><font size=1>Dengan ini <strong>Agen</strong> setuju dan tanpa syarat bahwa kerugian yang timbul akibat pelanggaran sebagaimana pasal ini atau penyalahgunaan atau penggelapan premi dan/atau kontribusi akan menjadi tanggung jawab <strong>Agen</strong>, baik perdata maupun pidana.</font></td></tr>";
			// Closes Article 6's list and surrounding blocks with a line break. Each article ends
			// with a <br /> so that its heading is spaced apart from the previous article's text.
			htmlSource.Html += "</table></td></tr></table></p></div><br />";

			// Article 7 covers fees. Its two items and their closing tags are written in just two
			// appends.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 7<br />IMBALAN JASA</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1><table><tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1>Dalam melakukan fungsi pemasaran, <strong>Agen</strong> berhak atas Imbalan Jasa dari <strong>Perusahaan</strong> berdasarkan suatu persentasi yang bervariasi dari keberhasilan memasarkan Produk Asuransi sesuai ketentuan yang diatur dalam Perjanjian Keagenan, serta aturan dan pedoman-pedoman yang diterbitkan Perusahaan.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1>Agen dilarang memberikan kepada pemegang polis, tertanggung, peserta, dan/atau pihak yang mewakili badan hukum pemegang polis, tertanggung, atau peserta atas bagian dari Imbalan Jasa atau komisi yang diterima dari Perusahaan.</font></td></tr></table></td></tr></table></p></div><br />";

			// Article 8 lists sixteen agent obligations in a single flat table with no nested
			// lists, so every item is one row appended in sequence.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 8<br />KEWAJIBAN AGEN</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1><table><tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib mengetahui dan mendukung<strong> Perusahaan</strong> untuk mengungkapkan secara benar kepada <strong>Perusahaan</strong> setiap fakta dan keadaan sebenarnya dari calon Pemegang Polis, Tertanggung atau Peserta yang berkaitan dengan profil dan seleksi risiko yang akan dilakukan oleh <strong>Perusahaan</strong>, serta secara akurat memberitahu <strong>Perusahaan</strong> mengenai semua fakta yang diberikan kepada <strong>Agen</strong> oleh calon Pemegang Polis atau Tertanggung atau Peserta.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib menjalankan wewenang dan tanggung jawab dalam mendukung kewajiban Perusahaan terkait pelaksanaan Anti Pencucian Uang – Pencegahan Pendanaan Terorisme (APU-PPT)</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib bertanggung jawab atas segala kerugian materi dan/atau non materi yang dialami oleh <strong>Perusahaan</strong> sebagai akibat kelalaian <strong>Agen</strong> untuk menyampaikan fakta yang diketahuinya dan/atau kelalaian dalam mengungkapkan secara akurat fakta yang diterima oleh Agen yang berkaitan dengan profil dan penerimaan risiko dari <strong>Perusahaan</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;4.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib melaksanakan Perjanjian Keagenan ini dan selalu berperilaku secara profesional, adil, dapat dipercaya dan jujur dalam melaksanakan kewajibannya sebagai seorang <strong>Agen</strong> asuransi.</font></td></tr>";

			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;5.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib bertindak yang terbaik untuk kepentingan calon Nasabah menempatkan kepentingan Nasabah di atas kepentingan pribadi. <strong>Agen</strong> wajib memberitahukan secara lengkap dan jelas setiap fakta yang dibutuhkan oleh calon Pemegang Polis untuk membuat keputusan yang tepat, memberikan pertimbangan-pertimbangan atas tujuan dan risiko investasi calon Nasabah, keadaan keuangan, dan hal lain yang dibutuhkan, dan secara berkesinambungan memberikan layanan purna jual kepada Pemegang Polis dan ahli warisnya.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;6.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib memastikan bahwa setiap perubahan yang dibuat/dilakukan dalam SPAJ atau SPAJ Syariah ditandatangani oleh calon Pemegang Polis atau Peserta dan <strong>Agen</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;7.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib mempertanggungjawabkan secara hukum dan/ atau mengganti kerugian yang diderita oleh <strong>Perusahaan</strong> atau nasabah akibat perbuatan yang ditimbulkan terkait dengan adanya <em>churning</em>, <em>pooling</em> dan/atau <em>twisting</em>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;8.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib menyaksikan sendiri penandatanganan atau pengajuan SPAJ secara elektronik yang dilakukan oleh calon Nasabah.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;9.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib, dalam hal pemasaran dilakukan secara elektronik, melakukan perekaman video dan audio untuk setiap pernyataan calon pemegang polis, tertanggung, dan/atau peserta dan penjelasan Produk terkait risiko, manfaat, kewajiban dan pembebanan biaya.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;10.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib mengikuti semua bentuk training/pelatihan yang diwajibkan <strong>Perusahaan</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;11.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib mengikuti semua jadwal meeting/rapat yang apabila diundang oleh <strong>Perusahaan</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;12.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib berpartisipasi dalam menjaga tata tertib, keselarasan serta keharmonisan hubungan antara <strong>Agen</strong> dan <strong>Perusahaan</strong></font></td></tr>";
			// Items 13 and 16 use almost the same wording and differ only in the condition that
			// triggers repayment. Editing the shared part means changing both rows.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;13.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib mengembalikan atau membayarkan kembali kepada <strong>Perusahaan</strong> termasuk namun tidak terbatas kepada penghargaan, produksi, komisi, atau bonus yang telah diterima dan/atau belum diterima/dibayarkan, apabila <strong>Perusahaan</strong> membatalkan polis karena alasan-alasan yang ditentukan oleh <strong>Perusahaan</strong> sesuai dengan ketentuan yang berlaku di <strong>Perusahaan</strong>.</font></td></tr>";

			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;14.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib menjaga kerahasiaan data pemegang polis, tertanggung, peserta, penerima manfaat dan atau data rahasia Perusahaan.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;15.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib ikut bertanggung jawab atas pengaduan pemegang polis, tertanggung, peserta dan/atau penerima manfaat terkait informasi yang diberikan oleh Agen dalam pemasaran Produk Asuransi.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;16.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> wajib mengembalikan atau membayarkan kembali kepada <strong>Perusahaan</strong> termasuk namun tidak terbatas kepada penghargaan, produksi, komisi, atau bonus yang telah diterima dan/atau belum diterima/dibayarkan, dalam hal <strong>Agen</strong> melakukan pelanggaran yang merugikan <strong>Perusahaan</strong> sesuai dengan ketentuan yang berlaku di <strong>Perusahaan</strong>.</font></td></tr>";
			// Closes Article 8's table and blocks with a line break before Article 9.
			htmlSource.Html += "</table></td></tr></table></td></tr></table></p></div><br />";

			// Article 9 limits the agent's authority. Unlike most articles, its introductory
			// sentence is closed in its own font tag before the numbered table begins.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 9<br />BATAS KEWENANGAN AGEN</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1>Sebelum dan selama Perjanjian Keagenan berlaku</font><table><tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang untuk melakukan negosiasi, mengikatkan diri kedalam perjanjian untuk dan atas nama <strong>Perusahaan</strong>, dan oleh karena itu <strong>Perusahaan</strong> tidak akan terikat oleh perjanjian apapun yang dibuat oleh <strong>Agen</strong> kecuali kegiatan terkait Perjanjian Keagenan ini.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1> <strong>Agen</strong> tidak mempunyai kewenangan untuk membuat, mengubah atau membatalkan perjanjian apapun, atau menghapuskan atau menimbulkan kewajiban atau hutang atau piutang Perusahaan; atau menerima uang yang menjadi atau akan menjadi jatuh tempo kepada Perusahaan kecuali kegiatan terkait Perjanjian Keagenan ini.Agen tidak berwenang untuk mengkredit atau memotong premi dan/atau kontribusi yang belum secara sah diterima menurut Perjanjian dan instruksi Perusahaan. Kewenangan Agen hanya sebatas yang telah dinyatakan secara tegas dalam Perjanjian Keagenan ini.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1> <strong>Agen</strong> dilarang untuk menerima, menggunakan, memanfaatkan uang dan/atau barang-barang dan/atau jaminan yang diterima oleh <strong>Agen</strong> untuk dan atas nama <strong>Perusahaan</strong>.</font></td></tr>";
			// Item 4 refers to item 3 as "ayat (3)" with parentheses, a different reference style
			// from the other articles. Both items have to keep their numbers.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;4.&nbsp;</font></td><td align=justify><font size=1>Dalam hal <strong>Agen</strong> menerima uang dan/atau barang-barang jaminan sebagaimana dimaksud pada ayat (3) di atas, dalam jangka waktu 1x24 jam sejak uang dan/atau barang-barang dan/atau jaminan tersebut diterima wajib diserahkan kepada <strong>Perusahaan</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;5.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> hanya mewakili <strong>Perusahaan</strong> pada saat Perjanjian Keagenan berlaku, seluruh SPAJ atau SPAJ Syariah yang diterima oleh <strong>Agen</strong> untuk Asuransi Jiwa harus diserahkan kepada <strong>Perusahaan</strong>. <strong>Perusahaan</strong> berhak menolak atau tidak menyetujui pengajuan SPAJ atau SPAJ Syariah tersebut.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;6.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> tidak memiliki kewenangan atas keputusan <em>underwriting</em> dan keputusan klaim (penerimaan, penolakan, dan besaran klaim).</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;7.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang dan wajib menolak namanya dicantumkan dalam SPAJ sebagai <strong>Agen</strong> dalam hal <strong>Agen</strong> tidak melakukan pemasaran dan/atau pemberian penjelasan Produk Asuransi kepada Calon Pemegang Polis, Tertanggung, atau Peserta.</font></td></tr>";
			htmlSource.Html += "</table></td></tr></table></p></div><br />";

			// Article 10 is a single paragraph stating that the duties are those of Articles 3 to
			// 9. Adding or removing an article in that range means updating this sentence too.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 10<br />URAIAN TUGAS</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1>Tugas pokok <strong>Agen</strong> adalah memasarkan Produk dan <strong>Agen</strong> wajib paling sedikit memenuhi ketentuan uraian tugas sebagaimana dimaksud dalam Pasal 3 sampai dengan Pasal 9 Perjanjian Keagenan.</font></p></div><br />";

			// Article 11 covers promotion and demotion. Its three items sit in a table nested
			// inside the introductory paragraph, which is closed with a line break after item 3.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 11<br />PROMOSI DAN DEMOSI</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1>Perusahaan akan mengadakan evaluasi penilaian secara keseluruhan terhadap <strong>Agen</strong>:";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> berhak atas promosi ke jabatan, pangkat atau jenjang (<em>level</em>)yang lebih tinggi sesuai dengan struktur organisasi pemasaran melalui keagenan atau pemasaran yang ditetapkan Perusahaan.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1><strong>Perusahaan</strong> berhak melakukan demosi kepada Agen yang telah diprmosi atau menduduki jabatan atau level atau jenjang lebih tinggi  dalam hal <strong>Agen</strong> tidak dapat memenuhi atau tidak dapat mempertahankan kedudukan jabatannya sesuai kriteria yang telah ditentukan dalam menduduki jabatan tersebut. </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1>Ketentuan terkait promosi dan demosi agen diatur lebih lanjut dalam Buku Pedoman Pemasaran dan/atau dokumen lain terkait yang diterbitkan Perusahaan.</font></td></tr>";
			htmlSource.Html += "</table></font></p></div><br />";

			// Article 12 lists fifteen prohibitions. Item 13 carries a nested a to e list, and the
			// table nesting for that item is the only one in this article.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 12<br />LARANGAN</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1><table><tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang menggunakan, memanfaatkan, atau menjual harta kekayaan berupa uang dan/atau barang-barang dan/atau jaminan dari Nasabah. </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang mengubah, menambah dan/atau menghapus data-data yang tercantum dalam dokumen milik <strong>Perusahaan</strong> atau SPAJ atau SPAJ Syariah atau data pemegang polis dan tertanggung yang dari waktu ke waktu berada dalam penguasaan Agen.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang menggunakan atau menyediakan ilustrasi, surat pemahaman, brosur, bahan pemasaran atau dokumen apapun baik dalam bentuk tertulis ataupun elektronik kepada calon Pemegang Polis atau pihak manapun, selain Media pemasaran (<em>marketing kit</em>) yang telah disediakan atau diterbitkan <strong>Perusahaan</strong>.</font></td></tr >";

			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;4.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang menerima atau mengumpulkan seluruh bentuk pembayaran tunai, cek dan atau giro dari pihak manapun untuk kepentingan dan/atau atas nama <strong>Perusahaan</strong> selain pembayaran premi dengan cara mekanisme perbankan atau transfer perbankan. Setiap transaksi pembayaran premi pertama (premi <em>initial new business</em>) dari Pemegang Polis dan/atau Peserta yang disertai pemberian salinan bukti pembayaran yang sah dari Pemegang Polis dan/atau Peserta wajib meneruskan atau menyerahkan atau menginformasikan pembayaran tersebut kepada <strong>Perusahaan</strong> dalam waktu paling lambat 1x24 jam (tidak termasuk hari libur), kecuali <strong>Perusahaan</strong> secara tegas menentukan lain dalam suatu ketentuan.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;5.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang menanggung atau memberikan talangan sementara atau dengan cara-cara lain menyebabkan tersedianya dana atau memberikan bantuan keuangan bagi kepentingan Pemegang Polis dan/atau Peserta dalam melaksanakan kewajiban pembayaran kepada <strong>Perusahaan</strong>, entah dengan atau tanpa persetujuan Pemegang Polis dan/atau Peserta.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;6.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang membuat perjanjian atau memberikan janji/pernyataan/kesediaan dengan mengatasnamakan <strong>Perusahaan</strong>, membujuk pemegang polis atau peserta atau <strong>Perusahaan</strong> lain agar mau membeli polis baru atau mengubah, mengganti, membatalkan (lapse), atau menyerahkan/menebus polis yang sudah ada (surrender), mengurangi apapun dari ketentuan-ketentuan yang telah ditetapkan oleh Perusahaan, kecuali bila ada ijin dan pernyataan tertulis dari Perusahaan.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;7.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang menandatangani dan/atau bertindak sebagai saksi atas transaksi pertanggungan asuransi oleh agen lain, kecuali jika <strong>Agen</strong> menyaksikan sendiri pada waktu Pemegang Polis dan/atau Peserta menandatangani SPAJ atau SPAJ Syariah atau dokumen-dokumen resmi lainnya.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;8.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang menahan polis Pemegang Polis dan/atau Peserta dalam penguasaan <strong>Agen</strong> untuk disimpan ataupun untuk tujuan lain, membujuk atau menggerakkan Nasabah untuk melakukan transaksi atas polis Nasabah bagi kepentingan Agen atau tindakan-tindakan lain yang dapat digolongkan sebagai penyalahgunaan polis Nasabah bagi kepentingan <strong>Agen</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;9.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang melakukan tindakan apapun yang seolah-olah dilakukan oleh atau untuk kepentingan Pemegang Polis, Tertanggung, dan/atau Peserta, yang secara langsung maupun tidak langsung menguntungkan <strong>Agen</strong> dan atau merugikan <strong>Perusahaan</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;10.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang memberikan informasi mengenai data-data polis baik diminta maupun tidak kepada sesama agen dan/atau kepada pihak lain, kecuali diminta oleh <strong>Perusahaan</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;11.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang menggunakan Fasilitas <strong>Perusahaan</strong> untuk kepentingan pribadi atau pihak lain serta dilarang mengabaikan, menelantarkan, dan/atau mengakibatkan kerusakan yang dapat merugikan <strong>Perusahaan</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;12.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang memakai, memiliki dan/atau dengan cara apapun menghilangkan/melenyapkan uang/harta benda atau barang-barang milik <strong>Perusahaan</strong>, akan tetapi wajib segera melaporkan dan menyerahkan kepada <strong>Perusahaan</strong> semua uang atau barang-barang yang dikuasai olehnya. Terhadap barang-barang dalam penguasaan <strong>Agen</strong> yang hilang, <strong>Perusahaan</strong> berhak untuk meminta penggantian atau pertanggungjawaban <strong>Agen</strong>.</font></td></tr>";
			// Item 13 leaves its body cell open for the lettered a to e list. That list is closed
			// after letter e, before item 14 is appended as a sibling row of the outer table.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;13.&nbsp;</font></td><td align=justify><font size=1>Selama Perjanjian Keagenan berlaku atau setelah Perjanjian Keagenan berakhir, <strong>Agen</strong> dilarang untuk :";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td align=justify><font size=1>Melakukan <em>Churning</em> atau <em>Twisting</em>;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1>	Membayarkan atau memberikan atau menawarkan potongan premi sebagai bujukan terhadap seseorang untuk membeli produk asuransi;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;c.&nbsp;</font></td><td align=justify><font size=1>	Membujuk, baik secara langsung maupun tidak langsung kepada <strong>Agen</strong> lainnya untuk menghentikan kerjasama dengan <strong>Perusahaan</strong> atau mengakhiri Perjanjian Keagenan;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;d.&nbsp;</font></td><td align=justify><font size=1>	Menerbitkan atau menyebabkan diterbitkannya iklan apapun mengenai <strong>Perusahaan</strong> di media cetak atau media tertulis atau media elektronik tanpa mendapatkan persetujuan tertulis dari <strong>Perusahaan</strong>. <strong>Agen</strong> dilarang untuk membagikan, mendistribusikan atau menyebabkan diterbitkannya atau diidistribusikannya surat edaran atau tulisan, atau menyebabkan dituliskannya suatu berita di surat kabar, majalah, publikasi, media lain atau kepada pihak yang berwenang, tentang <strong>Perusahaan</strong> tanpa mendapatkan persetujuan tertulis dari <strong>Perusahaan</strong>. </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;e.&nbsp;</font></td><td align=justify><font size=1>Melakukan pembayaran premi dan/atau top-up (sesuai dengan produk atau polis) atas polis nasabah dalam kondisi apapun kecuali dana milik nasabah yang bersangkutan.</font></td></tr>";
			htmlSource.Html += "</table></font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;14.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang membahayakan diri sendiri, orang lain, atau lingkungan dengan suatu tindakan yang diketahui bahwa tindakannya adalah sesuatu yang membahayakan diri sendiri, orang lain atau lingkungan sekitarnya.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;15.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilarang melakukan perusakan dan pencemaran lingkungan.</font></td></tr>";
			// Closes Article 12's table, font, paragraph and div, then adds a line break.
			htmlSource.Html += "</table></font></p></div><br />";

			// Article 13 on set-off is one justified paragraph with no list table. Article 18 item
			// 3b refers to it as "Pasal 13", so it has to keep that number.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 13<br />PERJUMPAAN HUTANG (<em>Set-Off</em>)</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1><strong>Perusahaan</strong> sepenuhnya berhak untuk dari waktu ke waktu dan <strong>Agen</strong> dengan ini memberi kewenangan dan kuasa kepada <strong>Perusahaan Agen </strong>yang mana kuasa tersebut tidak dapat dicabut dan/atau dibatalkan dan tidak batal berdasarkan pasal 1813 Kitab Undang-Undang Hukum Perdata untuk mengambil uang hak-hak <strong>Agen</strong> yang ada pada <strong>Perusahaan</strong> dan/atau yang  ada ditempat lain dan menandatangani kwitansi tanda bukti penerimaan uang untuk diperhitungkan dengan hutang <strong>Agen</strong> pada <strong>Perusahaan</strong>, untuk melakukan perjumpaan hutang antara uang yang harus dibayarkan oleh <strong>Perusahaan</strong> (termasuk tapi tidak terbatas kepada Imbalan Jasa, kompensasi yang telah dibayar, bonus, insentif, atau apapun namanya) kepada <strong>Agen</strong> dengan kewajiban atau saldo pinjaman <strong>Agen</strong> kepada <strong>Perusahaan</strong> atau pinjaman <strong>Agen</strong> kepada pihak ketiga maupun yang memiliki tuntutan kepada <strong>Perusahaan</strong> sebagaimana diatur dalam <strong>Kitab Undang-undang Hukum Perdata (KUHPer)</strong>. Perjumpaan hutang ini tidak dapat menimbulkan tuntutan hukum apapun kepada <strong>Perusahaan</strong> sehubungan dengan adanya sejumlah uang yang ditahan oleh <strong>Perusahaan</strong> selama <strong>Agen</strong> masih memiliki hutang atau kewajiban lain yang sah kepada <strong>Perusahaan</strong> atau pihak ketiga lainnya. Perjumpaan hutang ini akan tetap berlaku untuk jangka waktu 1 (satu) tahun sejak Perjanjian Keagenan berakhir.</font></p></div><br />";

			// Article 14 covers the agent's targets. Item 3 refers to item 2 as "ayat 2", so the
			// two have to stay in this order.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 14<br />TARGET AGEN</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1>";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> berkewajiban untuk mencapai target yang diberikan oleh <strong>Perusahaan</strong> sesuai dengan Buku Pedoman Pemasaran dan/atau lampiran yang mengatur tentang ketentuan target yang dikeluarkan oleh <strong>Perusahaan</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1>Dalam hal <strong>Agen</strong> tidak mencapai target yang diberikan oleh <strong>Perusahaan</strong> dalam jangka waktu yang ditetapkan, maka <strong>Perusahaan</strong> berhak untuk melakukan perhitungan ulang atas Imbalan Jasa yang telah diberikan kepada <strong>Agen</strong> dan/atau mengakhiri Perjanjian Keagenan ini.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1><em>Agen</em> dengan ini menyatakan bersedia untuk mengembalikan Imbalan Jasa secara akumulatif dan menyerahkan kepada <strong>Perusahaan</strong> dengan membebaskan <strong>Perusahaan</strong> dari tuntutan hukum Pihak lain dalam hal ketentuan sebagaimana dimaksud ayat 2 di atas terpenuhi.</font></td></tr>";
			htmlSource.Html += "</table></td></tr></table></p></div><br />";

			// Article 15 holds the parties' statements and guarantees in a ten-item table. Item 8
			// cites Article 5 item 4 by number.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 15<br />PERNYATAAN DAN JAMINAN</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1>Para Pihak dengan ini menyatakan sebagai berikut :";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1>Akan melaksanakan isi/ketentuan dalam Perjanjian Keagenan ini dengan sebaik-baiknya dan penuh tanggung jawab (profesional), baik pada saat berlangsungnya Perjanjian Keagenan dan setelah berakhirnya Perjanjian Keagenan.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> menjamin akan menyelesaikan segala hal yang berkaitan dengan kewajiban yang masih belum terselesaikan oleh <strong>Agen</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> menyatakan dan menjamin bahwa segala perbuatan melanggar/melawan hukum yang dilakukan <strong>Agen</strong>, akan menerima/mengambil alih tanggungjawab dengan membebaskan <strong>Perusahaan</strong> dari segala tanggung jawab yang timbul, tuntutan hukum, kewajiban, gugatan hukum dan klaim dalam bentuk apapun dari pihak manapun.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;4.&nbsp;</font></td><td align=justify><font size=1><em>Agen</em> wajib bertanggung jawab secara hukum atau mengganti kerugian atas perbuatan yang dilakukannya terhadap nasabah, apabila perbuatan tersebut melanggar/melawan hukum, yang mana perbuatan tersebut dilakukan tanpa sepengetahuan <strong>Perusahaan</strong>, dan dapat merugikan <strong>Perusahaan</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;5.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> menyatakan bahwa telah membaca, mengetahui, dan setuju untuk tunduk dan patuh pada Buku Pedoman Pemasaran dan/atau ketentuan lain terkait keagenan yang dibuat oleh <strong>Perusahaan</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;6.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> menyatakan dan menjamin bahwa setiap perbuatan terkait transaksi asuransi yang menyimpang dari Perjanjian Keagenan ini atau perbuatan di luar transaksi asuransi merupakan perbuatan dan tanggung jawab pribadi <strong>Agen</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;7.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> menyatakan dan menjamin bahwa pada saat Pernyataan dan Persetujuan <strong>Agen</strong> ditandatangani, Agen tidak tersangkut perkara pidana, melakukan perbuatan tercela dalam dunia asuransi dan/atau industri keuangan, tidak dinyatakan pailit atau masuk dalam daftar hitam pihak berwenang. Perjanjian Keagenan ini akan berakhir dengan sendirinya apabila salah satu pernyataan dalam ayat ini diketahui tidak benar.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;8.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> menyatakan dan menjamin bahwa tidak akan membuat atau memberikan informasi tentang produk asuransi dan/atau perusahaan kepada calon pemegang polis atau pihak lainnya dengan sarana atau cara sebagaimana dimaksud dalam Pasal 5 ayat 4 Perjanjian Keagenan ini dan melalui media-media lainnya, termasuk media elektronik seperti namun tidak terbatas pada penyediaan situs/website atau media sosial elektronik lainnya kecuali yang telah disediakan oleh <strong>Perusahaan</strong> dan/atau mendapat persetujuan tertulis dari Direksi <strong>Perusahaan</strong> atau Kuasanya. <strong>Perusahaan</strong> dapat mengakhiri Perjanjian Keagenan ini apabila Agen melanggar ketentuan ayat ini dan akan diproses sesuai dengan ketentuan yang berlaku baik secara pidana atau perdata.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;9.&nbsp;</font></td><td align=justify><font size=1>Suatu tindakan <strong>Agen</strong> yang melampaui, menyimpang atau melanggar kewenangan sebagaimana diatur dalam Perjanjian Keagenan ini, <strong>Agen</strong> setuju untuk bertanggung jawab secara pribadi dan bersaksi untuk melepaskan <strong>Perusahaan</strong> dari tanggung jawab <strong>Perusahaan</strong> yang secara tegas tidak diatur dalam peraturan dan perundang-undangan di bidang perasuransian, termasuk perubahan-perubahan lebih lanjut atas Undang-undang Perasuransian dan Peraturan Pelaksanaan.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;10.&nbsp;</font></td><td align=justify><font size=1>	Hak, kewajiban, dan kewenangan PARA PIHAK hanya berlaku dalam hal Perjanjian Keagenan berlaku efektif sebagaimana disebutkan dalam perjanjian ini.</font></td></tr>";
			htmlSource.Html += "</table></font></p></div><br />";

			// Article 16 covers confidentiality in three items. Item 3 keeps the obligations in
			// force after the agreement ends, and the article is written in four appends.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 16<br />KERAHASIAAN INFORMASI</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1><table><tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> mengakui dan menyetujui bahwa semua informasi Pemegang Polis termasuk data Pemegang Polis, Tertanggung dan/atau Peserta yang diberikan atau yang diperoleh <strong>Agen</strong>, untuk tujuan Perjanjian Keagenan ini, merupakan informasi rahasia dan semua informasi tersebut, dari waktu ke waktu, merupakan milik <strong>Perusahaan</strong>. Selanjutnya <strong>Agen</strong> menyetujui untuk menjaga kerahasiaan informasi tersebut dan tidak akan mengungkapkan (kecuali diperintahkan oleh undang-undang), memberikan, menjual atau dengan cara apapun baik langsung maupun tidak langsung menyebabkan informasi tersebut diketahui dan berpindah kepada pihak ketiga kecuali telah mendapatkan persetujuan tertulis dari pihak <strong>Perusahaan</strong>. <strong>Agen</strong> dengan ini menyetujui tidak akan menggunakan informasi rahasia tersebut selain untuk kepentingan <strong>Perusahaan</strong>.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1>Dalam hal <strong>Agen</strong> memperoleh informasi rahasia yang berhubungan dengan bisnis <strong>Perusahaan</strong>, termasuk namun tidak terbatas kepada rahasia dagang, pengetahuan tentang metode bisnis, nasabah, penentuan premi, maka <strong>Agen</strong> dengan ini tidak akan menggunakan atau mengungkapkan rahasia tersebut kepada pihak ketiga kecuali atas perintah Pengadilan.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1>Kewajiban menjaga kerahasiaan sebagaimana dimaksud dalam pasal ini tetap berlaku dan melekat kepada Para Pihak meskipun perjanjian keagenan telah berakhir.</font></td></tr>";
			htmlSource.Html += "</table></td></tr></table></p></div><br />";

			// Article 17 covers termination. Item 2 nests letters a to j, and letter a nests its
			// own 1) and 2) list. Letters d, h and i cite Article 6, Article 3 item 3 and Article
			// 2 item 3 by number.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 17<br />BERAKHIRNYA PERJANJIAN</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1><table><tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> maupun <strong>Perusahaan</strong> dapat mengakhiri Perjanjian Keagenan ini secara sepihak dengan memberitahukan secara tertulis kepada pihak lainnya, selambat-lambatnya 30 (tiga puluh) hari kalender sebelum pengakhiran Perjanjian Keagenan ini. </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1>Perjanjian Keagenan dapat diakhiri oleh <strong>Perusahaan</strong> dengan pemberitahuan tertulis maupun berakhir dengan sendirinya atau dapat diakhiri dengan serta merta oleh <strong>Perusahaan</strong> dalam hal:";
			htmlSource.Html += "<table>";
			// Letter a opens a third-level table for markers 1) and 2). It is closed right after
			// 2), together with letter a's row, so letter b continues the a to j table.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> tidak memenuhi penilaian pencapaian target, performa dan kinerja agen, sesuai prosedur yang telah ditetapkan dalam Buku Pedoman Pemasaran dan/atau lampiran dari Perjanjian Keagenan ini yang merupakan bagian yang tidak terpisahkan dari Perjanjian Keagenan ini, termasuk namun tidak terbatas kepada:";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;1)&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> di-<em>drop out</em> (DO) oleh <strong>Perusahaan</strong>, sehingga hak-hak yang bersangkutan terhenti, yang meliputi, Imbalan Jasa/komisi lanjutan dan tunjangan-tunjangan lainnya. </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2)&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> tidak memiliki/dicabut lisensi keagenannya, yang mengakibatkan seorang <strong>Agen</strong> dilarang menjual produk asuransi. </font></td></tr>";
			htmlSource.Html += "</table></font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> tidak melaksanakan kewajiban yang diatur dalam Buku Pedoman Pemasaran dan/atau dokumen lain terkait pemasaran yang dikeluarkan Perusahaan terkait Perjanjian Keagenan ini. </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;c.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> dilaporkan kepada pihak berwajib atau melakukan perbuatan pidana termasuk namun tidak terbatas kepada tindak pidana penganiayaan, merusak milik <strong>Perusahaan</strong>,mabuk, membongkar rahasia <strong>Perusahaan</strong>, mengancam keselamatan teman sekerja dan/atau atasan, penyalahgunaan narkoba, dan pidana lain yang diancam dengan hukum pidana. </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;d.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> diketahui telah melakukan penggelapan atas premi dan/atau kontribusi yang diterimanya tanpa segera menyerahkannya kepada <strong>Perusahaan</strong> sesuai jangka waktu yang ditetapkan dalam Pasal 6 Perjanjian Keagenan ini. </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;e.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> telah ditetapkan sebagai tersangka dalam tindak pidana;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;f.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> meninggal dunia;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;g.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> secara langsung dan tidak langsung mengancam reputasi, menimbulkan kerugian ataupun menimbulkan resiko hukum bagi <strong>Perusahaan</strong>;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;h.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> tidak memenuhi persyaratan <em>Quick Start Training</em> (QST) dan tidak memperoleh lisensi dari Asosiasi Asuransi Jiwa Indonesia (AAJI) serta Kode Agen dari <strong>Perusahaan</strong> dalam jangka waktu 3 (tiga) bulan sejak ketentuan sebagaimana yang dimaksud dalam Pasal 3 ayat 3 Perjanjian Keagenan ini;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;i.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> terikat perjanjian keagenan atau perjanjian dengan pihak lain yang menyimpang dari ketentuan Perjanjian Keagenan ini, termasuk namun tidak terbatas sebagaimana dimaksud pasal 2 ayat 3 Perjanjian Keagenan ini.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;j.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> tidak memenuhi syarat untuk menjalankan perjanjian keagenan.</font></td></tr>";
			// Closes the a to j table and item 2's row, so items 3 and 4 are appended as rows of
			// Article 17's outer list.
			htmlSource.Html += "</table></font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1>Perjanjian Keagenan dapat diakhiri oleh Agen dengan serta merta dalam hal Agen merasa dirugikan atau alasan mendesak yang dapat diterima dan/atau disetujui Perusahaan.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;4.&nbsp;</font></td><td align=justify><font size=1>Perusahaan dan Agen sepakat masing-masing melepaskan/mengesampingkan ketentuan pasal 1266 dan pasal 1267 Kitab Undang-Undang Hukum Perdata sepanjang yang mengatur tata cara pembatalan Perjanjian Keagenan, sehingga mengenai pemutusan Perjanjian Keagenan ini tidak diperlukan putusan/ketetapan oleh Pengadilan.</font></td></tr>";
			htmlSource.Html += "</table></font></td></tr></table></td></tr></table></p></div><br />";

			// Article 18 covers what happens after termination. It has four bold-headed groups,
			// each holding its own lettered table, and every group's nested table is closed before
			// the next group's row starts.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 18<br />AKIBAT BERAKHIRNYA PERJANJIAN</strong></font></p></div>";
			// The introductory sentence closes its own font tag and a new one is opened for the
			// list table. Group 1's body cell is left open so its lettered table can be appended
			// inside it.
			htmlSource.Html += "<div><p align=justify><font size=1>Akibat berakhirnya Perjanjian Keagenan adalah :</font><font size=1><table><tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1><strong>Hak Imbalan Jasa</strong>";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td align=justify><font size=1>	<strong>Perusahaan</strong> akan membayar kepada <strong>Agen</strong> semua Imbalan Jasa yang terkumpul dan yang belum dibayar sampai dengan hari terakhir dalam bulan berjalan pada saat Perjanjian Keagenan ini berakhir.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1>Dalam hal <strong>Agen</strong> meninggal dunia pada saat Perjanjian Keagenan ini masih berlaku atas premi dari polis yang diproduksinya telah dibayar maka Imbalan Jasa yang menjadi hak <strong>Agen</strong> pada bulan terjadinya peristiwa tersebut akan dibayarkan kepada ahli waris yang sah kecuali ditetapkan lain dalam suatu perjanjian.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;c.&nbsp;</font></td><td align=justify><font size=1><strong>Perusahaan</strong> akan membayar saldo dari kewajiban yang harus dibayar kepada <strong>Agen</strong> seperti disebutkan dalam ayat 1 huruf a dan b di atas setelah dipotong atas kewajiban-kewajiban hutang Agen yang harus dibayar kepada <strong>Perusahaan</strong> tanpa melihat batas waktunya.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;d.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> tidak berhak lagi untuk menerima Imbalan Jasa atas hasil produksinya yang diterima dan disetujui oleh <strong>Perusahaan</strong> setelah tanggal Perjanjian Keagenan ini berakhir, atau untuk menerima Imbalan Jasa lainnya (bila ada) yang haknya baru timbul setelah tanggal Perjanjian Keagenan ini berakhir. </font></td></tr>";
			htmlSource.Html += "</table></font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1><strong>Sarana Kerja </strong>";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong> harus mengembalikan dokumen, catatan-catatan, buku pedoman, formulir-formulir dan sarana kerja milik <strong>Perusahaan</strong> yang digunakan <strong>Agen</strong>, paling lambat 3 (tiga) hari kerja sejak tanggal berakhirnya Perjanjian Keagenan ini.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1>Dalam hal dokumen, catatan-catatan, buku pedoman, formulir-formulir dan sarana kerja milik <strong>Perusahaan</strong> belum dikembalikan oleh <strong>Agen</strong>, <strong>Agen</strong> setuju bahwa Perusahaan menahan hak-hak <strong>Agen</strong> yang masih ada sampai dikembalikannya sarana kerja keagenan tersebut.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;c.&nbsp;</font></td><td align=justify><font size=1>Dalam hal <strong>Agen</strong> menerima fasilitas dari <strong>Perusahaan</strong>, dengan berakhirnya Perjanjian Keagenan, seluruh fasilitas akan berakhir.</font></td></tr>";
			htmlSource.Html += "</table></font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1><strong>Pembayaran Hutang </strong>";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td align=justify><font size=1>Dalam hal <strong>Agen</strong> mempunyai hutang kepada <strong>Perusahaan</strong>, <strong>Agen</strong> berkewajiban melunasi seluruh hutang selambat-lambatnya pada hari kerja sebelum tanggal berakhirnya Perjanjian Keagenan ini secara tunai dan seketika.</font></td></tr>";
			// Letter b hands unpaid debts over to the set-off rules of Article 13 by number,
			// linking these two articles.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1>Dalam hal <strong>Agen</strong> belum membayar lunas seluruh hutang tersebut, <strong>Perusahaan</strong> berhak untuk menjalankan Perjumpaan Hutang atau ketentuan Pasal 13 Perjanjian Keagenan ini</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;c.&nbsp;</font></td><td align=justify><font size=1>Dalam hal lewat 30 (tiga puluh) hari kalender setelah berakhirnya Perjanjian Keagenan, setelah mengurangkan dari Imbalan Jasa, <strong>Agen</strong> masih memiliki sisa kewajiban kepada <strong>Perusahaan</strong>, maka <strong>Perusahaan</strong> berhak untuk mengeksekusi menurut ketentuan hukum yang berlaku, termasuk namun tidak terbatas untuk menjual, semua jaminan-jaminan hutang <strong>Agen</strong> kepada <strong>Perusahaan</strong>.</font></td></tr>";
			// height=28 on this marker cell fixes a minimum height for this row only. The other
			// rows size themselves to their text.
			htmlSource.Html += "<tr><td height=28 valign=top><font size=1>&nbsp;d.&nbsp;</font></td><td align=justify><font size=1><strong>Perusahaan</strong> akan tetap menuntut pembayaran lunas hutang-hutang kepada <strong>Agen</strong> jika pemotongan kewajiban <strong>Agen</strong> serta penjualan jaminan sebagaimana disebutkan dalam huruf c pasal ini tidak mencukupi seluruh hutangnya.</font></td></tr>";
			htmlSource.Html += "</table></font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;4.&nbsp;</font></td><td align=justify><font size=1><strong>Premi yang belum dibayarkan kepada Perusahaan  </strong>";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td align=justify><font size=1>Dalam hal <strong>Agen</strong> telah menerima Premi dari Calon Nasabah dan belum diserahkan kepada <strong>Perusahaan</strong> pada tanggal berakhirnya Perjanjian Keagenan ini, maka <strong>Agen</strong> berkewajiban untuk menyerahkan kepada <strong>Perusahaan</strong> selambat-lambatnya 1 x 24 jam setelah berakhirnya Perjanjian Keagenan. </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1>Dalam hal sampai dengan 1 x 24 jam setelah berakhirnya Perjanjian Keagenan masih terdapat premi-premi yang belum disampaikan kepada <strong>Perusahaan</strong>, maka <strong>Perusahaan</strong> akan melaporkan tindakan <strong>Agen</strong> tersebut kepada aparat yang berwenang.</font></td></tr>";
			htmlSource.Html += "</table></font></td></tr>";
			// Closes group 4's row and Article 18's outer list, paragraph and div with a line
			// break.
			htmlSource.Html += "</table></font></td></tr></table></td></tr></table></p></div><br />";

			// Article 19 on notices is one paragraph of plain text with no list table. Its literal
			// day counts are part of the contract text, not computed values.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 19<br />PEMBERITAHUAN</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1>";
			htmlSource.Html += "Setiap pemberitahuan yang diberikan oleh masing-masing  pihak dalam Perjanjian Keagenan ini dianggap telah disampaikan secara patut jika dilakukan melalui surat/pos tercatat dan/atau surat elektronik ke alamat terakhir <strong>Agen</strong> yang diketahui <strong>Perusahaan</strong>, atau sebagaimana tercantum dalam Perjanjian Keagenan ini, atau ke alamat kantor Perusahaan dimana Agen ditugaskan (sebagaimana berlaku). Dalam hal pengiriman dilakukan melalui faksimili atau media elektronik, suatu pemberitahuan dianggap telah diterima oleh pihak penerima pada tanggal pengiriman itu asalkan setelah itu salinan asli dari faksimili atau berita elektronik yang telah dibubuhi tandatangan dikirimkan. Dalam hal pengiriman dilakukan melalui surat/pos tercatat maka pemberitahuan dianggap telah diterima pada tanggal 2 (dua) hari kalender sesudah pemberitahuan tersebut dikirimkan. </font></p></div><br />";

			// Article 20 on tax is one fixed paragraph of text with no list table and no data
			// inserted.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 20<br />PAJAK</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1>Atas Imbalan Jasa atau penghasilan lainnya dengan nama dan bentuk apapun yang dinyatakan sebagai penghasilan Agen, maka <strong>Perusahaan</strong> akan melakukan pemotongan pajak penghasilan sesuai dengan ketentuan perpajakan yang berlaku. Selanjutnya <strong>Perusahaan</strong> akan memberikan bukti potong kepada Agen yang penghasilannya telah dipotong Pajak Penghasilan.</font></p></div><br />";

			// Article 21 covers breaches and sanctions. Item 1 nests the graded measures a to c,
			// and letter b cites Article 2 by number. Letter c refers back to the warning in
			// letter a.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 21<br />PELANGGARAN PERJANJIAN DAN SANKSINYA</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1><table><tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1>Apabila <strong>Agen</strong> terbukti melakukan pelanggaran terhadap ketentuan-ketentuan yang telah ditetapkan dalam Perjanjian Keagenan ini maka sesuai dengan tingkat pelanggarannya, <strong>Perusahaan</strong> berhak melakukan hal-hal sebagai berikut:";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td align=justify><font size=1>Memberikan teguran lisan dan/atau tertulis yang harus dipenuhi oleh <strong>Agen</strong> dalam batas waktu yang telah ditetapkan dalam teguran tersebut, atau</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1>Menghentikan sementara kewenangan <strong>Agen</strong> untuk menjalankan Perjanjian Keagenan sebagaimana dimaksud dalam pasal 2, atau</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;c.&nbsp;</font></td><td align=justify><font size=1>Mengakhiri Perjanjian Keagenan ini seketika dan dengan serta merta apabila <strong>Agen</strong> masih juga melakukan pelanggaran setelah diberikan peringatan sebagaimana dimaksud pada huruf a di atas, atau apabila <strong>Agen</strong> melakukan tindakan pelanggaran yang bersifat pidana ataupun yang melanggar ketentuan perundang-undangan lainnya yang berlaku.</font></td></tr>";
			htmlSource.Html += "</table></font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1>Apabila pelanggaran yang dilakukan oleh <strong>Agen</strong> mengandung unsur-unsur tindak pidana, maka selain menjatuhkan sanksi sebagaimana dimaksud ayat 1 Pasal ini, Perusahaan juga berhak untuk melaporkan kepada pihak yang berwajib untuk diselesaikan melalui jalur hukum.</font></td></tr>";
			htmlSource.Html += "</table></font></td></tr></table></td></tr></table></p></div><br />";

			// Article 22 covers criminal and improper conduct. Item 2 nests the definitions a to
			// f, and item 3 follows as a sibling row once that nested table is closed.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 22<br />PERILAKU TINDAK PIDANA DAN TIDAK PANTAS DALAM MENJALANKAN BISNIS</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1><table><tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1>Perilaku tindak pidana dan tidak pantas adalah perbuatan yang sangat dilarang keras dilakukan dalam pelaksaanaan Perjanjian Keagenan ini maupun dalam kegiatan yang dilakukan sehari-hari sebagai warga negara Indonesia. Perusahaan akan menghentikan Perjanjian Keagenan ini dengan serta merta dan melaporkan setiap individu atau Agen kepada institusi kepada pihak yang berwenang, dengan tidak menutup kemungkinan untuk menuntut secara pidana maupun perdata atau memberi sanksi jika ditemukan bukti-bukti yang cukup untuk mendukung bahwa telah terjadi perilaku tindak pidana atau tidak pantas dalam Perjanjian Keagenan ini.  </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1>Cakupan perilaku tindak pidana dan tidak pantas adalah sebagaimana diatur dalam KUH Pidana dan/atau UU Nomor 11 Tahun 2008 tentang Informasi dan Transaksi Elektronik dan/atau UU yang mengatur tentang Pidana dan/atau SPKE dan/atau perubahannya. Perilaku tindak pidana dan tindak pantas termasuk namun tidak terbatas pada hal-hal di bawah ini:";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;a.&nbsp;</font></td><td align=justify><font size=1><strong>Pencucian Uang</strong> adalah segala perbuatan yang memenuhi unsur tindak pidana sebagaimana diatur dalam undang-undang pencegahan dan pemberantasan tindak pidana pencucian uang.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;b.&nbsp;</font></td><td align=justify><font size=1><strong>Pemalsuan</strong> adalah suatu tindak pidana pemalsuan sebagaimana diatur dalam KUH Pidana dan/atau UU Nomor 11 Tahun 2008 tentang Informasi dan Transaksi Elektronik dan/atau UU yang mengatur tentang Pidana dan/atau SPKE dan/atau perubahannya yang dilakukan dengan tujuan mengelabui nasabah atau Perusahaan atau pihak lain.</font></td></tr>";
			// Letter c repeats most of letter b's legal references word for word, so an edit to
			// those references has to be made in both rows.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;c.&nbsp;</font></td><td align=justify><font size=1><strong>Penipuan</strong> adalah suatu tindak pidana pemalsuan sebagaimana diatur dalam KUH Pidana dan/atau UU Nomor 11 Tahun 2008 tentang Informasi dan Transaksi Elektronik dan/atau UU yang mengatur tentang Pidana dan/atau SPKE dan/atau perubahannya, yang dilakukan secara sengaja menipu/mengelabui nasabah yang mengakibatkan kerugian pada pihak nasabah atau Perusahaan atau pihak lain yang sepatutnya tidak dilakukan.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;d.&nbsp;</font></td><td align=justify><font size=1><strong>Penyalahgunaan</strong> adalah suatu perbuatan apabila seorang agen secara sengaja menyalahgunakan uang/dana atau dokumen-dokumen atau kuasa yang dimiliki dan/atau telah dipercayakan oleh Perusahaan atau nasabah tetapi menggunakannya untuk kepentingan pribadi atau orang lain yang tidak berhak. Termasuk dalam pengertian ini adalah penundaan pembayaran premi kepada perusahaan yang diterima dari nasabah.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;e.&nbsp;</font></td><td align=justify><font size=1><strong>Fraud</strong> adalah tindakan yang dilakukan dengan perencanaan dan dengan tujuan untuk mengambil keuntungan secara melawan hukum atau menyimpang dari prinsip-prinsip kebanaran umum yang berlaku dan mengarah pada suatu tindakan kebohongan, penipuan atau pemalsuan, baik yang dilakukan terhadap perusahaan maupun terhadap para nasabah, termasuk dalam fraud adalah setiap keterlibatan Agen baik secara langsung dari fraud klaim yang dilakukan oleh Pemegang Polis.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;f.&nbsp;</font></td><td align=justify><font size=1><strong>Perilaku Tindak Pantas</strong> sebagaimana tercantum dalam SPKE.</font></td></tr>";
			htmlSource.Html += "</table></font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1>Perusahaan berhak untuk menyampaikan informasi mengenai indikasi pelanggaran kode etik dan/atau ketentuan peraturan perundang-undangan oleh pihak yang melakukan pemasaran, kepada asosiasi Perusahaan untuk tujuan penegakan kode etik, kepada Otoritas Jasa Keuangan untuk penegakan ketentuan peraturan perundangundangan di bidang jasa keuangan, dan/atau kepada pihak yang berwenang lainnya untuk tujuan penegakan hukum;</font></td></tr>";
			htmlSource.Html += "</table></font></td></tr></table></td></tr></table></p></div><br />";

			// Article 23 on governing law and dispute resolution is one plain paragraph with no
			// list table.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 23<br />HUKUM YANG BERLAKU DAN PENYELESAIAN SENGKETA</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1>Perjanjian Keagenan ini ditafsirkan menurut hukum Republik Indonesia dan penyelesaian atas sengketa yang timbul akibat Perjanjian Keagenan ini maka para Pihak setuju untuk diselesaikan melalui Lembaga Alternatif Penyelesaian Sengketa (LAPS) atau memilih kedudukan hukum di Kantor Panitera Pengadilan Negeri Jakarta Barat, Indonesia atau pengadilan lain yang menurut hukum yang berwenang untuk menerima dan mengadili sengketa yang timbul akibat pelaksanaan Perjanjian Keagenan ini.</font></p></div><br />";

			// Article 24 holds the agent's commitment to the associations' code of practice and
			// ethics in a two-item table.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 24<br />PENYATAAN AGEN TERHADAP SPKE AGEN ASURANSI JIWA</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1><table><tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1><strong>Agen</strong>Agen dengan ini menyatakan  telah membaca, mengerti dan oleh karenanya setuju dan tunduk kepada standar praktek, profesionalitas dan etika yang tercantum dalam Standar Praktik dan Kode Etik (SPKE) Agen Asuransi Jiwa untuk setiap kegiatan pemasaran dan penjualan produk-produk asuransi jiwa di Indonesia yang ditetapkan Asosiasi Asuransi Jiwa Indonesia (AAJI) dan/atau kode etik yang ditetapkan Asosiasi Asuransi Syariah Indonesia (AASI). </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1>Dalam hal <strong>Agen</strong> dengan ini menyatakan akan bersungguh-sungguh menjalankan SPKE tersebut dengan penuh tanggung jawab.</font></td></tr>";
			htmlSource.Html += "</table></td></tr></table></p></div><br />";

			// Article 25 holds the remaining provisions and is the last article. Everything
			// appended after it belongs to the appendix.
			htmlSource.Html += "<div><p align=center><font size=1><strong>PASAL 25<br />KETENTUAN LAIN</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1><table><tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1>Lampiran dalam Perjanjian Keagenan merupakan satu kesatuan dengan Perjanjian Keagenan yang hanya dapat diubah, diperbaiki, dihapus atau diperbaharui secara tertulis atas persetujuan <strong>Perusahaan</strong>. </font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1>Perjanjian Keagenan ini hanya dapat diubah, diperbaiki, ditambah, diperbaharui atas persetujuan <strong>Perusahaan</strong> yang akan menjadi satu kesatuan dan bagian yang tidak terpisahkan dari Perjanjian Keagenan, kecuali disebutkan lain.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1>	Perjanjian Keagenan ini berlaku untuk setiap atau sesuai lisensi keagenan sah yang dimiliki Agen.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;4.&nbsp;</font></td><td align=justify><font size=1>Hal-hal yang belum diatur dalam Perjanjian Keagenan ini apabila dikemudian hari dipandang perlu akan ditetapkan tersendiri yang merupakan satu kesatuan yang tak terpisahkan dari Perjanjian Keagenan.</font></td></tr>";
			htmlSource.Html += "</table></td></tr></table></p></div><br />";

			// The right-aligned bold heading marks the start of the appendix attached to the
			// agreement.
			htmlSource.Html += "<div><p align=right><font size=1><strong>Lampiran <br />PERJANJIAN KEAGENAN ASURANSI JIWA</strong></font></p></div>";


			// The appendix is a statement and consent signed by the agent. It repeats the agent's
			// personal details from party II using the same fields and the same offsets.
			htmlSource.Html += "<div><p align=center><font size=1><strong>Pernyataan Dan Persetujuan Agen</strong></font></p></div>";
			htmlSource.Html += "<div><p align=justify><font size=1>Saya yang bertanda tangan di bawah ini:";
			// The details table is wrapped in an outer single-cell table with a justified cell,
			// which places it inside the statement paragraph rather than flush with the page edge.
			htmlSource.Html += "<table><tr><td align=justify>";
			htmlSource.Html += "<font size=1><table cellpadding=0 cellspacing=0>";
			// This is the same 12-character cut of NAMAAGEN used in party II. If the two
			// expressions are not kept in step, the two copies of the agent's name in the document
			// will differ.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;Nama&nbsp;</font></td><td><font size=1>&nbsp;:&nbsp;</font></td><td><font size=1>" + HtmlText(news.NAMAAGEN.Substring(12, news.NAMAAGEN.Length - 12)) + ",</font></td></tr>";
			// The birth details again come from the fetched profile, so this row also shows only
			// separators when no profile was returned.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;Tempat Tanggal Lahir&nbsp;</font></td><td><font size=1>&nbsp;:&nbsp;</font></td><td><font size=1>" + HtmlText(tmp_lhr) + ", " + HtmlText(tgl_lhr) + ",</font></td></tr>";
			// The NIK here uses the same 9-character cut and length precondition as in party II.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;NIK(KTP)&nbsp;</font></td><td><font size=1>&nbsp;:&nbsp;</font></td><td><font size=1>" + HtmlText(news.NIK.Substring(9, news.NIK.Length - 9)) + ",</font></td></tr>";
			// The address here uses the same 9-character cut as in party II, and this row also has
			// no trailing comma because two continuation rows follow.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;Alamat sesuai KTP&nbsp;</font></td><td><font size=1>&nbsp;:&nbsp;</font></td><td><font size=1>" + HtmlText(news.ALAMAT.Substring(9, news.ALAMAT.Length - 9)) + "</font></td></tr>";
			// The continuation rows repeat party II's uncut address parts with the same blank
			// label cell and colon cell, so null parts again leave empty slots between the
			// separators.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;&nbsp;</font></td><td><font size=1>&nbsp;:&nbsp;</font></td><td><font size=1>" + HtmlText(news.RT) + ", " + HtmlText(news.RW) + ", " + HtmlText(news.KELURAHAN) + ", " + HtmlText(news.KECAMATAN) + "</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;&nbsp;</font></td><td><font size=1>&nbsp;:&nbsp;</font></td><td><font size=1>" + HtmlText(news.KAB_KOTA) + ", " + HtmlText(news.PROVINSI) + ", " + HtmlText(news.KODEPOS) + "</font></td></tr>";
			// Closes the details table, the wrapping single-cell table, the font, the paragraph
			// and the div, in reverse order of opening.
			htmlSource.Html += "</table></font></td></tr></table></font></p></div>";
			// The numbered declarations that follow sit in their own table after the statement's
			// introductory sentence.
			htmlSource.Html += "<div><p align=justify><font size=1>dengan kesadaran dan keadaan sebenarnya saya menyatakan dan setuju bahwa saya:</font>";
			htmlSource.Html += "<table>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;1.&nbsp;</font></td><td align=justify><font size=1>telah membaca, mengerti, menyetujui isi dari Perjanjian Keagenan Asuransi Jiwa beserta lampirannya;</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;2.&nbsp;</font></td><td align=justify><font size=1>bersedia untuk melaksanakan dan melakukan seluruh isi dan ketentuan dalam Perjanjian Keagenan Asuransi Jiwa beserta lampirannya;</font></td></tr>";
			// Items 3 to 6 name the company in literal text instead of reusing a shared value. A
			// change to the company name has to be made in each of these rows and in party I.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;3.&nbsp;</font></td><td align=justify><font size=1>akan tunduk dan terikat pada Standar Praktik dan Kode Etik (SPKE) Agen Asuransi Jiwa yang dikeluarkan AAJI dan/atau AASI atau peraturan atau ketentuan yang dibuat oleh Contoh Proteksi Sentosa (dan seluruh perubahannya apabila ada).</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;4.&nbsp;</font></td><td align=justify><font size=1>bertanggung jawab dalam segala hal perbuatan hukum yang dilakukan terhadap nasabah apabila perbuatan tersebut melanggar/melawan hukum, yang mana perbuatan tersebut dilakukan tanpa sepengetahuan atau di luar tanggung jawab atau bukan merupakan kebijaksanaan dan aturan Contoh Proteksi Sentosa.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;5.&nbsp;</font></td><td align=justify><font size=1>	menyatakan dan menjamin segala perbuatan yang melanggar/melawan hukum, akan mengambil tanggung jawab dan membebaskan Contoh Proteksi Sentosa dari segala tanggung jawab yang timbul, tuntutan hukum, kewajiban, gugatan hukum, dan klaim dalam bentuk apapun dari pihak manapun.</font></td></tr>";
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;6.&nbsp;</font></td><td align=justify><font size=1>	memberikan persetujuan kepada Contoh Proteksi Sentosa untuk menyimpan dan/atau menggunakan dan/atau menyediakan data/informasi pribadi saya bagi kepentingan Contoh Proteksi Sentosa dan pihak yang berkepentingan lainnya melalui media cetak dan media elektronik yang berada di dalam atau di luar wilayah Indonesia.</font></td></tr>";
			// The 180-day period in item 7 is contract text only. Nothing in this code computes or
			// checks it.
			htmlSource.Html += "<tr><td valign=top><font size=1>&nbsp;7.&nbsp;</font></td><td align=justify><font size=1>Dalam waktu tidak lebih dari 180 (seratus delapan puluh hari) sejak tanggal Pernyataan dan Persetujuan Agen ini saya tidak lulus ujian sertifikasi dan/atau tidak mendapatkan nomor lisensi AAJI dan/atau AASI, maka saya menyatakan mundur dari Perjanjian Keagenan dan keluar dari keagenan Contoh Proteksi Sentosa.</font></td></tr>";
			htmlSource.Html += "</table></td></tr></table></p></div>";

			// The signature block follows: a caption, a stamp box, a signature underline and the
			// signer's role label, each in its own left-aligned div.
			htmlSource.Html += "<div><p align=left><font size=1>Yang menyatakan dan setuju,</font></p></div>";
			// The stamp box is a 50 by 50 pixel single-cell table with border=1 and no padding or
			// spacing, which draws one outline. It is centred in a 100-pixel-wide outer table.
			htmlSource.Html += "<div><p align=left><font size=1><table width=100><tr><td align=center><table width=50 height=50 border=1 cellpadding=0 cellspacing=0 bordercolor=#000000><tr><td><div align=center><font size=1>Meterai</font></font></td></tr></table></td></tr></table></font></p></div>";
			// The signature line is a run of underscores, left blank for a handwritten signature
			// because no field is inserted here.
			htmlSource.Html += "<div><p align=left><font size=1>___________________</font></p></div>";
			// The role label is indented with non-breaking spaces because ordinary leading spaces
			// would collapse, and the label would then sit flush left instead of under the
			// signature line.
			htmlSource.Html += "<div><p align=left><font size=1>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;AGEN</font></p></div>";
			// Closes the body and html that the first assignment opened, ending the document with
			// a final line break.
			htmlSource.Html += "<br /></body></html>";

			// This is the only point where the web view's content changes, and it comes after the
			// profile await. If a field check throws earlier in the method, this line is never
			// reached and the view keeps its previous source.
			viewKontent.Source = htmlSource;
		}
	}
}
