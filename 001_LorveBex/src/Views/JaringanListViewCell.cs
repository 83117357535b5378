/*
 * Builds a list cell for a member network, with a summary block (parentInfo) and a detail row
 * (vetDetailsLayout) made once in the constructor. OnAppearing reads the bound TableJaringan each
 * time the cell appears and resets visibility first, so a reused cell starts clean. For RECNUM 0
 * it fills the summary labels and hides the detail row. Otherwise it indents, fills and colours
 * the detail row. The View button asks the current FormJaringan page to load members under the
 * row's ID_ANGGOTA, guarded by the static IsLoadingJaringan flag. Dashboard opens a modal
 * dashboard bound to the same row.
 */
using Syncfusion.SfChart.XForms;
using System;
using Xamarin.Forms;

namespace LorveBex.Views
{
    public class JaringanListViewCell : ViewCell
    {


        /// <summary>
        /// Summary block filled when RECNUM is 0. OnAppearing sets it hidden in both branches.
        /// </summary>
        StackLayout parentInfo;

        /// <summary>
        /// Detail row for members. Its left padding marks the network level.
        /// </summary>
        StackLayout vetDetailsLayout;

        Label lblLevel;

        Label lblIdAnggota;

        Label lblNama;

        Label lblHeaderPremiPribadi;

        Label lblHeaderPremiGroup;

        Label lblNamaParent;

        /// <summary>
        /// Name line of the detail row. lblNamaParent is its counterpart in the summary block.
        /// </summary>
        Label lblNamaChildren;

        Label lblNoMember;

        Label lblNoPolis;

        Label lblPremiPribadi;

        Label lblPremiGroup;

        Label lblPremiPribadiSystem;

        /// <summary>
        /// lblNoPolis, lblPremiGroup and lblPremiGroupSystem are created in the constructor but are
        /// not added to any layout here.
        /// </summary>
        Label lblPremiGroupSystem;

        Label lblJumlahDownline;

        Label lblKodeAgen;

        /// <summary>
        /// lblStatusAgen and lblKodeAgen are single instances added to both the summary block and
        /// the detail column.
        /// </summary>
        Label lblStatusAgen;

        /// <summary>
        /// Marker whose colour OnAppearing picks from STATUSMEMBER.
        /// </summary>
        Controls.RoundedBox boxViewStatus;

        /// <summary>
        /// Empty vertical stack placed last in the cell's root layout.
        /// </summary>
        StackLayout detailChildren;

