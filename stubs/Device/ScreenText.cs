// Stand-in device (part): the screen as text - the shown page, its visible views numbered in tree order with their
// x:Name and text or value, list rows, toolbar items, tabs and a pending dialog; and finding a view by name, number or text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs.Device
{
    public sealed partial class StandInDevice
    {
        const int MaxRowsShown = 50;

        sealed class ScreenItem
        {
            public int Number;
            public string Text;
            public Element Element;
            public ToolbarItem Toolbar;
            public Page Tab;
            public Page TabOwner;
            public Page Menu;
            public ListView List;
            public int RowIndex;
            public List<string> RowTexts;
        }

        /// <summary>x:Names (the NameScope of XAML roots and data templates) and the element fields of the app's own classes.</summary>
        sealed class NameRegistry
        {
            static readonly FieldInfo NamesField = typeof(NameScope).GetField("_names", BindingFlags.Instance | BindingFlags.NonPublic);
            readonly Dictionary<object, string> _names = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);

            public string NameOf(object element) => element != null && _names.TryGetValue(element, out var name) ? name : null;

            public void Register(Element element)
            {
                if (NameScope.GetNameScope(element) is NameScope scope && NamesField?.GetValue(scope) is Dictionary<string, object> names)
                    foreach (var pair in names)
                        Add(pair.Value, pair.Key);
                for (var type = element.GetType(); type != null && type.Assembly != typeof(Element).Assembly; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!typeof(Element).IsAssignableFrom(field.FieldType) && field.FieldType != typeof(object))
                            continue;
                        var value = field.GetValue(element);
                        if (value is Element && value != element)
                        {
                            var name = field.Name;
                            if (name.StartsWith("<") && name.Contains(">k__"))
                                name = name.Substring(1, name.IndexOf('>') - 1);
                            Add(value, name);
                        }
                    }
            }

            void Add(object value, string name)
            {
                if (value != null && !_names.ContainsKey(value))
                    _names[value] = name;
            }
        }

        /// <summary>The shown page as text (also read by the typed commands' #N).</summary>
        public string Screen() => Invoke(BuildScreen);

        string BuildScreen()
        {
            var sb = new StringBuilder();
            var items = new List<ScreenItem>();
            var chain = ShownChain();
            foreach (var page in chain)
                Walk(page, false, (e, depth) => RenderTextBox(e), new NameRegistry());
            if (chain.Count == 0)
                sb.AppendLine("=== (no page)");
            else
            {
                var leaf = chain[chain.Count - 1];
                sb.Append("=== ").Append(string.Join(" > ", chain.Select(p => p.GetType().Name)));
                var title = chain.Select(p => p.Title).LastOrDefault(t => !string.IsNullOrEmpty(t));
                if (title != null)
                    sb.Append(" ").Append(PendingDialog.Quote(title));
                int modals = App.MainPage.Navigation.ModalStack.Count;
                if (modals > 0)
                    sb.Append(" [modal ").Append(modals).Append("]");
                if (chain.Any(p => p.IsBusy))
                    sb.Append(" (busy)");
                sb.AppendLine();

                foreach (var page in chain)
                {
                    if (page is FlyoutPage)
                        AddItem(sb, items, new ScreenItem { Menu = page, Text = "menu" }, "menu" + (IsPresented(page) ? " (open)" : ""), 0);
                    var children = page is IPageContainer<Page> && !(page is NavigationPage)
                        ? ((IElementController)page).LogicalChildren.OfType<Page>().ToList() : null;
                    if (children != null)
                    {
                        var current = ((IPageContainer<Page>)page).CurrentPage;
                        foreach (var tab in children)
                            AddItem(sb, items, new ScreenItem { Tab = tab, TabOwner = page, Text = tab.Title },
                                "tab " + PendingDialog.Quote(tab.Title ?? tab.GetType().Name) + (tab == current ? " (current)" : ""), 0);
                    }
                }
                var names = new NameRegistry();
                foreach (var page in chain)
                    names.Register(page);
                foreach (var page in chain)
                    foreach (var toolbar in page.ToolbarItems)
                    {
                        var name = names.NameOf(toolbar);
                        AddItem(sb, items, new ScreenItem { Toolbar = toolbar, Text = toolbar.Text },
                            "toolbar" + (name != null ? " " + name : "") + ": " + PendingDialog.Quote(toolbar.Text ?? (toolbar.IconImageSource as FileImageSource)?.File)
                            + (toolbar.IsEnabled ? "" : " (disabled)"), 0);
                    }
                PrintTree(leaf, 0, sb, items, names);
            }
            if (_dialogs.Count > 0)
            {
                sb.Append(_dialogs[0]);
                if (_dialogs.Count > 1)
                    sb.Append(" (+").Append(_dialogs.Count - 1).Append(" more)");
                sb.AppendLine();
            }
            _items = items;
            return sb.ToString();
        }

        static void AddItem(StringBuilder sb, List<ScreenItem> items, ScreenItem item, string line, int indent)
        {
            item.Number = items.Count(i => i.Number > 0) + 1;
            items.Add(item);
            sb.Append(item.Number.ToString(CultureInfo.InvariantCulture).PadLeft(3)).Append(' ').Append(new string(' ', indent * 2)).AppendLine(line);
        }

        void PrintTree(Element element, int indent, StringBuilder sb, List<ScreenItem> items, NameRegistry names)
        {
            if (element is VisualElement ve && !ve.IsVisible)
                return;
            names.Register(element);
            int childIndent = indent;
            if (!(element is Page))
            {
                var line = Describe(element, names, out var text);
                if (line != null)
                {
                    AddItem(sb, items, new ScreenItem { Element = element, Text = text }, line, indent);
                    childIndent = indent + 1;
                }
            }
            if (element is ListView listView)
            {
                if (listView.HeaderElement != null)
                    PrintTree(listView.HeaderElement, childIndent, sb, items, names);
                var rows = Rows(listView);
                for (int i = 0; i < rows.Count && i < MaxRowsShown; i++)
                {
                    if (rows[i].Header != null)
                        sb.Append("    ").Append(new string(' ', childIndent * 2)).Append("-- ").AppendLine(string.Join(" | ", CellTexts(rows[i].Header)));
                    var rowTexts = CellTexts(rows[i].Cell);
                    var texts = string.Join(" | ", rowTexts);
                    items.Add(new ScreenItem { List = listView, RowIndex = i, Text = texts, RowTexts = rowTexts });
                    sb.Append("    ").Append(new string(' ', childIndent * 2)).Append('[').Append(i).Append("] ").AppendLine(texts);
                }
                if (rows.Count > MaxRowsShown)
                    sb.Append("    ").Append(new string(' ', childIndent * 2)).Append("... ").Append(rows.Count - MaxRowsShown).AppendLine(" more rows");
                if (listView.FooterElement != null)
                    PrintTree(listView.FooterElement, childIndent, sb, items, names);
                return;
            }
            foreach (var child in Children(element))
                PrintTree(child, childIndent, sb, items, names);
        }

        /// <summary>The texts of a row's cell, in tree order.</summary>
        List<string> CellTexts(Cell cell)
        {
            if (_appearedCells.Add(cell))
                cell.SendAppearing();
            var texts = new List<string>();
            switch (cell)
            {
                case TextCell tc:
                    texts.Add(tc.Text);
                    if (!string.IsNullOrEmpty(tc.Detail)) texts.Add(tc.Detail);
                    if (cell is ImageCell ic && ic.ImageSource != null) texts.Add(SourceText(ic.ImageSource));
                    break;
                case SwitchCell sc:
                    texts.Add(sc.Text + (sc.On ? " (on)" : " (off)"));
                    break;
                case EntryCell ec:
                    texts.Add(ec.Label + ": " + ec.Text);
                    break;
                case ViewCell vc when vc.View != null:
                    var names = new NameRegistry();
                    Walk(vc, true, (e, depth) =>
                    {
                        if (e is Layout || e is ListView)
                            return;
                        Describe(e, names, out var text);
                        if (!string.IsNullOrWhiteSpace(text))
                            texts.Add(Regex.Replace(text, @"\s+", " ").Trim());
                    }, names);
                    break;
            }
            return texts;
        }

        static IEnumerable<Element> Children(Element element)
        {
            switch (element)
            {
                case NavigationPage _:
                case FlyoutPage _:
                case IPageContainer<Page> _:
                    return Enumerable.Empty<Element>();
                case ViewCell vc:
                    return vc.View != null ? new Element[] { vc.View } : Enumerable.Empty<Element>();
                case ListView lv:
                    var list = new List<Element>();
                    if (lv.HeaderElement != null) list.Add(lv.HeaderElement);
                    if (lv.FooterElement != null) list.Add(lv.FooterElement);
                    return list;
                default:
                    return ((IElementController)element).LogicalChildren.Where(c => c is VisualElement || c is Cell).ToList();
            }
        }

        void Walk(Element element, bool visibleOnly, Action<Element, int> visit, NameRegistry names, int depth = 0)
        {
            if (visibleOnly && element is VisualElement ve && !ve.IsVisible)
                return;
            names.Register(element);
            visit(element, depth);
            foreach (var child in Children(element))
                Walk(child, visibleOnly, visit, names, depth + 1);
        }

        /// <summary>One screen line for the element (null when it is not shown as a line); <paramref name="text"/> is its text or value.</summary>
        string Describe(Element element, NameRegistry names, out string text)
        {
            text = null;
            var name = names.NameOf(element);
            bool tappable = element is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            string value;
            switch (element)
            {
                case Label label:
                    text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (string.IsNullOrEmpty(text) && name == null && !tappable)
                        return null;
                    value = PendingDialog.Quote(text);
                    break;
                case Button button:
                    text = button.Text;
                    value = PendingDialog.Quote(text) + (button.ImageSource != null ? " " + SourceText(button.ImageSource) : "");
                    break;
                case ImageButton imageButton:
                    text = SourceText(imageButton.Source);
                    value = text;
                    break;
                case Entry entry:
                    text = entry.Text;
                    value = PendingDialog.Quote(entry.IsPassword ? new string('•', (entry.Text ?? "").Length) : entry.Text)
                            + (string.IsNullOrEmpty(entry.Placeholder) ? "" : " [placeholder " + PendingDialog.Quote(entry.Placeholder) + "]")
                            + (entry.IsPassword ? " (password)" : "") + (entry.IsReadOnly ? " (read-only)" : "");
                    break;
                case Editor editor:
                    text = editor.Text;
                    value = PendingDialog.Quote(editor.Text) + (string.IsNullOrEmpty(editor.Placeholder) ? "" : " [placeholder " + PendingDialog.Quote(editor.Placeholder) + "]");
                    break;
                case SearchBar searchBar:
                    text = searchBar.Text;
                    value = PendingDialog.Quote(searchBar.Text) + (string.IsNullOrEmpty(searchBar.Placeholder) ? "" : " [placeholder " + PendingDialog.Quote(searchBar.Placeholder) + "]");
                    break;
                case Picker picker:
                    {
                        int count = picker.Items.Count > 0 ? picker.Items.Count : (picker.ItemsSource?.Count ?? 0);
                        text = picker.SelectedIndex >= 0 && picker.SelectedIndex < count ? PickerText(picker, picker.SelectedIndex) : null;
                        var choices = Enumerable.Range(0, Math.Min(count, 12)).Select(i => i + ":" + PickerText(picker, i));
                        value = (text != null ? PendingDialog.Quote(text) : "(none)") + (string.IsNullOrEmpty(picker.Title) ? "" : " [title " + PendingDialog.Quote(picker.Title) + "]")
                                + " {" + string.Join(", ", choices) + (count > 12 ? ", ... " + count + " items" : "") + "}";
                        break;
                    }
                case DatePicker datePicker:
                    text = datePicker.Date.ToString(string.IsNullOrEmpty(datePicker.Format) ? "d" : datePicker.Format, CultureInfo.CurrentCulture);
                    value = PendingDialog.Quote(text) + " (" + datePicker.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ")";
                    break;
                case TimePicker timePicker:
                    text = timePicker.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture);
                    value = text;
                    break;
                case Switch sw:
                    text = sw.IsToggled ? "on" : "off";
                    value = text;
                    break;
                case CheckBox checkBox:
                    text = checkBox.IsChecked ? "[x]" : "[ ]";
                    value = text;
                    break;
                case Image image:
                    text = SourceText(image.Source);
                    if (text == null && name == null && !tappable)
                        return null;
                    value = text ?? "(no image)";
                    break;
                case WebView webView:
                    text = WebViewText(webView);
                    value = text;
                    break;
                case ActivityIndicator indicator:
                    if (!indicator.IsRunning)
                        return null;
                    value = "(running)";
                    break;
                case ProgressBar progress:
                    text = progress.Progress.ToString("0.##", CultureInfo.InvariantCulture);
                    value = text;
                    break;
                case Slider slider:
                    text = slider.Value.ToString(CultureInfo.InvariantCulture);
                    value = text;
                    break;
                case Stepper stepper:
                    text = stepper.Value.ToString(CultureInfo.InvariantCulture);
                    value = text;
                    break;
                case ListView listView:
                    value = "(" + Rows(listView).Count + " rows)";
                    break;
                case Layout drawn when DrawnText(drawn) != null:
                    text = (string)DrawnText(drawn).GetValue(drawn);
                    value = PendingDialog.Quote(text);
                    break;
                case Layout _:
                case BoxView _:
                    if (name == null && !tappable)
                        return null;
                    value = null;
                    break;
                case View other:
                    text = ReflectedValue(other);
                    value = text;
                    break;
                default:
                    return null;
            }
            var flags = (tappable ? " [tap]" : "") + (element is VisualElement ve && !ve.IsEnabled ? " (disabled)" : "");
            return element.GetType().Name + (name != null ? " " + name : "") + (value != null ? ": " + value : "") + flags;
        }

        /// <summary>The Text of an app's layout that its renderer draws as a text box (it holds no views of its own, only empty layouts), else null.</summary>
        static PropertyInfo DrawnText(Element e)
        {
            if (!(e is Layout) || e.GetType().Assembly == typeof(View).Assembly || HoldsViews(e))
                return null;
            var p = e.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance);
            if (p == null || p.PropertyType != typeof(string) || !p.CanWrite)
                return null;
            // A control that builds its views later (off the UI thread) may not read its Text yet: nothing is drawn then.
            try { p.GetValue(e); return p; } catch (TargetInvocationException) { return null; }
        }

        /// <summary>As the renderer of a text box the app draws itself: text the app sets from code goes into the native box,
        /// whose change listener runs the box's Validate (which raises its TextChanged), as typing does.</summary>
        void RenderTextBox(Element e)
        {
            var validate = e.GetType().GetMethod("Validate", System.Type.EmptyTypes);
            if (validate == null || DrawnText(e) == null || !_renderedTextBoxes.Add(e))
                return;
            e.PropertyChanged += (s, a) =>
            {
                if (a.PropertyName != "Text" || _inTextBox)
                    return;
                _inTextBox = true;
                try { validate.Invoke(e, null); }
                finally { _inTextBox = false; }
            };
        }

        static bool HoldsViews(Element e) => Children(e).Any(c => !(c is Layout) || HoldsViews(c));

        /// <summary>A stand-in library control: its Text, check state, date or image.</summary>
        static string ReflectedValue(View view)
        {
            var type = view.GetType();
            var parts = new List<string>();
            foreach (var pname in new[] { "Text", "Checked", "IsChecked", "SelectedDate", "Date", "Source" })
            {
                var p = type.GetProperty(pname, BindingFlags.Public | BindingFlags.Instance);
                if (p == null || p.GetIndexParameters().Length > 0)
                    continue;
                switch (p.GetValue(view))
                {
                    case string s: parts.Add(PendingDialog.Quote(s)); break;
                    case bool b: parts.Add(b ? "[x]" : "[ ]"); break;
                    case DateTime d: parts.Add(d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)); break;
                    case ImageSource src: parts.Add(SourceText(src)); break;
                }
            }
            return parts.Count == 0 ? null : string.Join(" ", parts);
        }

        static string SourceText(ImageSource source)
        {
            switch (source)
            {
                case null: return null;
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case StreamImageSource _: return "(image stream)";
                case FontImageSource font: return "(glyph " + font.Glyph + ")";
                default: return "(" + source.GetType().Name + ")";
            }
        }

        static string PickerText(Picker picker, int index)
        {
            if (picker.Items.Count > 0)
                return index < picker.Items.Count ? picker.Items[index] : null;
            var item = picker.ItemsSource is IList list && index < list.Count ? list[index] : null;
            if (item == null)
                return null;
            if (picker.ItemDisplayBinding is Binding binding && !string.IsNullOrEmpty(binding.Path))
            {
                object value = item;
                foreach (var part in binding.Path.Split('.'))
                    value = value?.GetType().GetProperty(part)?.GetValue(value);
                return value?.ToString();
            }
            return item.ToString();
        }

        readonly Dictionary<WebView, string> _openedWebViews = new Dictionary<WebView, string>();

        /// <summary>A web view's URL, or the text of its HTML. An outside site is "opened" (printed) once.</summary>
        string WebViewText(WebView webView)
        {
            switch (webView.Source)
            {
                case UrlWebViewSource url:
                    // A real WebView loads an http or https URL and shows the page. This stub only
                    // reports the URL through DeviceOutput.OpenedUri. It does so again only when
                    // the same view's Url changes, and never for loopback addresses. The screen
                    // line shows the URL, not the page content.
                    if (url.Url != null && Uri.TryCreate(url.Url, UriKind.Absolute, out var uri) && (uri.Scheme == "http" || uri.Scheme == "https") && !uri.IsLoopback
                        && (!_openedWebViews.TryGetValue(webView, out var shown) || shown != url.Url))
                    {
                        _openedWebViews[webView] = url.Url;
                        DeviceOutput.OpenedUri(url.Url);
                    }
                    return "url " + PendingDialog.Quote(url.Url);
                case HtmlWebViewSource html:
                    var content = html.Html ?? "";
                    // A real WebView renders HtmlWebViewSource as a page and runs its scripts.
                    // This stub turns the HTML into one line of text instead: script and style
                    // blocks are dropped without running, and line-breaking tags become " / ". The
                    // result is cut to 600 characters.
                    content = Regex.Replace(content, @"<(script|style)[^>]*>.*?</\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                    content = Regex.Replace(content, @"<br\s*/?>|</p>|</div>|</li>|</tr>|</h\d>", " / ", RegexOptions.IgnoreCase);
                    content = WebUtility.HtmlDecode(Regex.Replace(content, "<[^>]+>", " "));
                    content = Regex.Replace(content, @"\s+", " ").Trim();
                    content = Regex.Replace(content, @"(\s*/\s*)+", " / ").Trim(' ', '/');
                    if (content.Length > 600)
                        content = content.Substring(0, 600) + "...";
                    return "html " + PendingDialog.Quote(content);
                case null:
                    return "(blank)";
                default:
                    return "(" + webView.Source.GetType().Name + ")";
            }
        }

        /// <summary>A command's target: #N from the last screen, "TEXT" shown on the screen, or a name on the shown page (else a text shown).</summary>
        ScreenItem Resolve(string target)
        {
            target = (target ?? "").Trim();
            if (target.Length == 0)
                throw new DeviceException("which view? (NAME, #N or \"TEXT\")");
            if (target.StartsWith("#") && int.TryParse(target.Substring(1), out int number))
            {
                if (_items.Count == 0)
                    BuildScreen();
                return _items.FirstOrDefault(i => i.Number == number) ?? throw new DeviceException("no #" + number + " on the screen");
            }
            if (target.Length >= 2 && target.StartsWith("\"") && target.EndsWith("\""))
            {
                var text = target.Substring(1, target.Length - 2);
                BuildScreen();
                return _items.FirstOrDefault(i => i.Number > 0 && i.Text == text)
                       ?? _items.FirstOrDefault(i => i.RowTexts != null && (i.Text == text || i.RowTexts.Contains(text)))
                       ?? _items.FirstOrDefault(i => i.Text != null && i.Text.Contains(text))
                       ?? throw new DeviceException("no " + target + " on the screen");
            }
            var chain = ShownChain();
            if (chain.Count == 0)
                throw new DeviceException("no page");
            var names = new NameRegistry();
            foreach (var page in chain)
                names.Register(page);
            foreach (var page in chain)
                foreach (var toolbar in page.ToolbarItems)
                    if (names.NameOf(toolbar) == target)
                        return new ScreenItem { Toolbar = toolbar };
            Element found = null;
            Walk(chain[chain.Count - 1], true, (e, depth) => { if (found == null && names.NameOf(e) == target) found = e; }, names);
            if (found != null)
                return new ScreenItem { Element = found };
            var hidden = Find<Element>(target);
            if (hidden != null)
                throw new DeviceException(target + " is not visible");
            // No such name: a text shown on the screen, as if quoted.
            BuildScreen();
            return _items.FirstOrDefault(i => i.Number > 0 && i.Text == target)
                   ?? _items.FirstOrDefault(i => i.RowTexts != null && i.RowTexts.Contains(target))
                   ?? throw new DeviceException("no view named " + target + " on the shown page");
        }
    }
}
