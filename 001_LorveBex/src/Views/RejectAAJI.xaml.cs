/*
 * A modal page for rejecting an approval. Its single Submit toolbar button takes the bound
 * TableDaftar item and the typed reason and posts them as form data to the "RejectApproval" REST
 * call. On success it refreshes FormApprove, closes FormSPAJ and pops itself. Both fields must be
 * set by the caller, since nothing on this page assigns them.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using LorveBex.Utils.Tables;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace LorveBex.Views
{
    /// <summary>
	/// Halaman penolakan approval SPAJ.
    /// </summary>
    public partial class RejectAAJI : ContentPage
    {
	    /// <summary>
	    /// Set before the request and cleared after the reply is handled, so taps during the await
	    /// are ignored.
	    /// </summary>
	    private bool IsRequest = false;

	    public List<StaterKitApproveGroup> DataSourceApproval;
	    public FormApprovalAAJI FormApprove;
	    public FormFormulirSPAJ FormSPAJ;

        /// <summary>
	    /// Konstruktor Utama
	    /// </summary>
        public RejectAAJI()
        {
            InitializeComponent();

            this.ToolbarItems.Clear();
            this.ToolbarItems.Add(new ToolbarItem
            {
                Text = "Submit",
                Order = ToolbarItemOrder.Primary
            });
            // Index 0 is the Submit item, because the list was just cleared and only that item was
            // added.
            this.ToolbarItems[0].Clicked += RejectAAJI_Clicked;

            lblAlasanReject.FontSize = 18 * App.PixelRatioTextSize;
            lblAlasanReject.TextColor = Color.Silver;
        }

	    private async void RejectAAJI_Clicked(object sender, EventArgs e)
	    {
		    if (IsRequest)
			    return;

		    // The BindingContext must be a TableDaftar, and its IDSTATERKIT is the only ID sent.
		    var task = (TableDaftar) BindingContext;

		    IsRequest = true;

		    var _ListApprove = new List<string>
		    {
			    task.IDSTATERKIT
		    };

		    // One ID is serialized as a one-element JSON array.
		    var _dataApprove = JsonConvert.SerializeObject(_ListApprove);

		    var httpContent = new FormUrlEncodedContent(new[]
		    {
			    new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
			    new KeyValuePair<string, string>("Data", _dataApprove),
			    new KeyValuePair<string, string>("Message", txtAlasanReject.Text)
		    });

		    var request = new EAF.Utils.HttpRequest();
		    var permohonanModelView = await request.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User,
			    "RejectApproval", httpContent, typeof(Models.RejectModelView)) as Models.RejectModelView;

		    // Only STATUS 1 counts as success; any other value shows the failure alert and leaves
		    // the page open.
		    if (permohonanModelView.STATUS == 1)
		    {
				FormApprove.BtnRefresh_Clicked(null, new EventArgs());

			    await DisplayAlert("Approval SPAJ", "Reject SPAJ berhasil.", "Ok");

			    FormSPAJ.CloseSPAJ();
			    await Navigation.PopModalAsync();
		    }
		    else
		    {
			    await DisplayAlert("Approval SPAJ", "Reject SPAJ tidak berhasil.", "Ok");
		    }
            IsRequest = false;
	    }

	    private async void RejectAAJI_Clicked1(object sender, EventArgs e)
	    {
		    await Navigation.PopModalAsync();
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
