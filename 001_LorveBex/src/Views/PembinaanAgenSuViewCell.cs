/*
 * A list row for a DataPembinaanAuto item: an icon, title and description, and View and Video
 * buttons. OnAppearing fills the labels from BindingContext and shows Video only when VIDEO has
 * text. View chooses a page from FILE, exact TITLE matches and ADASUB, and pushes it modally on
 * App.PageHome. One title first asks the server whether its simulation is enabled. Video opens the
 * VIDEO address with the system.
 */
using System;
using LorveBex.Models;
using SQLite;
using Xamarin.Forms;
using LorveBex.Utils;
using static LorveBex.Utils.ServiceWellario;
using LorveBex.Utils.Tables;
using Xamarin.Essentials;
using Plugin.Media.Abstractions;
using EAF.Utils;
using ImageCircle.Forms.Plugin.Abstractions;

namespace LorveBex.Views
{
  public class PembinaanAgenSuViewCell : ViewCell
  {
    /// <summary>
    /// Built once in the constructor and filled from BindingContext each time the cell appears or a
    /// button is clicked.
    /// </summary>
    Label lblTitle, lblDesc;
    Button btnView, btnYoutube;
    Image img;

    protected override void OnAppearing()
    {
      // Direct cast: a null BindingContext throws NullReferenceException at Data.TITLE, and
      // another type throws InvalidCastException.
      DataPembinaanAuto Data = (DataPembinaanAuto)BindingContext;
      lblTitle.Text = Data.TITLE;
      lblDesc.Text = Data.DESC;

      // A null or empty VIDEO hides the button.
      if (!string.IsNullOrEmpty(Data.VIDEO))
      {
        btnYoutube.IsVisible = true;
      }
      else
      {
        btnYoutube.IsVisible = false;
      }

      // Every row shows the same icon.
      img.Source = "attachment.png";

      base.OnAppearing();
    }

    public PembinaanAgenSuViewCell()
    {
      img = new Image() { WidthRequest = 32, HeightRequest = 32 };
      lblTitle = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
      lblDesc = new Label() { TextColor = Color.Gray, FontSize = App.RatioTextSize };

      btnView = new Button()
      {
        HorizontalOptions = LayoutOptions.Center,
        VerticalOptions = LayoutOptions.Start,
        Text = "View",
        FontSize = App.RatioTextSize,
        BackgroundColor = Color.FromHex("#11C0EC"),
        BorderRadius = 4,
        HeightRequest = 42,
        TextColor = Color.White,
      };
      btnView.Clicked += BtnView_Clicked;

      btnYoutube = new Button()
      {
        HorizontalOptions = LayoutOptions.Center,
        VerticalOptions = LayoutOptions.Start,
        Text = "Video",
        BackgroundColor = Color.FromHex("#11C0EC"),
        BorderRadius = 4,
        HeightRequest = 42,
        FontSize = App.RatioTextSize,
        TextColor = Color.White,

      };
      btnYoutube.Clicked += BtnYoutube_Clicked;

      // Three columns: the icon, an expanding text column, and the buttons pinned to the end.
      StackLayout MainLayout = new StackLayout
      {
        Padding = new Thickness(10),
        Orientation = StackOrientation.Horizontal,
        HorizontalOptions = LayoutOptions.FillAndExpand,
        VerticalOptions = LayoutOptions.FillAndExpand,

        Children = {
          new StackLayout{
                    Children={
                      img,
                    }
                },
          new StackLayout{
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10, 0, 0, 0),
                        Children = {
                        lblTitle,
                        lblDesc
                        }
                    },
                    new StackLayout{
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Vertical,
                        Children ={
                        btnView,
                        btnYoutube
                        }
                    }
        }
      };

      this.View = MainLayout;
    }