        protected async override void OnAppearing()
        {
            // A direct cast, so a BindingContext of another type throws. A null context fails at
            // the RECNUM check.
            Utils.Tables.TableJaringan vm = (Utils.Tables.TableJaringan)BindingContext;
            // Restores the defaults before branching: detail row and both agent labels visible,
            // summary hidden. The branches below only ever hide things.
            vetDetailsLayout.IsVisible = true;
            parentInfo.IsVisible = false;
            lblStatusAgen.IsVisible = true;
            lblKodeAgen.IsVisible = true;
            // RECNUM 0 selects the summary case. Any other value, including negatives, takes the
            // detail path.
            if (vm.RECNUM == 0)
            {
                vetDetailsLayout.IsVisible = false;
                parentInfo.IsVisible = false;
                lblNamaParent.Text = "Nama : " + vm.NAMA_ANGGOTA;
                lblNoMember.Text = "No. Member / Polis : " + vm.ID_ANGGOTA + " / " + vm.NOPOLIS;
                lblStatusAgen.Text = "Status AAJI : " + vm.STATUSAGEN;
                lblKodeAgen.Text = "Kode Agen : " + vm.KODEAGEN + " / No. Lisensi : " + vm.NOLISENSI;
                // "n0" formats with group separators and no decimals, and Replace turns commas
                // into dots. Under a comma-grouping culture, 1234567 becomes "1,234,567" and then
                // "1.234.567".
                lblPremiPribadi.Text = "Premi Pribadi / Group : " + vm.FPREMIPRIBADI.ToString("n0").Replace(",", ".") + " / " + vm.FPREMIGROUP.ToString("n0").Replace(",", ".");
                lblPremiPribadiSystem.Text = "Premi Pribadi / Group Th-1 : " + vm.FPREMIPRIBADISYSTEM.ToString("n0").Replace(",", ".") + " / " + vm.FPREMIGROUPSYSTEM.ToString("n0").Replace(",", ".");
                lblJumlahDownline.Text = "Jumlah Polis : " + vm.JUMLAHDOWNLINE.ToString("n0").Replace(",", ".");

                // Labels are hidden here and shown again at the start of each call, so a reused
                // cell does not keep them hidden.
                if (string.IsNullOrEmpty(vm.STATUSAGEN))
                {
                    lblStatusAgen.IsVisible = false;
                }

                // The line prints both code and licence number, so it is hidden when either one is
                // null or empty.
                if (string.IsNullOrEmpty(vm.KODEAGEN) || string.IsNullOrEmpty(vm.NOLISENSI))
                {
                    lblKodeAgen.IsVisible = false;
                }
            }
            else
            {
                // Level 1 gives left padding 15, level 2 gives 35 and level 3 gives 55. Any other
                // level keeps whatever padding the layout already had: 15 from the constructor, or
                // the value left by an earlier row.
                switch (vm.LEVEL_JARINGAN)
                {
                    case 1: vetDetailsLayout.Padding = new Thickness(15, 10, 10, 10); break;
                    case 2: vetDetailsLayout.Padding = new Thickness(35, 10, 10, 10); break;
                    case 3: vetDetailsLayout.Padding = new Thickness(55, 10, 10, 10); break;
                }

                lblNamaChildren.Text = "Nama : " + vm.NAMA_ANGGOTA;
                lblLevel.Text = "Level : " + vm.LEVEL_JARINGAN;
                lblIdAnggota.Text = "No. ID : " + vm.ID_ANGGOTA + " / No. Polis : " + vm.NOPOLIS;
                lblStatusAgen.Text = "Status AAJI : " + vm.STATUSAGEN;
                lblKodeAgen.Text = "Kode Agen : " + vm.KODEAGEN + " / No. Lisensi : " + vm.NOLISENSI;
                // Despite the label names, lblNama shows the Th-1 premiums, lblHeaderPremiGroup
                // the current personal and group premiums, and lblHeaderPremiPribadi the sponsor.
                lblNama.Text = "Premi P Th-1 : " + vm.FPREMIPRIBADISYSTEM.ToString("n0").Replace(",", ".") + " / Premi G Th-1 : " + vm.FPREMIGROUPSYSTEM.ToString("n0").Replace(",", ".");
                lblHeaderPremiGroup.Text = "Premi P : " + vm.FPREMIPRIBADI.ToString("n0").Replace(",", ".") + " / Premi G : " + vm.FPREMIGROUP.ToString("n0").Replace(",", ".");
                lblHeaderPremiPribadi.Text = "Sponsor : " + vm.SPONSOR;

                // These agent-label rules match the summary branch, so both cases hide on the same
                // conditions.
                if (string.IsNullOrEmpty(vm.STATUSAGEN))
                {
                    lblStatusAgen.IsVisible = false;
                }

                if (string.IsNullOrEmpty(vm.KODEAGEN) || string.IsNullOrEmpty(vm.NOLISENSI))
                {
                    lblKodeAgen.IsVisible = false;
                }

                // Compares STATUSMEMBER as a string: "5" is blue, "9" is yellow and "13" is black.
                // Anything else, including null or "05", falls to red.
                switch (vm.STATUSMEMBER)
                {
                    case "5": boxViewStatus.BackgroundColor = Color.Blue; break;
                    case "9": boxViewStatus.BackgroundColor = Color.Yellow; break;
                    case "13": boxViewStatus.BackgroundColor = Color.Black; break;
                    default: boxViewStatus.BackgroundColor = Color.Red; break;
                }
            }

            // Called after the views are filled, so the base handling runs on an up-to-date cell.
            base.OnAppearing();
        }

        /// <summary>
        /// Creates every view once per cell instance. Per-row content is applied later in
        /// OnAppearing, not here.
        /// </summary>
        public JaringanListViewCell()
        {
            parentInfo = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            // Matches the detail row's default padding, so both blocks start at the same left
            // inset.
            parentInfo.Padding = new Thickness(15, 10, 10, 10);
            parentInfo.IsVisible = false;

            // Fixed 16 by 16 marker. Its blue background is replaced for every non-summary row in
            // OnAppearing.
            boxViewStatus = new Controls.RoundedBox()
            {
                CornerRadius = 8,
                BackgroundColor = Color.Blue,
                Color = Color.Blue,
                WidthRequest = 16,
                HeightRequest = 16
            };

            lblNamaParent = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblNoMember = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblNoPolis = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblPremiPribadi = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblPremiGroup = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblPremiPribadiSystem = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblPremiGroupSystem = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblJumlahDownline = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblKodeAgen = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblStatusAgen = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };

            // Sets the display order of the summary block, top to bottom.
            parentInfo.Children.Add(lblNamaParent);
            parentInfo.Children.Add(lblNoMember);
            parentInfo.Children.Add(lblPremiPribadi);
            parentInfo.Children.Add(lblPremiPribadiSystem);
            parentInfo.Children.Add(lblJumlahDownline);
            parentInfo.Children.Add(lblStatusAgen);
            parentInfo.Children.Add(lblKodeAgen);

