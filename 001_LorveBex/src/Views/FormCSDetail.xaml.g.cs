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
            layoutBack = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "layoutBack");
            btnBack = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "btnBack");
            lblHeaderMenu = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblHeaderMenu");
            lblKomentar = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblKomentar");
            btnClose = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "btnClose");
            btnReOpen = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "btnReOpen");
            viewKontent = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.WebView>(this, "viewKontent");
        }
	}
}
