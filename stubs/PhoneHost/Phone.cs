// Stand-in for the phone and its Xamarin.Forms platform: no renderer, no device. It does the
// platform's part for the app: sets up Xamarin.Forms, runs the main loop, shows alerts, opens
// links (by printing them), keeps the app's properties across starts, tells pages when they
// appear, and shows the shown page as text with numbered places to tap or type into.
using System.Collections;
using ShoppersApp;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public class Phone : IDisposable
    {
        readonly MainLoop loop = new MainLoop();
        readonly List<(string Text, Action Tap, Action<string> Type)> targets = new List<(string, Action, Action<string>)>();
        readonly List<string> events = new List<string>();
        Page shown;
        VisualElement focused;

        public App App { get; private set; }

        /// <summary>False once the back key was not handled and the app closed.</summary>
        public bool Running { get; private set; } = true;

        /// <summary>Alerts and opened links, as they happen.</summary>
        readonly Action<string> report;

        /// <summary>Starts the app, keeping its properties in the given folder.</summary>
        public Phone(string propertyFolder, Action<string> report = null)
        {
            this.report = report;
            PropertyStore.Folder = propertyFolder;
            loop.OnError = e => Tell("app error: " + e.Message);
            loop.Invoke(() =>
            {
                Device.PlatformServices = new PlatformServices(loop, uri => Tell("opened link: " + uri.OriginalString));
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                DependencyService.Register<IDeserializer, PropertyStore>();
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
                {
                    // Unlike Android, which shows a dialog and waits for a tap, each alert here is
                    // answered at once. A two-button alert always resolves true and a one-button
                    // alert false, and the brackets show Accept or, failing that, Cancel.
                    Tell($"alert: {alert.Title}: {alert.Message} [{alert.Accept ?? alert.Cancel}]");
                    alert.SetResult(alert.Accept != null);
                });
                App = new App();
                App.SendStart();
                loop.AfterEach = ShowChanges;
                ShowChanges();
            });
            loop.WaitIdle(TimeSpan.FromSeconds(10));
        }

        void Tell(string text)
        {
            lock (events)
            {
                events.Add(text);
            }
            report?.Invoke(text);
        }

        /// <summary>Everything reported so far: alerts and opened links.</summary>
        public string[] Events
        {
            get
            {
                lock (events)
                {
                    return events.ToArray();
                }
            }
        }

        /// <summary>Readies each new element as a renderer would: alerts and focus requests come through.</summary>
        void Enable()
        {
            var modals = App.MainPage.Navigation.ModalStack.SelectMany(page => Enumerable.Prepend(page.Descendants(), page));
            foreach (var visual in App.Descendants().Concat(modals).OfType<VisualElement>().Where(v => !v.IsPlatformEnabled))
            {
                visual.IsPlatformEnabled = true;
                visual.FocusChangeRequested += (sender, e) =>
                {
                    Focus(visual, e.Focus);
                    // Every focus request succeeds and moves focus off the element that held it
                    // before, whereas a real renderer reports whether the native view's own
                    // request worked.
                    e.Result = true;
                };
            }
        }

        void Focus(VisualElement element, bool focus)
        {
            if (focus && focused != null && focused != element)
            {
                focused.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            }
            focused = focus ? element : null;
            element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focus);
        }

        /// <summary>The page on the screen: the top modal page, else the main page's current one.</summary>
        Page Shown(bool menuToo)
        {
            var page = App.MainPage;
            if (page.Navigation.ModalStack.Count > 0)
            {
                page = page.Navigation.ModalStack[page.Navigation.ModalStack.Count - 1];
            }
            while (true)
            {
                if (page is MasterDetailPage menu)
                {
                    page = menu.IsPresented && menuToo ? menu.Master : menu.Detail;
                }
                else if (page is NavigationPage navigation)
                {
                    page = navigation.CurrentPage;
                }
                else
                {
                    return page;
                }
            }
        }

        /// <summary>Tells the pages that appear and disappear, as a platform does.</summary>
        void ShowChanges()
        {
            Enable();
            var now = Running ? Shown(false) : null;
            if (now != shown)
            {
                shown?.SendDisappearing();
                shown = now;
                shown?.SendAppearing();
            }
        }

        /// <summary>Runs one typed command and waits until the app is idle.</summary>
        public void Do(string command)
        {
            var words = command.TrimStart().Split(' ', 2);
            var argument = words.Length > 1 ? words[1] : "";
            loop.Invoke(() =>
            {
                Render();
                switch (words[0])
                {
                    case "tap":
                        Find(argument).Tap();
                        break;
                    case "type":
                        Type(argument);
                        break;
                    case "menu":
                        var menu = App.MainPage as MasterDetailPage ?? throw new ArgumentException("this screen has no menu");
                        menu.IsPresented = true;
                        break;
                    case "back":
                        var page = App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;
                        // When no page handles back, Running turns false and the screen stops
                        // showing pages, but the app gets no OnSleep. This differs from Android,
                        // where leaving the activity pauses it and Xamarin.Forms calls OnSleep.
                        if (!page.SendBackButtonPressed())
                        {
                            Running = false;
                            Tell("the app closed");
                        }
                        break;
                    default:
                        throw new ArgumentException("commands: tap N|TEXT, type N|FIELD TEXT, menu, back, quit");
                }
            });
            loop.WaitIdle(TimeSpan.FromSeconds(10));
        }

        (string Text, Action Tap, Action<string> Type) Find(string what)
        {
            if (int.TryParse(what, out var number) && number >= 1 && number <= targets.Count)
            {
                return targets[number - 1];
            }
            // The shortest match is the one meant: a picture in a row before the row that holds it.
            var found = targets.Where(t => t.Text.Contains(what, StringComparison.OrdinalIgnoreCase)).OrderBy(t => t.Text.Length).ToList();
            if (found.Count > 0)
            {
                return found[0];
            }
            throw new ArgumentException("nothing on the screen is " + what);
        }

        void Type(string argument)
        {
            var words = argument.Split(' ', 2);
            if (int.TryParse(words[0], out _))
            {
                Find(words[0]).Type(words.Length > 1 ? words[1] : "");
                return;
            }
            foreach (var target in targets.Where(t => t.Type != null))
            {
                var field = target.Text.Substring(0, target.Text.IndexOf(": "));
                if (argument.Equals(field, StringComparison.OrdinalIgnoreCase) || argument.StartsWith(field + " ", StringComparison.OrdinalIgnoreCase))
                {
                    target.Type(argument.Substring(Math.Min(argument.Length, field.Length + 1)));
                    return;
                }
            }
            throw new ArgumentException("no field on the screen is " + argument);
        }

        /// <summary>The screen as text.</summary>
        public string Screen => Running ? loop.Invoke(Render) : "(the app is closed)";

        string Render()
        {
            targets.Clear();
            var page = Shown(true);
            var lines = new List<string> { "== " + page.Title + " ==" };
            Walk(page, lines);
            return string.Join("\n", lines) + "\n";
        }

        string Number(string text, Action tap, Action<string> type = null)
        {
            targets.Add((text, tap, type));
            return $"[{targets.Count}] {text}";
        }

        static bool Tappable(View view, out TapGestureRecognizer tap)
        {
            tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            return tap != null;
        }

        static string Source(ImageSource source)
        {
            switch (source)
            {
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                case FileImageSource file:
                    return file.File;
                default:
                    return null;
            }
        }

        void Walk(Element element, List<string> lines)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            switch (element)
            {
                case ContentPage page:
                    Walk(page.Content, lines);
                    break;
                case ScrollView scroll:
                    Walk(scroll.Content, lines);
                    break;
                case ListView list:
                    var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    for (int i = 0; i < cells.Count; i++)
                    {
                        int row = i;
                        var cell = cells[i];
                        var parts = new List<string>();
                        int index = targets.Count;
                        var number = Number("", null);
                        if (cell is ViewCell viewCell)
                        {
                            Walk(viewCell.View, parts);
                        }
                        var text = string.Join(" | ", parts);
                        targets[index] = (text, () => list.NotifyRowTapped(row, cell), null);
                        lines.Add(number + text);
                    }
                    break;
                case CarouselView carousel:
                    if (carousel.ItemsSource is IList items && carousel.Position < items.Count && carousel.ItemTemplate.CreateContent() is View item)
                    {
                        item.BindingContext = items[carousel.Position];
                        Walk(item, lines);
                    }
                    break;
                case Layout<View> layout:
                    foreach (var child in layout.Children)
                    {
                        Walk(child, lines);
                    }
                    break;
                case Label label when !string.IsNullOrEmpty(label.Text):
                    lines.Add(Tappable(label, out var tapLabel) ? Number(label.Text, () => tapLabel.SendTapped(label)) : label.Text);
                    break;
                case Button button:
                    lines.Add(Number("(" + button.Text + ")", button.SendClicked));
                    break;
                case Image image when !string.IsNullOrEmpty(Source(image.Source)):
                    var picture = "picture " + Source(image.Source);
                    lines.Add(Tappable(image, out var tapImage) ? Number(picture, () => tapImage.SendTapped(image)) : picture);
                    break;
                case InputView input when input is Entry || input is SearchBar:
                    var placeholder = (input as Entry)?.Placeholder ?? ((SearchBar)input).Placeholder;
                    lines.Add(Number($"{placeholder}: {input.Text}", () => Focus(input, true), text => input.Text = text));
                    break;
                case ActivityIndicator loader when loader.IsRunning:
                    lines.Add("(loading)");
                    break;
            }
        }

        public void Dispose()
        {
            if (!loop.Stopped)
            {
                loop.Invoke(() => MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName));
                loop.Stop();
            }
        }
    }
}