            lblLevel = new Label() { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblNamaChildren = new Label() { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblNama = new Label() { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblIdAnggota = new Label() { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblHeaderPremiPribadi = new Label() { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblHeaderPremiGroup = new Label() { FontSize = App.RatioTextSize, TextColor = Color.Black };

            {
                detailChildren = new StackLayout();
                detailChildren.Padding = new Thickness(0, 0, 0, 0);
                detailChildren.Spacing = 0;
                detailChildren.HorizontalOptions = LayoutOptions.FillAndExpand;
                detailChildren.Orientation = StackOrientation.Vertical;

                var btnDetail = new Button
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    TextColor = Color.White
                };
                // The handler finds its spinner through the button's parent, so this button must
                // stay inside the stack that holds the ActivityIndicator.
                btnDetail.Clicked += BtnDetail_Clicked;

                var btnDashboard = new Button
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    Text = "Dashboard",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    TextColor = Color.White
                };
                btnDashboard.Clicked += BtnDashboard_Clicked;

                // The detail row is a horizontal stack of three parts: the status marker, a text
                // column, and a column of loading indicator plus buttons.
                vetDetailsLayout = new StackLayout()
                {
                    Spacing = 0,
                    Padding = new Thickness(15, 10, 10, 10),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        new StackLayout
                        {
                            Spacing = 0,
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children =
                            {
                                new StackLayout
                                {
                                    Padding = new Thickness(0,3,5,0),
                                    Children =
                                    {
                                        boxViewStatus
                                    }
                                },
                                new StackLayout()
                                {
                                    Spacing = 0,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Children =
                                    {
                                       lblLevel,
                                        lblNamaChildren,
                                        lblIdAnggota,
                                        lblStatusAgen,
                                        lblKodeAgen,
                                        lblHeaderPremiGroup,
                                        lblNama,
                                        lblHeaderPremiPribadi
                                    }
                                },
                                new StackLayout
                                {
                                    Children =
                                    {
                                        new ActivityIndicator
                                        {
                                            // This indicator must stay the first child of its
                                            // stack. BtnDetail_Clicked reads Children[0] of the
                                            // button's parent and casts it to ActivityIndicator,
                                            // so any other view placed first makes that cast
                                            // throw.
                                            IsRunning = true,
                                            IsVisible = false
                                        },
                                        btnDetail,
                                        btnDashboard
                                    }
                                }
                            }
                        }
                    }
                };
            }

            {
                // Root order is summary, detail row, then the empty detailChildren stack, with 5
                // units of side padding.
                View = new StackLayout()
                {
                    Children =
                    {
                        parentInfo,
                        vetDetailsLayout,
                        detailChildren
                    },
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(5, 0, 5, 0)
                };
            }
        }

        /// <summary>
        /// Wraps a DetailDashboard bound to this row's TableJaringan in a NavigationPage. It pushes
        /// it modally through App.PageHome, not through the page that hosts the list.
        /// </summary>
        private async void BtnDashboard_Clicked(object sender, EventArgs e)
        {
            Utils.Tables.TableJaringan vm = (Utils.Tables.TableJaringan)BindingContext;
            var dashboard = new NavigationPage(new Views.DetailDashboard() { BindingContext = vm });
            dashboard.Title = "Dashboard";
            dashboard.BarTextColor = Color.White;
            await App.PageHome.Navigation.PushModalAsync(dashboard);
        }

        /// <summary>
        /// Loads the next network level for this row's member, swapping the button for the spinner
        /// while InitData runs.
        /// </summary>
        private async void BtnDetail_Clicked(object sender, EventArgs e)
        {
            // The flag is static, so while any cell is loading, every View button in the list does
            // nothing.
            if (FormJaringan.IsLoadingJaringan == true)
            {
                return;
            }

            Button btn = (Button)sender;
            // ParentView is the button column built in the constructor, where index 0 is the
            // ActivityIndicator.
            StackLayout parentLoading = (StackLayout)btn.ParentView;
            if (parentLoading != null)
            {
                ActivityIndicator activityIndicator = (ActivityIndicator)parentLoading.Children[0];
                // The row's ID_ANGGOTA is the id passed to InitData.
                string cif = ((Utils.Tables.TableJaringan)BindingContext).ID_ANGGOTA;
                if (activityIndicator != null)
                {
                    activityIndicator.IsVisible = true;
                    btn.IsVisible = false;
                    // Set before the form lookup. If App.Page is null the form block is skipped
                    // and the flag is cleared at the end.
                    FormJaringan.IsLoadingJaringan = true;
                    // A direct cast, so if App.Page is a different page type this throws before
                    // the load starts, with the flag already set.
                    FormJaringan form = (FormJaringan)App.Page;
                    if (form != null)
                    {
                        // The level is raised before the load starts, and it is lowered again
                        // if the load fails.
                        FormJaringan.Level++;
                        // If InitData throws, the level is restored and the method goes on, so
                        // IsLoadingJaringan is cleared below.
                        try
                        {
                            await form.InitData(cif);
                        }
                        catch
                        {
                        }
                        // A successful load is expected to leave JaringanLevel with at least Level
                        // entries. For example, if Level went from 2 to 3 but Count is still 2,
                        // Level drops back to 2.
                        if (form.JaringanLevel.Count < FormJaringan.Level)
                            FormJaringan.Level--;
                        // Errors while restoring the button and spinner are swallowed so that
                        // IsLoadingJaringan is still cleared below.
                        try
                        {
                            activityIndicator.IsVisible = false;
                            btn.IsVisible = true;
                        }
                        catch { }
                    }
                    FormJaringan.IsLoadingJaringan = false;
                }
            }
        }
    }
}
