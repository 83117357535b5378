/*
 * A list cell that shows one TableJaringan record's member name and ID, with a View button and a
 * Dashboard button. The constructor builds the whole control tree once. OnAppearing then hides
 * most of it and fills two labels from the bound record. View reloads the current FormJaringan
 * page for this member's ID and swaps itself for a spinner while the static
 * FormJaringan.IsLoadingJaringan flag blocks further taps. Dashboard opens DetailDashboard
 * modally, bound to the same record. The View handler finds its spinner by position, so it depends
 * on the child order set in the constructor.
 */
using System;
using Syncfusion.Pdf;
using Xamarin.Forms;

using Plugin.Media;
using Plugin.Media.Abstractions;
using ImageCircle.Forms.Plugin.Abstractions;
using LorveBex.Utils.Tables;
using LorveBex.Controls;

using Xamarin.Forms.Xaml;


using LorveBex.Utils;

namespace LorveBex.Views
{
    /// <summary>
    /// Expects its BindingContext to be a TableJaringan, because each handler and OnAppearing cast
    /// it directly.
    /// </summary>
    public class JaringanListViewIdSelectCell : ViewCell
    {
        /// <summary>
        /// parentInfo starts hidden and OnAppearing keeps it hidden, so vetDetailsLayout is the
        /// only section the user sees.
        /// </summary>
        private StackLayout parentInfo, vetDetailsLayout;
        /// <summary>
        /// Of these labels, only lblNamaChildren and lblIdAnggota get text in this class; the rest
        /// stay empty.
        /// </summary>
        private Label lblLevel, lblIdAnggota, lblNama, lblHeaderPremiPribadi, lblHeaderPremiGroup, lblNamaParent, lblNamaChildren, lblNoMember, lblNoPolis, lblPremiPribadi, lblPremiGroup, lblPremiPribadiSystem, lblPremiGroupSystem;
        private Label lblJumlahDownline, lblKodeAgen, lblStatusAgen, lblNoLisensi;
        /// <summary>
        /// A 16x16 box with corner radius 8 draws as a circle, but OnAppearing hides it.
        /// </summary>
        private RoundedBox boxViewStatus;
        private StackLayout detailChildren;
        /// <summary>
        /// A BindingContext of another type throws InvalidCastException on the cast. A null
        /// BindingContext leaves data null and throws NullReferenceException when the name label is
        /// set.
        /// </summary>
        protected async override void OnAppearing()
        {
            var data = (TableJaringan)BindingContext;
            // These visibility settings are applied again on every appearance, so a reused cell
            // returns to the same state each time.
            vetDetailsLayout.IsVisible = true;
            parentInfo.IsVisible = false;
            lblLevel.IsVisible = false;
            lblNama.IsVisible = false;
            lblHeaderPremiGroup.IsVisible = false;
            lblHeaderPremiPribadi.IsVisible = false;
            boxViewStatus.IsVisible = false;
            // With ID_ANGGOTA 1001, for example, the ID label below reads "No. ID : 1001".
            lblNamaChildren.Text = "Nama : " + data.NAMA_ANGGOTA;
            lblIdAnggota.Text = "No. ID : " + data.ID_ANGGOTA;
            base.OnAppearing();
        }

        /// <summary>
        /// Wraps the dashboard in a NavigationPage so it gets a white-text title bar. It is pushed
        /// on App.PageHome's navigation, not on the page that holds the list.
        /// </summary>
        private async void BtnDashboard_Clicked(object sender, EventArgs e)
        {
            var data = (TableJaringan)BindingContext;

            var currentPage = new Views.DetailDashboard()
            {
                BindingContext = data
            };
            var page = new NavigationPage(currentPage);
            page.Title = "Dashboard";
            page.BarTextColor = Color.White;

            await App.PageHome.Navigation.PushModalAsync(page, true);
        }

