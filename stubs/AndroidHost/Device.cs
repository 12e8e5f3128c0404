/*
 * Stands in for a phone to drive the app from typed lines. The constructor points the app's data
 * folder at the given folder and makes the calling thread the main thread. Launch creates the
 * application and the activity and takes them through create, start and resume. Run maps the first
 * word of each line to a lifecycle call or to an action on the page on top. Actions find their
 * target by reflection: a dotted path from the current view model names a property or command, and
 * a text argument becomes either a view-model value or the property's type. Work posted to the
 * main thread runs only while Pump drains the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Android.Content;
using Android.Host;
using Android.Runtime;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AndroidHost
{
    /// <summary>
    /// Plays the device: launches MainApplication and MainActivity with an intent, sends the lifecycle and carries out
    /// the typed lines that stand for the finger on the screen.
    /// </summary>
    public class Device
    {
        private readonly TextWriter _out;
        private MainActivity _activity;

        /// <summary>
        /// Run, Pump and the actions must be called on the thread that built the Device. Attach
        /// makes that thread the main thread, and a Send from it then runs at once instead of
        /// queueing.
        /// </summary>
        public Device(string dataFolder, TextWriter output)
        {
            var data = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("NORBEVIO_DATA", data);
            Phone.DataFolder = data;
            Phone.Output = output;
            _out = output;
            Phone.MainThread.Attach();
        }

        public bool Quit { get; private set; }

        public void Launch(params string[] intent)
        {
            Ticker.SetDefault(new AnimationsOff());
            // MainApplication is made with a zero handle, and its OnCreate is called here by hand.
            // On a phone, the system creates the application object and calls OnCreate before any
            // activity starts.
            new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
            _activity = new MainActivity { Intent = CreateIntent(intent) };
            // No saved state is passed, so the activity starts as it would on a cold launch.
            _activity.PerformCreate(null);
            _activity.PerformStart();
            _activity.PerformResume();
        }

        public void Post(Action action) => Phone.MainThread.BeginInvoke(action);

        /// <summary>Runs the app's main-thread work until it has been idle for <paramref name="idle"/> or <paramref name="limit"/> has passed.</summary>
        public void Pump(TimeSpan limit, TimeSpan? idle = null) => Phone.MainThread.Pump(idle ?? limit, limit);

        public void Run(string line)
        {
            var words = line.Trim().Split(' ', 2);
            var rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            try
            {
                switch (words[0])
                {
                    case "": break;
                    case "page": _out.Write(DescribePage()); break;
                    case "tap": Tap(rest); break;
                    case "set": Set(rest); break;
                    case "answer": Answer(rest); break;
                    case "back": _activity.OnBackPressed(); break;
                    case "sleep": _activity.PerformPause(); _activity.PerformStop(); break;
                    case "resume": _activity.PerformRestart(); _activity.PerformStart(); _activity.PerformResume(); break;
                    case "sign": Sign(rest); break;
                    case "scan": Scan(rest); break;
                    case "position": Position(rest); break;
                    case "pick": Pick(rest); break;
                    case "pin": ClickPin(rest); break;
                    case "intent":
                        var intent = CreateIntent(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                        _activity.PerformPause();
                        _activity.PerformNewIntent(intent);
                        _activity.PerformResume();
                        break;
                    // A second quit does nothing, because the activity has already been destroyed.
                    case "quit" when !Quit:
                        _activity.PerformPause();
                        _activity.PerformStop();
                        _activity.PerformDestroy();
                        Quit = true;
                        break;
                    case "quit":
                        break;
                    default:
                        _out.WriteLine("commands: page | tap <path.command> [argument] | set <path.property> <value> | answer <button> | back | sign X,Y X,Y... | scan TEXT [FORMAT] | position LAT LON | pick [FILE] | pin INDEX | sleep | resume | intent <main [NAME=VALUE...]|send FILE...|view URL|notification ID [TYPE]|nfc TEXT> | quit");
                        break;
                }
            }
            catch (Exception e)
            {
                _out.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e));
            }
        }

        /// <summary>The page on top: a modal page, else the side menu while it is presented, else the current page of the main page's navigation.</summary>
        public Page TopPage
        {
            get
            {
                var main = Xamarin.Forms.Application.Current?.MainPage;
                var page = main?.Navigation.ModalStack.LastOrDefault() ?? main;
                while (true)
                {
                    if (page is NavigationPage navigation) page = navigation.CurrentPage;
                    else if (page is FlyoutPage flyout) page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                    else if (page is TabbedPage tabbed) page = tabbed.CurrentPage;
                    else return page;
                }
            }
        }

        /// <summary>The view model the finger works on: the side menu's, else an open dialog's, else the current content's, else the page's.</summary>
        public object ViewModel
        {
            get
            {
                var page = TopPage;
                if (page?.Parent is FlyoutPage flyout && flyout.Flyout == page)
                {
                    return (page as ContentPage)?.Content?.BindingContext;
                }
                var context = page?.BindingContext;
                return context is ILayoutViewModel layout ? (object)layout.CurrentDialogModel ?? (object)layout.CurrentModel ?? layout : context;
            }
        }

        public string DescribePage()
        {
            var text = new StringBuilder();
            var page = TopPage;
            text.AppendLine("page: " + (page == null ? "(none)" : page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\"")));
            var model = ViewModel;
            if (model != null)
            {
                text.AppendLine("view model: " + model.GetType().Name);
                var commands = Describe(text, model, "", "  ");
                var view = ViewOf(model);
                commands.AddRange(view == null ? Enumerable.Empty<string>() : ViewCommands(view).Select(p => p.Name).Where(n => Find(model, n) == null));
                text.AppendLine("commands: " + string.Join(", ", commands));
            }
            foreach (var dialog in Phone.Dialogs)
            {
                text.AppendLine(dialog switch
                {
                    AlertArguments a => "alert: \"" + a.Title + "\" \"" + a.Message + "\" buttons: " + string.Join(" | ", new[] { a.Accept, a.Cancel }.Where(b => b != null)),
                    ActionSheetArguments s => "action sheet: \"" + s.Title + "\" buttons: " + string.Join(" | ", s.Buttons.Concat(new[] { s.Destruction, s.Cancel }).Where(b => b != null)),
                    PromptArguments p => "prompt: \"" + p.Title + "\" \"" + p.Message + "\" (answer with the text, or " + p.Cancel + ")",
                    _ => dialog.ToString(),
                });
            }
            return text.ToString();
        }

        /// <summary>
        /// Writes a view model's values (list items, with the sub-items of an unfolded menu item; nested view models such as
        /// user controls two levels down, their names dotted) and returns its commands.
        /// </summary>
        private static List<string> Describe(StringBuilder text, object model, string prefix, string indent)
        {
            var commands = new List<string>();
            foreach (var property in Properties(model))
            {
                var value = Read(property, model);
                if (value is ICommand command)
                {
                    commands.Add(prefix + property.Name + (command.CanExecute(null) ? "" : " (disabled)"));
                }
                else if (!typeof(ICommand).IsAssignableFrom(property.PropertyType))
                {
                    text.AppendLine(indent + prefix + property.Name + " = " + Show(value));
                    if (value is IEnumerable items && !(value is string))
                    {
                        DescribeItems(text, items, indent + "  ");
                    }
                    else if (value is ViewModelBase nested && prefix.Count(c => c == '.') < 2 && property.Name != nameof(ContentViewModel.Parent) && property.Name != nameof(ContentViewModel.RootParent))
                    {
                        var nestedCommands = Describe(text, nested, prefix + property.Name + ".", indent + "  ");
                        if (nestedCommands.Count > 0)
                        {
                            text.AppendLine(indent + "  commands: " + string.Join(", ", nestedCommands));
                        }
                    }
                }
            }
            return commands;
        }

        private static void DescribeItems(StringBuilder text, IEnumerable items, string indent, string prefix = "")
        {
            var index = 0;
            foreach (var item in items.Cast<object>().Take(20))
            {
                text.AppendLine(indent + "[" + prefix + index++ + "] " + ShowItem(item));
                if (item is MenuItemViewModel menuItem && menuItem.IsExpanded)
                {
                    DescribeItems(text, menuItem.NestedItems, indent + "  ", prefix + (index - 1) + "].NestedItems[");
                }
            }
        }

        private void Tap(string rest)
        {
            var parts = rest.Split(' ', 2);
            var model = ViewModel ?? throw new InvalidOperationException("no view model on the page");
            var (owner, name) = Owner(model, parts[0]);
            var property = Find(owner, name) ?? Find(owner, name + "Command");
            if (property == null && owner == model && ViewOf(model) is View view)
            {
                owner = view;
                property = ViewCommands(view).FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(p.Name, name + "Command", StringComparison.OrdinalIgnoreCase));
            }
            if (property == null)
            {
                throw new InvalidOperationException("no command " + parts[0]);
            }
            var command = (ICommand)property.GetValue(owner);
            var argument = parts.Length > 1 ? Resolve(model, parts[1]) : AnchorFor(command);
            if (!command.CanExecute(argument))
            {
                _out.WriteLine(property.Name + " cannot execute now");
                return;
            }
            command.Execute(argument);
        }

        /// <summary>The view that shows the view model: the outermost element on the page bound to it.</summary>
        private View ViewOf(object model) =>
            TopPage == null ? null : Elements(TopPage).OfType<View>().FirstOrDefault(v => v.BindingContext == model && v.Parent?.BindingContext != model);

        /// <summary>The view's own commands (a toolbar button may be bound to one, as the signature page's OK is).</summary>
        private static IEnumerable<PropertyInfo> ViewCommands(View view) =>
            Properties(view).Where(p => typeof(ICommand).IsAssignableFrom(p.PropertyType) && p.DeclaringType.Assembly != typeof(View).Assembly);

        private static IEnumerable<Element> Elements(Element root) =>
            new[] { root }.Concat(((IElementController)root).LogicalChildren.SelectMany(Elements));

        /// <summary>
        /// A command whose parameter is a view (a popup's anchor, as the page menu and a list item's menu take it) gets a
        /// plain view standing where the finger tapped; other commands get no argument.
        /// </summary>
        private static object AnchorFor(ICommand command)
        {
            for (var type = command.GetType(); type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(CustomCommand<>))
                {
                    var parameter = type.GetGenericArguments()[0];
                    return typeof(VisualElement).IsAssignableFrom(parameter) && parameter.IsAssignableFrom(typeof(ContentView)) ? new ContentView() : null;
                }
            }
            return null;
        }

        /// <summary>The object that holds the last step of a dotted path (NavigationBarVM.HamburgerCommand), and that step's name.</summary>
        private static (object Owner, string Name) Owner(object model, string path)
        {
            var dot = path.LastIndexOf('.');
            if (dot < 0)
            {
                return (model, path);
            }
            var owner = Walk(model, path.Substring(0, dot), out var found);
            return found && owner != null ? (owner, path.Substring(dot + 1)) : throw new InvalidOperationException("no value " + path.Substring(0, dot));
        }

        private void Set(string rest)
        {
            var parts = rest.Split(' ', 2);
            var model = ViewModel ?? throw new InvalidOperationException("no view model on the page");
            var (owner, name) = Owner(model, parts[0]);
            var property = Find(owner, name) ?? throw new InvalidOperationException("no property " + parts[0]);
            var text = parts.Length > 1 ? parts[1] : string.Empty;
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            var resolved = Resolve(model, text);
            if (!property.CanWrite && property.GetValue(owner) is IList selection && !(resolved is string))
            {
                // A list's selection bound to a collection: the finger's tap on an item adds it, as the list control does.
                selection.Add(resolved);
                return;
            }
            // A resolved view-model value of the right type is used as it stands. Otherwise the
            // text is converted: "null" clears the property, an enum name matches regardless of
            // case, and other text is parsed in the current culture. For example, "set Count 3" on
            // an int property gives 3 through Convert.ChangeType.
            object value = resolved != null && type.IsInstanceOfType(resolved) && !(resolved is string) ? resolved
                : text == "null" ? null
                : type.IsEnum ? Enum.Parse(type, text, true)
                : type == typeof(DateTime) ? DateTime.Parse(text, CultureInfo.CurrentCulture)
                : type == typeof(TimeSpan) ? TimeSpan.Parse(text, CultureInfo.CurrentCulture)
                : Convert.ChangeType(text, type, CultureInfo.CurrentCulture);
            property.SetValue(owner, value);
        }

        /// <summary>One stroke drawn by the finger on the signature pad on the page: points "x,y x,y ...".</summary>
        private void Sign(string points)
        {
            var pad = Elements(TopPage).OfType<SignaturePad.Forms.SignaturePadCanvasView>().FirstOrDefault()
                ?? throw new InvalidOperationException("no signature pad on the page");
            pad.AddStroke(points.Split(' ', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(','))
                .Select(xy => new Point(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture))));
        }

        /// <summary>A code held before the open scanner: "TEXT" (a QR code) or "TEXT FORMAT" (a ZXing barcode format such as EAN_13).</summary>
        private void Scan(string rest)
        {
            var scanner = Elements(TopPage).OfType<ZXing.Net.Mobile.Forms.ZXingScannerView>().FirstOrDefault()
                ?? throw new InvalidOperationException("no scanner on the page");
            var words = rest.Split(' ');
            var format = words.Length > 1 && Enum.TryParse<ZXing.BarcodeFormat>(words[^1], true, out var f) ? f : ZXing.BarcodeFormat.QR_CODE;
            var text = words.Length > 1 && format.ToString().Equals(words[^1], StringComparison.OrdinalIgnoreCase) ? string.Join(" ", words[..^1]) : rest;
            scanner.RaiseScanResult(new ZXing.Result(text, null, null, format));
        }

        /// <summary>The GPS position the device reports from now on: "LATITUDE LONGITUDE" (decimal degrees), or "none".</summary>
        private static void Position(string rest)
        {
            var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Plugin.Geolocator.CrossGeolocator.HostPosition = rest == "none" ? null
                : new Plugin.Geolocator.Abstractions.Position(double.Parse(words[0], CultureInfo.InvariantCulture), double.Parse(words[1], CultureInfo.InvariantCulture));
        }

        /// <summary>The finger on a pin of the map on the page: its index among the map's pins.</summary>
        private void ClickPin(string index)
        {
            var map = Elements(TopPage).OfType<Xamarin.Forms.GoogleMaps.Map>().FirstOrDefault()
                ?? throw new InvalidOperationException("no map on the page");
            map.SendPinClicked(map.Pins[int.Parse(index, CultureInfo.InvariantCulture)]);
        }

        /// <summary>The file the user picks when the app opens the file picker next; no file: the user cancels.</summary>
        private static void Pick(string file)
        {
            var hostFile = Type.GetType("Xamarin.Essentials.FilePicker, Xamarin.Essentials")?.GetProperty("HostFile", BindingFlags.Public | BindingFlags.Static)
                ?? throw new InvalidOperationException("the file picker takes no file from the host");
            hostFile.SetValue(null, file == "" ? null : Path.GetFullPath(file));
        }

        private void Answer(string button)
        {
            var dialog = Phone.Dialogs.FirstOrDefault() ?? throw new InvalidOperationException("no open alert");
            switch (dialog)
            {
                case AlertArguments a when button == a.Accept || button == a.Cancel:
                    Phone.Dialogs.Remove(dialog);
                    a.SetResult(button == a.Accept);
                    break;
                case ActionSheetArguments s when s.Buttons.Contains(button) || button == s.Cancel || button == s.Destruction:
                    Phone.Dialogs.Remove(dialog);
                    s.SetResult(button);
                    break;
                case PromptArguments p:
                    Phone.Dialogs.Remove(dialog);
                    p.SetResult(button == p.Cancel ? null : button);
                    break;
                default:
                    throw new InvalidOperationException("the alert has no button " + button);
            }
        }

        /// <summary>A view-model value such as Items[2] or SelectedOrder.Id when the text names one, else the text itself.</summary>
        private static object Resolve(object model, string text)
        {
            var value = Walk(model, text, out var found);
            return found ? value : text;
        }

        /// <summary>Follows a dotted path of properties, each with an optional [index], from the view model.</summary>
        private static object Walk(object model, string path, out bool found)
        {
            object current = model;
            found = false;
            foreach (var segment in path.Split('.'))
            {
                var match = Regex.Match(segment, @"^(\w+)(?:\[(\d+)\])?$");
                var property = match.Success && current != null ? Find(current, match.Groups[1].Value) : null;
                if (property == null)
                {
                    return null;
                }
                current = property.GetValue(current);
                if (match.Groups[2].Success)
                {
                    current = ((IEnumerable)current).Cast<object>().ElementAt(int.Parse(match.Groups[2].Value));
                }
            }
            found = true;
            return current;
        }

        private static IEnumerable<PropertyInfo> Properties(object model) =>
            model.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0 && p.CanRead);

        private static PropertyInfo Find(object model, string name) =>
            Properties(model).FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));

        private static object Read(PropertyInfo property, object model)
        {
            try
            {
                return property.GetValue(model);
            }
            catch (TargetInvocationException e)
            {
                return "<" + e.InnerException?.GetType().Name + ">";
            }
        }

        private static string Show(object value) =>
            value switch
            {
                null => "null",
                string s => "\"" + s + "\"",
                IEnumerable items => "[" + items.Cast<object>().Count() + " items]",
                IFormattable f => f.ToString(null, CultureInfo.CurrentCulture),
                _ => value.ToString(),
            };

        /// <summary>A list item: its own text, else its plain values that are set (no flags, commands or lists).</summary>
        private static string ShowItem(object item)
        {
            if (item == null || HasOwnText(item))
            {
                return Show(item);
            }
            var values = Properties(item)
                .Where(p => p.PropertyType != typeof(bool))
                .Select(p => (p.Name, Value: Read(p, item)))
                .Where(v => v.Value != null && HasOwnText(v.Value) && !(v.Value is IEnumerable && !(v.Value is string)))
                .Select(v => (v.Name, Text: Show(v.Value)))
                .Where(v => v.Text != "\"\"" && v.Text != "0" && v.Text != Show(DateTime.MinValue));
            return item.GetType().Name + " { " + string.Join(", ", values.Select(v => v.Name + " = " + v.Text)) + " }";
        }

        private static bool HasOwnText(object value) =>
            value.GetType().GetMethod("ToString", Type.EmptyTypes)?.DeclaringType is Type declaring && declaring != typeof(object) && declaring != typeof(ValueType);

        /// <summary>
        /// The device has animations switched off (nothing is drawn here), so an animation ends at once, as on a phone
        /// whose animations are off; a back press that waits for a popup's fade-out then does not wait for a frame.
        /// </summary>
        private sealed class AnimationsOff : Ticker
        {
            public override bool SystemEnabled => false;

            protected override void EnableTimer() { }

            protected override void DisableTimer() { }
        }

        /// <summary>main [NAME=VALUE...] (default) | send FILE... | view URL | notification ID [TYPE] | nfc TEXT</summary>
        private static Intent CreateIntent(string[] words)
        {
            switch (words.FirstOrDefault() ?? "main")
            {
                case "main":
                    var main = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
                    foreach (var extra in words.Skip(1).Select(w => w.Split('=', 2)))
                    {
                        // NAME=true|false, NAME=number, NAME=FILE (a file's uri, as a content provider hands it), else NAME=text.
                        if (bool.TryParse(extra[1], out var flag)) main.PutExtra(extra[0], flag);
                        else if (int.TryParse(extra[1], out var number)) main.PutExtra(extra[0], number);
                        else if (File.Exists(extra[1])) main.PutExtra(extra[0], Android.Net.Uri.FromFile(new Java.IO.File(Path.GetFullPath(extra[1]))));
                        else main.PutExtra(extra[0], extra[1]);
                    }
                    return main;
                case "send":
                    var uris = words.Skip(1).Select(f => Android.Net.Uri.FromFile(new Java.IO.File(Path.GetFullPath(f)))).ToList();
                    var types = words.Skip(1).Select(f => Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(Path.GetExtension(f).TrimStart('.')) ?? "*/*").Distinct().ToList();
                    var send = new Intent(uris.Count > 1 ? Intent.ActionSendMultiple : Intent.ActionSend).SetType(types.Count == 1 ? types[0] : "*/*");
                    return uris.Count > 1 ? send.PutParcelableArrayListExtra(Intent.ExtraStream, uris.Cast<Android.OS.IParcelable>().ToList()) : send.PutExtra(Intent.ExtraStream, uris[0]);
                case "view":
                    return new Intent(Intent.ActionView) { Data = Android.Net.Uri.Parse(words[1]) }.AddCategory(Intent.CategoryBrowsable);
                case "notification":
                    return new Intent(Intent.ActionMain).PutExtra("NotificationId", int.Parse(words[1])).PutExtra("NotificationType", words.Length > 2 ? int.Parse(words[2]) : 0);
                case "nfc":
                    return new Intent(Android.Nfc.NfcAdapter.ActionTechDiscovered)
                        .PutExtra(Android.Nfc.NfcAdapter.ExtraTag, new Android.Nfc.Tag(new[] { "android.nfc.tech.Ndef" }, TextRecordMessage(string.Join(" ", words.Skip(1)))));
                default:
                    throw new ArgumentException("unknown intent " + words[0]);
            }
        }

        /// <summary>An NDEF message of one short well-known text record ("en", UTF-8).</summary>
        private static byte[] TextRecordMessage(string text)
        {
            var payload = new byte[] { 2, (byte)'e', (byte)'n' }.Concat(Encoding.UTF8.GetBytes(text)).ToArray();
            return new byte[] { 0xD1, 1, (byte)payload.Length, (byte)'T' }.Concat(payload).ToArray();
        }
    }
}
