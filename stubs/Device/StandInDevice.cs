// Stand-in device: the phone's screen and touch for a Xamarin.Forms app without renderers - shows the shown page as text,
// takes typed commands (type, tap, pick, check, row, back, answer, photo, show, quit), answers alerts and sends
// Appearing/Disappearing when the shown page changes. Tests drive the same device from C#.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs.Device
{
    public class DeviceException : Exception
    {
        public DeviceException(string message) : base(message) { }
    }

    public enum DialogKind { Alert, ActionSheet, Prompt }

    /// <summary>An alert, action sheet or prompt waiting for `answer`.</summary>
    public sealed class PendingDialog
    {
        public DialogKind Kind;
        public Page Page;
        public string Title;
        public string Message;
        public string Accept;
        public string Cancel;
        public string Destruction;
        public List<string> Buttons = new List<string>();
        internal object Arguments;

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("[").Append(Kind.ToString().ToLowerInvariant()).Append("] ");
            sb.Append(Quote(Title));
            if (!string.IsNullOrEmpty(Message))
                sb.Append(": ").Append(Message.Replace("\r", "").Replace("\n", " / "));
            var parts = new List<string>();
            if (Kind == DialogKind.Alert || Kind == DialogKind.Prompt)
            {
                if (Accept != null) parts.Add("accept " + Quote(Accept));
                if (Cancel != null) parts.Add("cancel " + Quote(Cancel));
            }
            else
            {
                for (int i = 0; i < Buttons.Count; i++) parts.Add(i + " " + Quote(Buttons[i]));
                if (Destruction != null) parts.Add("destruction " + Quote(Destruction));
                if (Cancel != null) parts.Add("cancel " + Quote(Cancel));
            }
            sb.Append("  {").Append(string.Join(" | ", parts)).Append("}");
            return sb.ToString();
        }

        internal static string Quote(string s) => s == null ? "\"\"" : "\"" + s.Replace("\r", "").Replace("\n", " / ") + "\"";
    }

    public sealed partial class StandInDevice : IDisposable
    {
        public static StandInDevice Current { get; private set; }

        public UiLoop Loop { get; private set; }

        public Application App { get; private set; }

        /// <summary>How long the UI loop must have had no work before the screen is read, and the bound of that wait.</summary>
        public TimeSpan Settle = TimeSpan.FromMilliseconds(300);
        public TimeSpan MaxWait = TimeSpan.FromSeconds(20);

        /// <summary>Exceptions thrown on the UI thread (on a phone: a crash).</summary>
        public readonly List<Exception> Errors = new List<Exception>();

        readonly List<string> _lines = new List<string>();
        readonly List<PendingDialog> _dialogs = new List<PendingDialog>();
        readonly HashSet<Cell> _appearedCells = new HashSet<Cell>();
        readonly HashSet<Element> _renderedTextBoxes = new HashSet<Element>();
        bool _inTextBox;
        List<Page> _shown = new List<Page>();
        List<ScreenItem> _items = new List<ScreenItem>();
        Action<string> _previousPrint;

        /// <summary>
        /// Turns the device on: the UI loop and Forms on the stand-in platform, with no app yet (the app's activity loads
        /// it). With echo the device's lines (DeviceOutput) also go to the console.
        /// The phone's language and region is <paramref name="culture"/> (the app's users: Indonesian).
        /// </summary>
        public static StandInDevice Boot(bool echo = true, string culture = "id-ID")
        {
            Current?.Stop();
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(culture);
            var device = new StandInDevice();
            device.Loop = new UiLoop();
            device.Loop.OnError = device.OnError;
            device.Loop.AfterWork = device.CheckShownPage;
            device._previousPrint = DeviceOutput.Print;
            DeviceOutput.Print = line =>
            {
                lock (device._lines) device._lines.Add(line);
                if (echo) Console.WriteLine(line);
            };
            StandInPlatform.Init(device.Loop);
            MessagingCenter.Subscribe<Page, AlertArguments>(device, Page.AlertSignalName, device.OnAlert);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(device, Page.ActionSheetSignalName, device.OnActionSheet);
            MessagingCenter.Subscribe<Page, PromptArguments>(device, Page.PromptSignalName, device.OnPrompt);
            Current = device;
            return device;
        }

        /// <summary>Runs <paramref name="app"/> as the device's Application (on the UI thread).</summary>
        public void Load(Application app)
        {
            Application.Current = app;
            App = app;
            app.PropertyChanged += OnAppPropertyChanged;
            app.SendStart();
        }

        /// <summary>What ends with the device (the processes of the services it started).</summary>
        internal readonly List<Action> OnStop = new List<Action>();

        public void Stop()
        {
            if (Loop == null)
                return;
            foreach (var end in OnStop)
                end();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
            Loop.Stop();
            Loop = null;
            if (_previousPrint != null)
                DeviceOutput.Print = _previousPrint;
            if (Current == this)
                Current = null;
        }

        public void Dispose() => Stop();

        /// <summary>The lines printed so far (opened URLs and files, clipboard, crashes, ...).</summary>
        public IReadOnlyList<string> Lines
        {
            get { lock (_lines) return _lines.ToList(); }
        }

        public void ClearLines()
        {
            lock (_lines) _lines.Clear();
        }

        public void Invoke(Action action) => Loop.Invoke(action);

        /// <summary>A touch on the UI thread: a device error goes back to the caller, an exception from the app is a crash.</summary>
        void Touch(Action action)
        {
            Loop.Invoke(() =>
            {
                try { action(); }
                catch (DeviceException) { throw; }
                catch (Exception e) { OnError(e); }
            });
        }

        public T Invoke<T>(Func<T> func) => Loop.Invoke(func);

        /// <summary>Posts work to the UI thread (as a phone's RunOnUiThread) without waiting.</summary>
        public void Post(Action action) => Loop.Post(action);

        /// <summary>Waits until the UI thread is idle; timers started since <paramref name="since"/> get their first tick.</summary>
        public bool WaitIdle(DateTime? since = null) => Loop.WaitIdle(Settle, MaxWait, () => _dialogs.Count > 0, since ?? DateTime.UtcNow);

        /// <summary>The dialog waiting for an answer, or null.</summary>
        public PendingDialog Dialog => Invoke(() => _dialogs.FirstOrDefault());

        /// <summary>The page on top (the last of MainPage, modal, navigation, tab ...).</summary>
        public Page ShownPage => Invoke(() => ShownChain().LastOrDefault());

        // ---- commands ----

        /// <summary>Runs one command line and returns the screen after it (an error is returned as a "[device]" line before the screen).</summary>
        public string Run(string commandLine)
        {
            string error = null;
            var since = DateTime.UtcNow;
            try
            {
                if (Execute(commandLine))
                    return null;
            }
            catch (DeviceException e) { error = "[device] " + e.Message; }
            var screen = AfterCommand(since);
            return error == null ? screen : error + Environment.NewLine + screen;
        }

        /// <summary>Reads commands from input until `quit` or its end, printing each screen to output.</summary>
        public void RunConsole(TextReader input, TextWriter output)
        {
            output.Write(Screen());
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (string.IsNullOrWhiteSpace(line))
                    continue;
                output.WriteLine("> " + line.Trim());
                var screen = Run(line);
                if (screen == null)
                    break;
                output.Write(screen);
                output.Flush();
            }
        }

        /// <summary>Executes a command without reading the screen; true for `quit`.</summary>
        bool Execute(string commandLine)
        {
            var line = commandLine.Trim();
            var verb = FirstWord(ref line).ToLowerInvariant();
            switch (verb)
            {
                case "quit":
                case "exit":
                    return true;
                case "show":
                case "":
                    return false;
                case "type":
                    {
                        var target = FirstWord(ref line);
                        DoType(target, Unquote(line));
                        return false;
                    }
                case "tap":
                    DoTap(line);
                    return false;
                case "pick":
                    {
                        var target = FirstWord(ref line);
                        DoPick(target, Unquote(line));
                        return false;
                    }
                case "check":
                    DoCheck(line);
                    return false;
                case "row":
                    {
                        var list = FirstWord(ref line);
                        var index = FirstWord(ref line);
                        if (!int.TryParse(index, out int n))
                            throw new DeviceException("row LIST N [NAME]: N must be a row number");
                        DoRow(list, n, string.IsNullOrWhiteSpace(line) ? null : line.Trim());
                        return false;
                    }
                case "back":
                    DoBack();
                    return false;
                case "answer":
                    DoAnswer(Unquote(line));
                    return false;
                case "photo":
                    DeviceOutput.NextPhoto = string.IsNullOrWhiteSpace(line) ? null : Path.GetFullPath(Unquote(line));
                    return false;
                case "link":
                    {
                        // link WEBVIEW TEXT [N]: tap the (N-th, from 0) link showing TEXT in a web view's HTML.
                        var target = FirstWord(ref line);
                        var last = line.TrimEnd().LastIndexOf(' ');
                        int n = 0;
                        if (last > 0 && int.TryParse(line.TrimEnd().Substring(last + 1), out n))
                            line = line.Substring(0, last);
                        DoLink(target, Unquote(line.Trim()), n);
                        return false;
                    }
                default:
                    throw new DeviceException("unknown command '" + verb + "' (type, tap, pick, check, row, link, back, answer, photo, show, quit)");
            }
        }

        public string Type(string target, string text) { var since = DateTime.UtcNow; DoType(target, text); return AfterCommand(since); }

        public string Tap(string target) { var since = DateTime.UtcNow; DoTap(target); return AfterCommand(since); }

        public string Pick(string target, string item) { var since = DateTime.UtcNow; DoPick(target, item); return AfterCommand(since); }

        public string Pick(string target, int index) => Pick(target, index.ToString(CultureInfo.InvariantCulture));

        public string Check(string target) { var since = DateTime.UtcNow; DoCheck(target); return AfterCommand(since); }

        public string Row(string list, int index, string name = null) { var since = DateTime.UtcNow; DoRow(list, index, name); return AfterCommand(since); }

        public string Link(string webView, string text, int occurrence = 0) { var since = DateTime.UtcNow; DoLink(webView, text, occurrence); return AfterCommand(since); }

        public string Back() { var since = DateTime.UtcNow; DoBack(); return AfterCommand(since); }

        public string Answer(string answer) { var since = DateTime.UtcNow; DoAnswer(answer); return AfterCommand(since); }

        public void Photo(string path) => DeviceOutput.NextPhoto = path == null ? null : Path.GetFullPath(path);

        string AfterCommand(DateTime since)
        {
            WaitIdle(since);
            // List cells get Appearing when the screen first shows them; let what they start settle and show the screen again.
            int cells = Invoke(() => _appearedCells.Count);
            var screen = Screen();
            if (Invoke(() => _appearedCells.Count) == cells)
                return screen;
            WaitIdle(DateTime.UtcNow);
            return Screen();
        }

        /// <summary>The element with this x:Name (or field name) on the shown page, visible or not; null when none.</summary>
        public T Find<T>(string name) where T : class
        {
            return Invoke(() =>
            {
                foreach (var root in SearchRoots())
                {
                    var names = new NameRegistry();
                    T found = null;
                    Walk(root, false, (element, depth) =>
                    {
                        if (found == null && element is T t && names.NameOf(element) == name)
                            found = t;
                    }, names);
                    if (found != null)
                        return found;
                }
                return null;
            });
        }

        public Element Find(string name) => Find<Element>(name);

        // ---- dialogs ----

        void OnAlert(Page page, AlertArguments args)
        {
            _dialogs.Add(new PendingDialog { Kind = DialogKind.Alert, Page = page, Title = args.Title, Message = args.Message, Accept = args.Accept, Cancel = args.Cancel, Arguments = args });
        }

        void OnActionSheet(Page page, ActionSheetArguments args)
        {
            var d = new PendingDialog { Kind = DialogKind.ActionSheet, Page = page, Title = args.Title, Cancel = args.Cancel, Destruction = args.Destruction, Arguments = args };
            if (args.Buttons != null)
                d.Buttons.AddRange(args.Buttons.Where(b => b != null));
            _dialogs.Add(d);
        }

        void OnPrompt(Page page, PromptArguments args)
        {
            _dialogs.Add(new PendingDialog { Kind = DialogKind.Prompt, Page = page, Title = args.Title, Message = args.Message, Accept = args.Accept, Cancel = args.Cancel, Arguments = args });
        }

        void DoAnswer(string answer)
        {
            Touch(() =>
            {
                var d = _dialogs.FirstOrDefault() ?? throw new DeviceException("no dialog to answer");
                var a = (answer ?? "").Trim();
                switch (d.Kind)
                {
                    case DialogKind.Alert:
                        bool result;
                        if (a.Equals("accept", StringComparison.OrdinalIgnoreCase) || string.Equals(a, d.Accept, StringComparison.OrdinalIgnoreCase))
                            result = d.Accept != null;
                        else if (a.Equals("cancel", StringComparison.OrdinalIgnoreCase) || string.Equals(a, d.Cancel, StringComparison.OrdinalIgnoreCase))
                            result = false;
                        else
                            throw new DeviceException("the alert has no button " + PendingDialog.Quote(a));
                        _dialogs.Remove(d);
                        ((AlertArguments)d.Arguments).SetResult(result);
                        break;
                    case DialogKind.ActionSheet:
                        string choice;
                        if (a.Equals("cancel", StringComparison.OrdinalIgnoreCase))
                            choice = d.Cancel;
                        else if (int.TryParse(a, out int n) && n >= 0 && n < d.Buttons.Count)
                            choice = d.Buttons[n];
                        else if (d.Buttons.Concat(new[] { d.Cancel, d.Destruction }).FirstOrDefault(b => b == a) is string exact)
                            choice = exact;
                        else if (d.Buttons.Concat(new[] { d.Cancel, d.Destruction }).FirstOrDefault(b => string.Equals(b, a, StringComparison.OrdinalIgnoreCase)) is string button)
                            choice = button;
                        else
                            throw new DeviceException("the action sheet has no button " + PendingDialog.Quote(a));
                        _dialogs.Remove(d);
                        ((ActionSheetArguments)d.Arguments).SetResult(choice);
                        break;
                    default:
                        var prompt = (PromptArguments)d.Arguments;
                        _dialogs.Remove(d);
                        if (a.Equals("cancel", StringComparison.OrdinalIgnoreCase))
                            prompt.SetResult(null);
                        else if (a.Equals("accept", StringComparison.OrdinalIgnoreCase))
                            prompt.SetResult(prompt.InitialValue ?? "");
                        else
                            prompt.SetResult(answer);
                        break;
                }
            });
        }

        // ---- touch ----

        void DoType(string target, string text)
        {
            Touch(() =>
            {
                NoDialogOpen();
                var element = Resolve(target).Element ?? throw new DeviceException(target + " takes no text");
                var input = FirstOf(element, e => e is InputView || e is SearchBar || e is DatePicker || e is TimePicker || e is Picker || DrawnText(e) != null)
                            ?? throw new DeviceException(target + " takes no text");
                CheckEnabled(input);
                if (input is InputView readOnly && readOnly.IsReadOnly)
                    throw new DeviceException(target + " is read-only");
                Focus(input, true);
                try
                {
                    switch (input)
                    {
                        case DatePicker dp:
                            dp.Date = ParseDate(text);
                            break;
                        case TimePicker tp:
                            tp.Time = TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out var time) ? time : throw new DeviceException("not a time: " + text + " (HH:mm)");
                            break;
                        case Picker picker:
                            picker.SelectedIndex = PickerIndex(picker, text);
                            break;
                        case SearchBar sb:
                            sb.Text = text;
                            break;
                        case InputView iv:
                            // As the phone's keyboard: a numeric one types no letters; MaxLength cuts the text.
                            if (iv.Keyboard == Keyboard.Numeric && text.Any(c => !char.IsDigit(c) && c != '-' && c != '.' && c != ','))
                                throw new DeviceException(target + " has a numeric keyboard");
                            iv.Text = text.Length > iv.MaxLength ? text.Substring(0, iv.MaxLength) : text;
                            break;
                        default:
                            // A text box drawn by the app's renderer: as that renderer does on each keystroke, set the text, then run its Validate.
                            _inTextBox = true;
                            try { DrawnText(input).SetValue(input, text); }
                            finally { _inTextBox = false; }
                            input.GetType().GetMethod("Validate", System.Type.EmptyTypes)?.Invoke(input, null);
                            break;
                    }
                }
                finally
                {
                    Focus(input, false);
                }
            });
        }

        void DoTap(string target)
        {
            Touch(() =>
            {
                NoDialogOpen();
                var item = Resolve(target);
                if (item.Toolbar != null)
                    ((IMenuItemController)item.Toolbar).Activate();
                else if (item.Tab != null)
                    item.TabOwner.GetType().GetProperty("CurrentPage").SetValue(item.TabOwner, item.Tab);
                else if (item.Menu != null)
                    SetPresented(item.Menu, !IsPresented(item.Menu));
                else if (item.List != null)
                    TapRow(item.List, item.RowIndex);
                else
                    TapElement(item.Element);
            });
        }

        void DoPick(string target, string choice)
        {
            Touch(() =>
            {
                NoDialogOpen();
                var element = Resolve(target).Element ?? throw new DeviceException(target + " is no picker");
                var picker = FirstOf(element, e => e is Picker || IndexProperty(e) != null) ?? throw new DeviceException(target + " is no picker");
                // As the renderer does: the pick goes to the innermost drop-down (an own control wrapping one hears it from there).
                for (VisualElement inner; !(picker is Picker) && (inner = FirstOf(picker, e => e != picker && IndexProperty(e) != null)) != null; )
                    picker = inner;
                CheckEnabled(picker);
                if (!(picker is Picker))
                {
                    // A stand-in or own drop-down: its SelectedIndex.
                    if (!int.TryParse(choice, NumberStyles.Integer, CultureInfo.InvariantCulture, out int index))
                        throw new DeviceException(target + " takes an item number");
                    IndexProperty(picker).SetValue(picker, index);
                    return;
                }
                Focus(picker, true);
                ((Picker)picker).SelectedIndex = PickerIndex((Picker)picker, choice);
                Focus(picker, false);
            });
        }

        void DoCheck(string target)
        {
            Touch(() =>
            {
                NoDialogOpen();
                var element = Resolve(target).Element ?? throw new DeviceException(target + " is no check box");
                var box = FirstOf(element, e => e is CheckBox || e is Switch || CheckProperty(e) != null) ?? throw new DeviceException(target + " is no check box or switch");
                CheckEnabled(box);
                switch (box)
                {
                    case CheckBox cb: cb.IsChecked = !cb.IsChecked; break;
                    case Switch sw: sw.IsToggled = !sw.IsToggled; break;
                    default:
                        var p = CheckProperty(box);
                        p.SetValue(box, !(bool)p.GetValue(box));
                        break;
                }
            });
        }

        void DoRow(string list, int index, string name)
        {
            Touch(() =>
            {
                NoDialogOpen();
                var element = Resolve(list).Element ?? throw new DeviceException(list + " is no list");
                var listView = FirstOf(element, e => e is ListView) as ListView ?? throw new DeviceException(list + " is no list");
                var rows = Rows(listView);
                if (index < 0 || index >= rows.Count)
                    throw new DeviceException(list + " has no row " + index + " (" + rows.Count + " rows)");
                if (name == null)
                {
                    TapRow(listView, index);
                    return;
                }
                var names = new NameRegistry();
                Element found = null;
                var text = Unquote(name);
                Walk(rows[index].Cell, true, (e, depth) => { if (found == null && names.NameOf(e) == name) found = e; }, names);
                if (found == null)
                    Walk(rows[index].Cell, true, (e, depth) =>
                    {
                        if (found != null || e is Layout || e is Cell)
                            return;
                        Describe(e, names, out var shown);
                        if (shown == text)
                            found = e;
                    }, names);
                if (found == null)
                    throw new DeviceException("row " + index + " of " + list + " shows no " + name);
                TapElement(found);
            });
        }

        /// <summary>Taps a link of a web view's HTML as the phone's web view does: the link resolves against the page's base URL
        /// (the app's assets when none is given), the page gets Navigating and, unless it cancels, loads the link and gets Navigated.</summary>
        void DoLink(string target, string text, int occurrence)
        {
            Touch(() =>
            {
                NoDialogOpen();
                var element = Resolve(target).Element ?? throw new DeviceException(target + " is no web view");
                var web = FirstOf(element, e => e is WebView) as WebView ?? throw new DeviceException(target + " is no web view");
                var html = web.Source as HtmlWebViewSource ?? throw new DeviceException(target + " shows no HTML");
                var links = System.Text.RegularExpressions.Regex.Matches(html.Html ?? "", @"<a\s[^>]*href\s*=\s*(?:[""']([^""']*)[""']|([^\s>""']+))[^>]*>(.*?)</a>",
                        System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase)
                    .Where(m => System.Text.RegularExpressions.Regex.Replace(System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(m.Groups[3].Value, "<[^>]+>", " ")), @"\s+", " ").Trim()
                        .Equals(text, StringComparison.OrdinalIgnoreCase))
                    .ToList();
                if (occurrence < 0 || occurrence >= links.Count)
                    throw new DeviceException(target + " has no link " + PendingDialog.Quote(text) + (occurrence > 0 ? " #" + occurrence : "") + " (" + links.Count + " found)");
                var href = System.Net.WebUtility.HtmlDecode(links[occurrence].Groups[1].Success ? links[occurrence].Groups[1].Value : links[occurrence].Groups[2].Value);
                var url = Uri.TryCreate(new Uri(html.BaseUrl ?? "file:///android_asset/"), href, out var resolved) ? resolved.ToString() : href;
                var source = new UrlWebViewSource { Url = url };
                var controller = (IWebViewController)web;
                var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
                controller.SendNavigating(navigating);
                if (navigating.Cancel)
                    return;
                ((IElementController)web).SetValueFromRenderer(WebView.SourceProperty, source);
                controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success));
            });
        }

        void DoBack()
        {
            Touch(() =>
            {
                if (_dialogs.Count > 0)
                {
                    var d = _dialogs[0];
                    _dialogs.RemoveAt(0);
                    if (d.Arguments is AlertArguments alert) alert.SetResult(false);
                    else if (d.Arguments is ActionSheetArguments sheet) sheet.SetResult(d.Cancel);
                    else ((PromptArguments)d.Arguments).SetResult(null);
                    return;
                }
                // When neither the top modal page nor the main page handles back, a phone's
                // activity leaves the foreground and Forms sends the app Sleep. Here only a line
                // is printed, and the app keeps running with no Sleep.
                var main = App?.MainPage ?? throw new DeviceException("no page");
                var modals = main.Navigation.ModalStack;
                if (modals.Count > 0)
                {
                    if (!modals[modals.Count - 1].SendBackButtonPressed())
                        main.Navigation.PopModalAsync();
                }
                else if (!main.SendBackButtonPressed())
                    DeviceOutput.Print("[device] back leaves the app (it goes to the background)");
            });
        }

        void TapElement(Element element)
        {
            if (element is VisualElement ve)
                CheckEnabled(ve);
            switch (element)
            {
                case Button button:
                    ((IButtonController)button).SendPressed();
                    ((IButtonController)button).SendReleased();
                    ((IButtonController)button).SendClicked();
                    return;
                case ImageButton imageButton:
                    ((IButtonController)imageButton).SendPressed();
                    ((IButtonController)imageButton).SendReleased();
                    ((IButtonController)imageButton).SendClicked();
                    return;
                case Switch sw:
                    sw.IsToggled = !sw.IsToggled;
                    return;
                case CheckBox checkBox:
                    checkBox.IsChecked = !checkBox.IsChecked;
                    return;
                case Label label when label.FormattedText != null:
                    foreach (var span in label.FormattedText.Spans)
                    {
                        var spanTap = span.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                        if (spanTap != null)
                        {
                            spanTap.SendTapped(label);
                            return;
                        }
                    }
                    break;
            }
            for (Element e = element; e != null && !(e is Page); e = e.Parent)
            {
                if (e is View view)
                {
                    var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (tap != null)
                    {
                        tap.SendTapped(view);
                        return;
                    }
                }
                if (e is Cell cell && cell.Parent is ListView listView)
                {
                    var rows = Rows(listView);
                    int index = rows.FindIndex(r => r.Cell == cell);
                    if (index >= 0)
                    {
                        TapRow(listView, index);
                        return;
                    }
                }
            }
            throw new DeviceException("nothing to tap at " + Describe(element, new NameRegistry(), out _));
        }

        void TapRow(ListView listView, int index)
        {
            CheckEnabled(listView);
            var row = Rows(listView)[index];
            if (row.Group >= 0)
                listView.NotifyRowTapped(row.Group, row.InGroup, row.Cell);
            else
                listView.NotifyRowTapped(index, row.Cell);
        }

        /// <summary>An open dialog takes the touches: answer it (or back) first.</summary>
        void NoDialogOpen()
        {
            if (_dialogs.Count > 0)
                throw new DeviceException("a dialog is open - answer it (or back) first");
        }

        static void CheckEnabled(VisualElement element)
        {
            for (Element e = element; e != null; e = e.Parent)
                if (e is VisualElement v && !v.IsEnabled)
                    throw new DeviceException(element.GetType().Name + " is disabled");
        }

        static void Focus(VisualElement element, bool focused)
        {
            ((IElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);
        }

        static int PickerIndex(Picker picker, string choice)
        {
            var count = picker.Items.Count > 0 ? picker.Items.Count : (picker.ItemsSource?.Count ?? 0);
            if (int.TryParse(choice, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n))
            {
                if (n < -1 || n >= count)
                    throw new DeviceException("the picker has no item " + n + " (" + count + " items)");
                return n;
            }
            for (int i = 0; i < count; i++)
                if (PickerText(picker, i) == choice)
                    return i;
            throw new DeviceException("the picker has no item " + PendingDialog.Quote(choice));
        }

        static DateTime ParseDate(string text)
        {
            string[] formats = { "yyyy-MM-dd", "dd/MM/yyyy", "dd-MM-yyyy", "d/M/yyyy", "yyyy-MM-ddTHH:mm:ss" };
            if (DateTime.TryParseExact(text.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                return date;
            throw new DeviceException("not a date: " + text + " (yyyy-MM-dd)");
        }

        static PropertyInfo IndexProperty(Element e)
        {
            if (e.GetType().Assembly == typeof(View).Assembly)
                return null;
            var p = e.GetType().GetProperty("SelectedIndex", BindingFlags.Public | BindingFlags.Instance);
            return p != null && p.PropertyType == typeof(int) && p.CanWrite ? p : null;
        }

        static PropertyInfo CheckProperty(Element e)
        {
            if (e.GetType().Assembly == typeof(View).Assembly)
                return null;
            foreach (var name in new[] { "Checked", "IsChecked", "IsToggled" })
            {
                var p = e.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (p != null && p.PropertyType == typeof(bool) && p.CanWrite)
                    return p;
            }
            return null;
        }

        /// <summary>The element itself if it matches, else its first visible descendant that does.</summary>
        VisualElement FirstOf(Element element, Func<Element, bool> match)
        {
            VisualElement found = null;
            Walk(element, true, (e, depth) => { if (found == null && e is VisualElement v && match(e)) found = v; }, new NameRegistry());
            if (found == null)
                Walk(element, false, (e, depth) => { if (found == null && e is VisualElement v && match(e)) found = v; }, new NameRegistry());
            return found;
        }

        // ---- what is shown ----

        void OnError(Exception e)
        {
            lock (Errors) Errors.Add(e);
            var inner = e;
            while (inner.InnerException != null && (inner is TargetInvocationException || inner is AggregateException))
                inner = inner.InnerException;
            var frame = inner.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0);
            DeviceOutput.Print("[crash] " + inner.GetType().Name + ": " + inner.Message + (frame != null ? " (" + frame + ")" : ""));
        }

        void OnAppPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A new main page replaces the whole screen, modal pages too, as the Android platform does.
            if (e.PropertyName == nameof(Application.MainPage))
                ClearModalStack();
        }

        void ClearModalStack()
        {
            object proxy = App.NavigationProxy;
            if (proxy == null)
                return;
            for (var type = proxy.GetType(); type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.Name.ToLowerInvariant().Contains("modal"))
                        continue;
                    var value = field.GetValue(proxy);
                    if (value is Lazy<List<Page>> lazy) value = lazy.IsValueCreated ? lazy.Value : null;
                    if (value is List<Page> list)
                    {
                        foreach (var page in list)
                            page.Parent = null;
                        list.Clear();
                    }
                }
        }

        /// <summary>Run on the UI loop after each piece of work: pages shown get the platform and Appearing, pages hidden Disappearing.</summary>
        void CheckShownPage()
        {
            if (App == null)
                return;
            for (int guard = 0; guard < 10; guard++)
            {
                EnablePlatform();
                var chain = ShownChain();
                if (chain.SequenceEqual(_shown))
                    return;
                var old = _shown;
                _shown = chain;
                for (int i = old.Count - 1; i >= 0; i--)
                    if (!chain.Contains(old[i]))
                        ((IPageController)old[i]).SendDisappearing();
                foreach (var page in chain)
                    if (!old.Contains(page))
                        ((IPageController)page).SendAppearing();
                // As a phone lays out a new screen at once: its list cells are made (and bound) before the replies it awaits.
                BuildScreen();
            }
        }

        void EnablePlatform()
        {
            var main = App.MainPage;
            if (main == null)
                return;
            var pages = new List<Page> { main };
            pages.AddRange(main.Navigation.ModalStack);
            for (int i = 0; i < pages.Count; i++)
            {
                if (!pages[i].IsPlatformEnabled)
                    pages[i].IsPlatformEnabled = true;
                foreach (var child in ((IElementController)pages[i]).LogicalChildren.OfType<Page>())
                    if (!pages.Contains(child))
                        pages.Add(child);
            }
        }

        List<Page> ShownChain()
        {
            var chain = new List<Page>();
            var main = App?.MainPage;
            if (main == null)
                return chain;
            var modals = main.Navigation.ModalStack;
            Page page = modals.Count > 0 ? modals[modals.Count - 1] : main;
            while (page != null && !chain.Contains(page))
            {
                chain.Add(page);
                switch (page)
                {
                    case NavigationPage nav: page = nav.CurrentPage; break;
                    case FlyoutPage flyout: page = flyout.IsPresented ? flyout.Flyout : flyout.Detail; break;
                    case IPageContainer<Page> container: page = container.CurrentPage; break;
                    default: page = null; break;
                }
            }
            return chain;
        }

        static bool IsPresented(Page page) => ((FlyoutPage)page).IsPresented;

        static void SetPresented(Page page, bool value) => ((FlyoutPage)page).IsPresented = value;

        IEnumerable<Element> SearchRoots()
        {
            var chain = ShownChain();
            for (int i = chain.Count - 1; i >= 0; i--)
                yield return chain[i];
        }

        // ---- rows ----

        sealed class RowInfo
        {
            public Cell Cell;
            public int Group = -1;
            public int InGroup;
            public Cell Header;
        }

        // With RecycleElement the list makes a new cell on each request; the device keeps the one it showed for a row.
        readonly System.Runtime.CompilerServices.ConditionalWeakTable<ListView, Dictionary<(int, int), (object Item, Cell Cell)>> _recycledCells
            = new System.Runtime.CompilerServices.ConditionalWeakTable<ListView, Dictionary<(int, int), (object Item, Cell Cell)>>();

        List<RowInfo> Rows(ListView listView)
        {
            var rows = new List<RowInfo>();
            var templated = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
            var kept = listView.CachingStrategy == ListViewCachingStrategy.RetainElement ? null : _recycledCells.GetOrCreateValue(listView);
            Cell CellAt(ITemplatedItemsList<Cell> list, int g, int i)
            {
                if (kept == null)
                    return list[i];
                var item = list.ListProxy[i];
                if (kept.TryGetValue((g, i), out var known) && ReferenceEquals(known.Item, item))
                    return known.Cell;
                var cell = list[i];
                kept[(g, i)] = (item, cell);
                return cell;
            }
            if (listView.IsGroupingEnabled)
            {
                for (int g = 0; g < templated.Count; g++)
                {
                    var group = templated.GetGroup(g);
                    for (int i = 0; i < group.Count; i++)
                        rows.Add(new RowInfo { Cell = CellAt(group, g, i), Group = g, InGroup = i, Header = i == 0 ? group.HeaderContent : null });
                }
            }
            else
            {
                for (int i = 0; i < templated.Count; i++)
                    rows.Add(new RowInfo { Cell = CellAt(templated, -1, i) });
            }
            return rows;
        }

        // ---- helpers ----

        static string FirstWord(ref string line)
        {
            line = line.TrimStart();
            if (line.StartsWith("\""))
            {
                int end = line.IndexOf('"', 1);
                if (end > 0)
                {
                    var quoted = line.Substring(0, end + 1);
                    line = line.Substring(end + 1).TrimStart();
                    return quoted;
                }
            }
            int space = line.IndexOf(' ');
            if (space < 0)
            {
                var word = line;
                line = "";
                return word;
            }
            var first = line.Substring(0, space);
            line = line.Substring(space + 1).TrimStart();
            return first;
        }

        static string Unquote(string text)
        {
            text = text ?? "";
            if (text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\""))
                return text.Substring(1, text.Length - 2);
            return text;
        }
    }
}