        private async void BtnDetail_Clicked(object sender, EventArgs e)
        {
            // The flag is static, so while any cell is loading, a tap on View in every cell
            // returns here.
            if (FormJaringan.IsLoadingJaringan)
                return;
            
            var btn = (Button)sender;
            // The button's parent is the right-hand stack built in the constructor, whose children
            // are the spinner, View and Dashboard in that order. Index 0 is therefore the spinner,
            // and the cast throws if that order changes.
            var parent = (StackLayout)btn.ParentView;
            if (parent != null)
            {
                var activityIndicator = (ActivityIndicator)parent.Children[0];
                var id_anggota = ((TableJaringan)BindingContext).ID_ANGGOTA;

                if (activityIndicator != null)
                {
                    activityIndicator.IsVisible = true;
                    btn.IsVisible = false;
                    // The flag is set before the await, so taps made during the load are ignored
                    // by the check above.
                    FormJaringan.IsLoadingJaringan = true;
                    // The explicit cast throws if App.Page is some other page type. The null check
                    // only covers App.Page being null.
                    var current = (FormJaringan)App.Page;
                    if (current != null)
                    {
                        // These static fields on FormJaringan are set before InitData runs for
                        // this member's ID.
                        FormJaringan.FromSearch = true;
                        FormJaringan.Level = 1;
                        await current.InitData(id_anggota);
                        // Exceptions from restoring the spinner and button are swallowed, so the
                        // flag reset below still runs.
                        try
                        {
                            activityIndicator.IsVisible = false;
                            btn.IsVisible = true;
                        }
                        catch (Exception)
                        {
                        }
                        
                    }
                    // Reached whether or not a FormJaringan page was found, so the flag is cleared
                    // in both cases.
                    FormJaringan.IsLoadingJaringan = false;
                }
            }
        }

        /// <summary>
        /// Builds every control up front. OnAppearing later changes only their visibility and text,
        /// never the structure.
        /// </summary>
        public JaringanListViewIdSelectCell()
        {
            // Padding order is left, top, right, bottom, giving a 15 left inset and 10 on the
            // other sides.
            parentInfo = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 10, 10, 10),
                Spacing = 0,
                IsVisible = false,
            };

            boxViewStatus = new RoundedBox()
            {
                CornerRadius = 8,
                BackgroundColor = Color.Blue,
                Color = Color.Blue,
                WidthRequest = 16,
                HeightRequest = 16,
            };

            lblNamaParent = new Label
            {
                TextColor = Xamarin.Forms.Color.Black,
                FontSize = App.RatioTextSize,
            };
            lblNoMember = new Label
            {
                TextColor = Xamarin.Forms.Color.Black,
                FontSize = App.RatioTextSize,
            };
            lblNoPolis = new Label
            {
                TextColor = Xamarin.Forms.Color.Black,
                FontSize = App.RatioTextSize,
            };
            lblPremiPribadi = new Label
            {
                TextColor = Xamarin.Forms.Color.Black,
                FontSize = App.RatioTextSize,
            };
            lblPremiGroup = new Label
            {
                TextColor = Xamarin.Forms.Color.Black,
                FontSize = App.RatioTextSize,
            };
            lblPremiPribadiSystem = new Label
            {
                TextColor = Xamarin.Forms.Color.Black,
                FontSize = App.RatioTextSize,
            };
            lblPremiGroupSystem = new Label
            {
                TextColor = Xamarin.Forms.Color.Black,
                FontSize = App.RatioTextSize,
            };
            lblJumlahDownline = new Label
            {
                TextColor = Xamarin.Forms.Color.Black,
                FontSize = App.RatioTextSize,
            };
            lblKodeAgen = new Label
            {
                TextColor = Xamarin.Forms.Color.Black,
                FontSize = App.RatioTextSize,
            };
            lblStatusAgen = new Label
            {
                TextColor = Xamarin.Forms.Color.Black,
                FontSize = App.RatioTextSize,
            };
            lblNoLisensi = new Label
            {
                TextColor = Xamarin.Forms.Color.Black,
                FontSize = App.RatioTextSize,
            };
            // This section lists the parent's member number, personal premium, downline count and
            // agent fields, one label per row.
            parentInfo.Children.Add(lblNamaParent);
            parentInfo.Children.Add(lblNoMember);
            parentInfo.Children.Add(lblPremiPribadi);
            parentInfo.Children.Add(lblPremiPribadiSystem);
            parentInfo.Children.Add(lblJumlahDownline);
            parentInfo.Children.Add(lblStatusAgen);
            parentInfo.Children.Add(lblKodeAgen);
            parentInfo.Children.Add(lblNoLisensi);

