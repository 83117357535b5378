/*
 * Extends the list view so that showing the last item of an IList items source runs a bindable
 * load-more command, giving paging as the user scrolls.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using System.Windows.Input;
using System.Collections;

namespace LorveBex.Controls
{
    public class ExtendListView : ListView
    {
      
            public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create<ExtendListView, ICommand>(bp => bp.LoadMoreCommand, null, BindingMode.OneWay);
            public ICommand LoadMoreCommand
            {
                get { return (ICommand)GetValue(LoadMoreCommandProperty); }
                set { SetValue(LoadMoreCommandProperty, value); }
            }

            public ExtendListView()
            {
                base.ItemAppearing += InfiniteListView_ItemAppearing;
            }


            /// <summary>
            /// Compares the appearing item by reference with the list's last element; other item
            /// sources are ignored. The command runs each time the last item appears, so CanExecute
            /// is what stops repeat loads.
            /// </summary>
            private void InfiniteListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
            {
                var items = ItemsSource as IList;
                if (items != null && e.Item == items[items.Count - 1])
                {
                    if (LoadMoreCommand != null && LoadMoreCommand.CanExecute(null))
                    {
                        LoadMoreCommand.Execute(null);
                    }
                }
            }
        }
    
}
