/*
 * Shows the fixed exam date, city and location for the signed-in user. The constructor sizes the
 * labels and hooks up the submit button, then starts caridata without waiting for it. caridata
 * fetches the user's draft registration and fills the labels only when its status is 3.
 */
using LorveBex.Models;
using EAF.Utils;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
	public partial class FormKonfirmasiAAJI : ContentPage
	{

        public FormKonfirmasiAAJI()
        {
            InitializeComponent();
            lblTglUjianTetap.FontSize = App.RatioTextSize;
            lblKota.FontSize = App.RatioTextSize;
            lblLokasi.FontSize = App.RatioTextSize; 
            btnSubmit.Clicked += BtnSubmit_Clicked;
            btnSubmit.FontSize = App.RatioTextSize;
            caridata();
        }
        /// <summary>
        /// Runs as async void, so the constructor returns before the request finishes and the
        /// labels are filled later. A null result, or any status other than 3, leaves the labels as
        /// the XAML set them.
        /// </summary>
        public async void caridata()
        {
            EAF.Utils.HttpRequest httpRequest = new EAF.Utils.HttpRequest();
            // The query string carries the current user's USERID as idmember. The reply is cast
            // with "as", so a reply of another type becomes null.
            MST_DAFTAR_AAJI res = await httpRequest.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.Agen, EAF.Utils.HttpRequest.METHOD.GET, "DataDraftRefAAJI", string.Format("idmember={0}", App.CurrentUser.USERID, ""), typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;
            if (res != null)
            {
                if (res.Status_Daftar == 3)
                {
                    // Each label gets a fixed prefix followed by the raw field value, so a null
                    // field shows only the prefix.
                    lblTglUjianTetap.Text = "Tanggal Ujian Tetap : " + res.Tgl_Ujian_Request;
                    lblKota.Text = "Kota : " + res.Kota_Ujian;
                    lblLokasi.Text = "Lokasi : " + res.Lokasi_Ujian;
                }
            }
        }
        private void BtnSubmit_Clicked(object sender, EventArgs e)
        {
        }
    }
}
