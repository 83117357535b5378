/*
 * A yes/no question card: question text on the left, and on the right a pair of checkboxes that
 * act as exclusive "Ya" and "Tdk" answers, backed by one two-way bindable boolean, Checked.
 * Ticking either box is mapped back into Checked, and the property callback then mirrors Checked
 * onto both boxes. The ChangeInInternal flag guards against that round trip feeding back into
 * itself. ValueChanged fires only on a real change of Checked. TextQuestion must be set before
 * ContentView, because it creates the container that ContentView fills.
 */
using LorveBex;
using LorveBex.Utils.Tables;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace LorveBex.Controls
{
    public class EntryCardViewQuestion : ContentView
    {
        /// <summary>
        /// Runs after every change of the value, including changes that come from a binding. Ya
        /// gets the value and Tidak gets its inverse, so true checks Ya and unchecks Tidak.
        /// Reassigning Checked here stores the value it already holds, so that nested setter raises
        /// no ValueChanged.
        /// </summary>
        public static BindableProperty CheckedProperty = BindableProperty.Create<EntryCardViewQuestion, bool>(x => x.Checked, false, BindingMode.TwoWay, null, null, (bindable, oldvalue, newvalue) =>
        {
            var checkBox = (EntryCardViewQuestion)bindable;
            checkBox.Checked = (bool)newvalue;
            checkBox.btnYa.Checked = (bool)newvalue;
            checkBox.btnTidak.Checked = !(bool)newvalue;
        });

        private StackLayout layoutQuestion;
        private StackLayout layoutContentView;
        private StackLayout layoutControl;
        public ExtendCheckBox btnYa;
        public ExtendCheckBox btnTidak;

        private Label lblYa;
        private Label lblTidak;
        public event EventHandler ValueChanged;

        public string FieldBinding
        {
            set
            {
                // Write-only: binds Checked to the given path on the BindingContext.
                this.SetBinding(CheckedProperty, value);
            }
        }

        private bool autoLock;
        public bool AutoLock
        {
            get { return autoLock; }
            set {
                autoLock = value;
                // Only locks when a current registration exists. A starter-kit record with status
                // 3 or 5 disables both boxes. Any other status resets the flag to false. With no
                // record, the flag stays true but nothing is disabled. Setting false never
                // re-enables the boxes.
                if (App.CurrentTableDaftar != null && AutoLock) {
                    var tableStatKit = App.CARDatabase.Connection.Table<TableStaterKit>().Where(p => p.ID_SPAJ == App.CurrentTableDaftar.NOSPAJ).FirstOrDefault();
                    if (tableStatKit != null)
                    {
                        if (tableStatKit.STATUS == 3 || tableStatKit.STATUS == 5)
                        {
                            btnYa.IsEnabled = false;
                            btnTidak.IsEnabled = false;
                        }
                        else
                        {
                            autoLock = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set only while a box handler assigns Checked, so any box handler that runs during that
        /// assignment returns early.
        /// </summary>
        protected bool ChangeInInternal;
        private bool enabled = true;

        public EntryCardViewQuestion()
        {
            layoutQuestion = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            btnYa = new ExtendCheckBox
            { 
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Starts checked so the boxes match the property's default of false.
            btnTidak = new ExtendCheckBox
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Checked = true
            };

            // The update is queued to the main thread after this event returns. If the other box's
            // handler then runs, it computes the same answer, so Checked does not change again.
            btnYa.ValueChanged += async (s, e) =>
            {
                await Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (ChangeInInternal)
                            return;

                        ChangeInInternal = true;
                        Checked = btnYa.Checked;
                        ChangeInInternal = false;
                    });
                });
            };

            // The mapping is inverted: ticking Tidak (true) sets Checked to false.
            btnTidak.ValueChanged += async (s, e) =>
            {
                await Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (ChangeInInternal)
                            return;

                        ChangeInInternal = true;
                        Checked = !btnTidak.Checked;
                        ChangeInInternal = false;
                    });
                });
            };

            // Hidden until IsHeader is set to true, where it replaces its box as a column caption.
            lblYa = new Label
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Ya",
                IsVisible = false
            };

            lblTidak = new Label
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Tdk",
                IsVisible = false
            };

            // Two 40-wide columns, each a box stacked over its label, so header captions line up
            // with the boxes of rows below.
            layoutControl = new StackLayout
            {
                Spacing = 1,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 0, 0),
                Children =
                {
                    new StackLayout{
                        Children =
                        {
                            btnYa,
                            lblYa
                        },
                        WidthRequest = 40
                    },
                    new StackLayout
                    {
                        Children =
                        {
                            btnTidak,
                            lblTidak
                        },
                        WidthRequest = 40
                    },
                }
            };


            Content = new StackLayout
            {
                Spacing = 1,
                BackgroundColor = StyleKit.CardBorderColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(1, 1, 2, 1),
                Orientation = StackOrientation.Horizontal,
                Children =
                    {
                        layoutQuestion,
                        layoutControl
                    }
            };
        }
       
        /// <summary>
        /// A header row shows the captions instead of the boxes, centred vertically. A normal row
        /// keeps the boxes top-aligned beside the question.
        /// </summary>
        public bool IsHeader
        {
            set
            {
                btnYa.IsVisible = !value;
                btnTidak.IsVisible = !value;

                lblYa.IsVisible = value;
                lblTidak.IsVisible = value;

                if (value)
                {
                    layoutControl.VerticalOptions = LayoutOptions.Center;
                }
                else
                {
                    layoutControl.VerticalOptions = LayoutOptions.Start;
                }
            }
        }

        public string TextQuestion
        {
            set
            {
                // Replaces earlier children and creates a new hidden content container, so any
                // view set through ContentView before this is dropped.
                layoutQuestion.Children.Clear();
                layoutQuestion.Children.Add(new QuestionView(new Question { Description = value }) );
                layoutContentView = new StackLayout
                {
                    Padding = new Thickness(10),
                    Spacing = 0,
                    IsVisible = false,
                    BackgroundColor = Color.White
                };
                layoutQuestion.Children.Add(layoutContentView);
            }
        }

        /// <summary>
        /// Turning this off hides Ya, disables Tidak and forces the answer to false. Through the
        /// property callback, that leaves Tidak checked.
        /// </summary>
        public bool Enabled { get { return enabled; }
            set
            {
                enabled = value;
                btnYa.IsVisible = value;
                btnTidak.IsEnabled = value;
                if (!value)
                    this.Checked = false;
            }
        }

        public View ContentView
        {
            set
            {
                // Requires TextQuestion to have been set, since that is what creates
                // layoutContentView.
                layoutContentView.IsVisible = true;

                layoutContentView.Children.Clear();
                layoutContentView.Children.Add(value);
            }
        }

        public bool Checked
        {
            get { return Convert.ToBoolean(GetValue(CheckedProperty)); }
            set
            {
                // The old value is read before SetValue, because the callback updates the boxes
                // synchronously. The event needs a subscriber and a difference: false to true
                // fires it, but true to true does not.
                var oldValue = Checked;
                this.SetValue(CheckedProperty, value);
                if (ValueChanged != null)
                if (oldValue != value)
                {
                    ValueChanged(this, new EventArgs());
                }
            }
        }
    }
}