    private async void BtnView_Clicked(object sender, EventArgs e)
    {
      // The as-cast makes a click with no DataPembinaanAuto bound do nothing.
      DataPembinaanAuto MyData = this.BindingContext as DataPembinaanAuto;
      if (MyData != null)
      {
        lblTitle.Text = MyData.TITLE;
        lblDesc.Text = MyData.DESC;

        // When FILE is set, ADASUB 0 opens PembinaanAgenFileAuto and any other value opens
        // PembinaanAgenSubAuto, both for IDPARENT. When FILE is null, exact titles pick a
        // simulation form and any other title follows the same ADASUB rule.
        if (MyData.FILE != null)
        {
          if (MyData.ADASUB==0)
          {
            // Every page opened here is wrapped in a NavigationPage titled "Pembinaan - " plus
            // TITLE and pushed on App.PageHome, not on the page that holds the list.
            await App.PageHome.Navigation.PushModalAsync(new NavigationPage(new PembinaanAgenFileAuto(MyData.IDPARENT)) { Title = "Pembinaan - " + MyData.TITLE, BarTextColor = Color.White }, true);
          }
          else
          {
            await App.PageHome.Navigation.PushModalAsync(new NavigationPage(new PembinaanAgenSubAuto(MyData.IDPARENT)) { Title = "Pembinaan - " + MyData.TITLE, BarTextColor = Color.White }, true);
          }
          
        }
        else
        {
          // Titles are compared with ==, so the match is ordinal and case-sensitive; a title
          // differing by one letter falls to the ADASUB branch.
          if (MyData.TITLE == "Simulasi Manfaat GalriDor Pro")
          {
            await App.PageHome.Navigation.PushModalAsync(new NavigationPage(new FormSimulasiIlustrasi()) { Title = "Pembinaan - " + MyData.TITLE, BarTextColor = Color.White }, true);
          }
          else if (MyData.TITLE == "Simulasi Manfaat Gain Protection")
          {
            await App.PageHome.Navigation.PushModalAsync(new NavigationPage(new FormSimulasiIlustrasiGain()) { Title = "Pembinaan - " + MyData.TITLE, BarTextColor = Color.White }, true);
          }
          else if (MyData.TITLE == "Simulasi Manfaat RensaZo")
          {
            // Asks ParameterRensazo with Param=1 and expects the reply as a string.
            HttpRequest request = new HttpRequest();
            // The server returns "0" while the RensaZo simulation is disabled; any other value,
            // null included, opens the form.
            var hasil = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ParameterRensazo", string.Format("Param={0}", "1"), typeof(string)) as string;
            if (hasil == "0")
            {
              await App.PageHome.DisplayAlert("Coming Soon", "Coming Soon", "Ok");
            }
            else
            {
              await App.PageHome.Navigation.PushModalAsync(new NavigationPage(new FormSimulasiIlustrasiRensaZo()) { Title = "Pembinaan - " + MyData.TITLE, BarTextColor = Color.White }, true);
            }            
          }        
          else if (MyData.TITLE == "Simulasi Manfaat Asuransi Istikmal")
          {
            await App.PageHome.Navigation.PushModalAsync(new NavigationPage(new FormSimulasiIlustrasiIstikmal()) { Title = "Pembinaan - " + MyData.TITLE, BarTextColor = Color.White }, true);
          }
          else
          {
            // Same routing as the FILE branch; for example, ADASUB 2 opens PembinaanAgenSubAuto.
            if (MyData.ADASUB == 0)
            {
              await App.PageHome.Navigation.PushModalAsync(new NavigationPage(new PembinaanAgenFileAuto(MyData.IDPARENT)) { Title = "Pembinaan - " + MyData.TITLE, BarTextColor = Color.White }, true);
            }
            else
            {
              await App.PageHome.Navigation.PushModalAsync(new NavigationPage(new PembinaanAgenSubAuto(MyData.IDPARENT)) { Title = "Pembinaan - " + MyData.TITLE, BarTextColor = Color.White }, true);
            }
          }
        }
      }
    }

    private void BtnYoutube_Clicked(object sender, EventArgs e)
    {
      // Same as the View handler: nothing happens when no DataPembinaanAuto is bound.
      DataPembinaanAuto MyData = this.BindingContext as DataPembinaanAuto;
      if (MyData != null)
      {
        lblTitle.Text = MyData.TITLE;
        lblDesc.Text = MyData.DESC;

        // new Uri throws on a null or malformed VIDEO; the button is hidden only when VIDEO is
        // null or empty.
        Device.OpenUri(new Uri(MyData.VIDEO));
      }
    }
  }
}
