namespace LorveBex.Views
{
	
	
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views/FormCSDetail.xaml")]
	public partial class FormCSDetail : global::Xamarin.Forms.ContentPage
	{
		
		private global::Xamarin.Forms.StackLayout layoutBack;
		
		private global::Xamarin.Forms.Image btnBack;
		
		private global::Xamarin.Forms.Label lblHeaderMenu;
		
		private global::Xamarin.Forms.Label lblKomentar;
		
		private global::Xamarin.Forms.Button btnClose;
		
		private global::Xamarin.Forms.Button btnReOpen;
		
		private global::Xamarin.Forms.WebView viewKontent;
		
		private void InitializeComponent()
		{
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(FormCSDetail));
            layoutBack = this.FindByName<global::Xamarin.Forms.StackLayout>("layoutBack");
            btnBack = this.FindByName<global::Xamarin.Forms.Image>("btnBack");
            lblHeaderMenu = this.FindByName<global::Xamarin.Forms.Label>("lblHeaderMenu");
            lblKomentar = this.FindByName<global::Xamarin.Forms.Label>("lblKomentar");
            btnClose = this.FindByName<global::Xamarin.Forms.Button>("btnClose");
            btnReOpen = this.FindByName<global::Xamarin.Forms.Button>("btnReOpen");
            viewKontent = this.FindByName<global::Xamarin.Forms.WebView>("viewKontent");
        }
	}
}