            // These labels fill the visible text column. OnAppearing hides lblLevel, lblNama and
            // both header labels, leaving the name and ID.
            lblLevel = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Xamarin.Forms.Color.Black,
            };
            lblNamaChildren = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Xamarin.Forms.Color.Black,
            };
            lblNama = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Xamarin.Forms.Color.Black,
            };
            lblIdAnggota = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Xamarin.Forms.Color.Black,
            };
            lblHeaderPremiPribadi = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Xamarin.Forms.Color.Black,
            };
            lblHeaderPremiGroup = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Xamarin.Forms.Color.Black,
            };
            // Added to the root stack empty, and nothing in this class adds children to it.
            detailChildren = new StackLayout()
            {
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
            };
            // Forms one horizontal row with three columns: the status dot, the text labels, and
            // the spinner with its buttons.
            vetDetailsLayout = new StackLayout()
            {
                Spacing = 0,
                Padding = new Thickness(15, 10, 10, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    new StackLayout()
                    {
                        // Zero spacing keeps the three columns packed together, so the text column
                        // can expand across the remaining width.
                        Spacing = 0,
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children = {
                            new StackLayout()
                            {
                                // The 3-unit top padding nudges the dot down to sit beside the
                                // first text line.
                                Padding = new Thickness(0, 3, 5, 0),
                                Children = {boxViewStatus},
                            },
                            new StackLayout()
                            {
                                Spacing = 0,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Children = {
                                    lblLevel,
                                    lblNamaChildren,
                                    lblIdAnggota,
                                    lblStatusAgen,
                                    lblKodeAgen,
                                    lblNoLisensi,
                                    lblHeaderPremiGroup,
                                    lblNama,
                                    lblHeaderPremiPribadi,
                                }
                            },
                            new StackLayout()
                            {
                                Children = {
                                    new ActivityIndicator
                                    {
                                        // The spinner is already running but hidden, so
                                        // BtnDetail_Clicked only has to toggle IsVisible to show
                                        // it animating.
                                        IsRunning  = true,
                                        IsVisible = false
                                    },
                                    new Button
                                    {
                                        Text = "View",
                                        HorizontalOptions = LayoutOptions.Center,
                                        VerticalOptions = LayoutOptions.Start,
                                        FontSize = App.RatioTextSize,
                                        BackgroundColor = Color.FromHex("#11C0EC"),
                                        BorderRadius = 4,
                                        HeightRequest = 42,
                                    }.Apply(x=> { x.Clicked += BtnDetail_Clicked; }),
                                    new Button
                                    {
                                        Text = "Dashboard",
                                        HorizontalOptions = LayoutOptions.Center,
                                        VerticalOptions = LayoutOptions.Start,
                                        FontSize = App.RatioTextSize,
                                        BackgroundColor = Color.FromHex("#11C0EC"),
                                        BorderRadius = 4,
                                        HeightRequest = 42,
                                    }.Apply(dash=> { dash.Clicked += BtnDashboard_Clicked; }),
                                },
                            }
                        }
                    }
                }
            };
            // The root stack places parentInfo above vetDetailsLayout and detailChildren, with 5
            // units of side padding.
            var stack = new StackLayout
            {
                Padding = new Thickness(5, 0, 5, 0),
                Children = {
                    parentInfo,
                    vetDetailsLayout,
                    detailChildren,
                },
                Orientation = StackOrientation.Vertical,
            };

            // The cell's View is assigned once here. Later changes happen only through the fields
            // kept above.
            View = stack;
        }
    }
}
