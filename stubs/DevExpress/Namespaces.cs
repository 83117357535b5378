// Stands in for the missing DevExpress grid classes 003 calls: the namespaces 003 names only in `using` lines, and the scroll event.
using System;
using Xamarin.Forms;

namespace DevExpress.Mobile.Core {
    /// <summary>Raised by the row virtualizer when a row must be scrolled into view; Offset is the new scroll offset.</summary>
    public class ScrolledToEventArgs : EventArgs {
        public ScrolledToEventArgs(Point offset) {
            Offset = offset;
        }
        public Point Offset { get; }
    }
}
// 003 imports these namespaces without using a type from them; C# needs each to exist.
namespace DevExpress.Mobile.Core.ThemeManager { static class NamespaceMarker { } }
namespace DevExpress.Mobile.Core.ThemeManager.Assembly { static class NamespaceMarker { } }
namespace DevExpress.Mobile.DataGrid.Commands { static class NamespaceMarker { } }
namespace DevExpress.Mobile.DataGrid.Internal.Gestures { static class NamespaceMarker { } }
namespace DevExpress.Mobile.DataGrid.Internal.Operations { static class NamespaceMarker { } }
namespace DevExpress.Mobile.Internal { static class NamespaceMarker { } }
namespace DevExpress.Xpf.Core { static class NamespaceMarker { } }
namespace DevExpress.Xpf.Core.Serialization { static class NamespaceMarker { } }
namespace DevExpress.Xpf.Editors.Helpers { static class NamespaceMarker { } }
