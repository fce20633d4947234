// Stands in for Xamarin.Forms.Platform.Android: Forms.Init, FormsAppCompatActivity.LoadApplication and the
// Platform that shows the pages. In place of renderers it sends Appearing and Disappearing as pages come and go,
// marks shown elements platform-enabled, lays pages out on a phone-sized screen, keeps the alerts, action sheets
// and prompts pages ask for until the person answers, and hands back presses and app links to Forms.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHeadless
{
    public static class HeadlessPlatform
    {
        private static MainLoop _loop;
        private static Application _app;
        private static List<Page> _shown = new List<Page>();
        private static int _pendingWork;
        private static int _dialogCount;

        internal static readonly List<Dialog> Dialogs = new List<Dialog>();

        /// <summary>Host name (or "*.domain") to a local base address, as a phone's hosts file: the WebView and
        /// Forms' stream loading send a mapped host's requests to that scheme, host and port.</summary>
        public static IDictionary<string, Uri> HostMap { get; } = new ConcurrentDictionary<string, Uri>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The phone's folder for the app ($JALVORIA_SETTINGS_DIR, default jalvoria-settings in the temp folder):
        /// what the phone keeps for the app between its starts.</summary>
        public static string PhoneFolder => string.IsNullOrEmpty(Environment.GetEnvironmentVariable("JALVORIA_SETTINGS_DIR"))
            ? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "jalvoria-settings") : Environment.GetEnvironmentVariable("JALVORIA_SETTINGS_DIR");

        public static TimeSpan DefaultIdleTimeout { get; set; } = TimeSpan.FromSeconds(15);

        /// <summary>Exceptions that reached the main loop (on a phone, a crash).</summary>
        public static ConcurrentQueue<Exception> Errors { get; } = new ConcurrentQueue<Exception>();

        /// <summary>Links handed to the system browser (Device.OpenUri).</summary>
        public static ConcurrentQueue<Uri> OpenedUris { get; } = new ConcurrentQueue<Uri>();

        public static event Action<Exception> UnhandledException;

        public static event Action QuitRequested;

        /// <summary>When set (by the activity), the screen's back command calls it, as Android calls
        /// Activity.OnBackPressed; otherwise the screen calls SendBackButtonPressed.</summary>
        public static Action BackPressed { get; set; }

        /// <summary>When set (by the WebView renderer), tapping a page's file input calls it with the WebView and
        /// what to do with the chosen file's path (null: none chosen), as Android's WebView asks its chrome client.</summary>
        public static Action<WebView, Action<string>> ShowFileChooser { get; set; }

        public static Application Application => _app;

        public static bool IsMainThread => _loop?.IsMainThread == true;

        private static MainLoop Loop => _loop ?? throw new InvalidOperationException("Call HeadlessPlatform.Init first.");

        #region Start

        /// <summary>Forms.Init: the platform services, the phone's screen and idiom, the system styles, the
        /// dialogs, and the assemblies DependencyService scans (Forms Core and Xaml plus those given). Only the
        /// first call in a process counts.</summary>
        public static void Init(params Assembly[] assemblies)
        {
            lock (Errors)
            {
                if (_loop != null)
                {
                    return;
                }
                var all = new[] { typeof(Application).Assembly, typeof(Xamarin.Forms.Xaml.Extensions).Assembly }
                    .Concat(assemblies ?? Array.Empty<Assembly>()).Where(a => a != null).Distinct().ToArray();
                var loop = new MainLoop(Frame);
                loop.Invoke(() =>
                {
                    Device.PlatformServices = new PlatformServices(loop, all);
                    Device.Info = new PhoneInfo();
                    Device.SetIdiom(TargetIdiom.Phone);
                    DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                    MessagingCenter.Subscribe<Page, AlertArguments>(Dialogs, Page.AlertSignalName, (page, args) => Show(Dialog.Alert(args)));
                    MessagingCenter.Subscribe<Page, ActionSheetArguments>(Dialogs, Page.ActionSheetSignalName, (page, args) => Show(Dialog.ActionSheet(args)));
                    MessagingCenter.Subscribe<Page, PromptArguments>(Dialogs, Page.PromptSignalName, (page, args) => Show(Dialog.Prompt(args)));
                });
                HttpWatch.Start();
                _loop = loop;
            }
        }

        /// <summary>FormsAppCompatActivity.LoadApplication and the activity's start: makes the app current and
        /// starts it (the app sets its MainPage in OnStart); the next frame shows its pages.</summary>
        public static void LoadApplication(Application app)
        {
            Run(() =>
            {
                Application.Current = _app = app;
                _shown = new List<Page>();
                Dialogs.Clear();
                _dialogCount = 0;
                app.PropertyChanged += (sender, e) => _loop.MarkDirty();
                app.ModalPushed += (sender, e) => _loop.MarkDirty();
                app.ModalPopped += (sender, e) => _loop.MarkDirty();
                app.SendStart();
            });
        }

        #endregion

        #region Main thread

        /// <summary>Runs the action on the main thread and returns once it ran (not waiting for what it started).</summary>
        public static void Run(Action action) => Loop.Invoke(action);

        public static T Run<T>(Func<T> function)
        {
            T result = default;
            Loop.Invoke(() => result = function());
            return result;
        }

        /// <summary>Runs the function on the main thread; the task ends when the function's task does.</summary>
        public static Task RunAsync(Func<Task> function) => Loop.InvokeAsync(function);

        /// <summary>Waits (off the main thread) until the app is idle: nothing queued or running on the main
        /// thread, no timer's first run due within a second (repeating timers and animations do not count), no
        /// async void handler running (unless a dialog waits for an answer), no WebView load or HTTP request in
        /// flight, then 50 ms of quiet. False when the timeout passed first.</summary>
        public static bool WaitIdle(TimeSpan timeout)
        {
            if (Loop.IsMainThread)
            {
                throw new InvalidOperationException("WaitIdle waits for the main thread, so it cannot run on it.");
            }
            var deadline = DateTime.UtcNow + timeout;
            while (true)
            {
                bool dialog = Volatile.Read(ref _dialogCount) > 0;
                int pending = Volatile.Read(ref _pendingWork) + HttpWatch.InFlight;
                if (Loop.IsIdle(TimeSpan.FromMilliseconds(50), TimeSpan.FromSeconds(1), dialog, pending))
                {
                    return true;
                }
                if (DateTime.UtcNow >= deadline)
                {
                    return false;
                }
                Thread.Sleep(10);
            }
        }

        public static bool WaitIdle() => WaitIdle(DefaultIdleTimeout);

        /// <summary>Counts a task as pending work until it ends; a fault is reported as unhandled.</summary>
        internal static void Track(Task task)
        {
            Interlocked.Increment(ref _pendingWork);
            task.ContinueWith(t =>
            {
                Interlocked.Decrement(ref _pendingWork);
                if (t.IsFaulted)
                {
                    Report(t.Exception.GetBaseException());
                }
            }, TaskContinuationOptions.ExecuteSynchronously);
        }

        internal static void Post(Action action) => Loop.Post(_ => action(), null);

        internal static void Report(Exception ex)
        {
            Errors.Enqueue(ex);
            Console.Error.WriteLine("[FormsHeadless] unhandled: " + ex);
            UnhandledException?.Invoke(ex);
        }

        internal static void OnUriOpened(Uri uri) => OpenedUris.Enqueue(uri);

        internal static void OnQuitRequested() => QuitRequested?.Invoke();

        #endregion

        #region Application events

        public static void SendSleep() => Run(() => _app?.SendSleep());

        public static void SendResume() => Run(() => _app?.SendResume());

        /// <summary>An App Links intent: Forms hands the link to Application.OnAppLinkRequestReceived.</summary>
        public static void OpenAppLink(Uri uri) => Run(() => _app?.SendOnAppLinkRequestReceived(uri));

        /// <summary>Forms' part of the hardware back button: the page on top may take it (a NavigationPage pops),
        /// else a modal page is popped. False when nothing took it (Android then closes the activity).</summary>
        public static bool SendBackButtonPressed()
        {
            return Run(() =>
            {
                var top = ModalStack.LastOrDefault() ?? _app?.MainPage;
                if (top == null || top.SendBackButtonPressed())
                {
                    return top != null;
                }
                if (ModalStack.Count > 0)
                {
                    Track(_app.NavigationProxy.PopModalAsync());
                    return true;
                }
                return false;
            });
        }

        #endregion

        #region Pages

        internal static IReadOnlyList<Page> ModalStack => _app?.NavigationProxy?.ModalStack ?? (IReadOnlyList<Page>)Array.Empty<Page>();

        /// <summary>The pages shown, outermost first: the top modal page (else the main page), then down through
        /// navigation, tabbed and flyout pages to the page on top (an open flyout comes last).</summary>
        internal static List<Page> VisiblePages()
        {
            var pages = new List<Page>();
            AddShown(pages, ModalStack.LastOrDefault() ?? _app?.MainPage);
            return pages;
        }

        private static void AddShown(List<Page> pages, Page page)
        {
            if (page == null || pages.Contains(page))
            {
                return;
            }
            pages.Add(page);
            var flyout = page as FlyoutPage;
            AddShown(pages, flyout?.Detail ?? (page as IPageContainer<Page>)?.CurrentPage);
            if (flyout?.IsPresented == true)
            {
                AddShown(pages, flyout.Flyout);
            }
        }

        /// <summary>A renderer's work after each burst of main-thread work: Disappearing for pages that went; for
        /// what is shown, platform-enabling (pages, the page on top's elements) and asking lists for more; then a
        /// layout and Appearing for pages that came; then loading the WebViews.</summary>
        private static bool Frame()
        {
            if (_app == null)
            {
                return false;
            }
            var pages = VisiblePages();
            var gone = _shown.Where(p => !pages.Contains(p)).Reverse().ToList();
            var came = pages.Where(p => !_shown.Contains(p)).ToList();
            _shown = pages;
            gone.ForEach(p => p.SendDisappearing());
            foreach (var page in ModalStack.Concat(pages))
            {
                ((IVisualElementController)page).IsPlatformEnabled = true;
            }
            var walker = new Walker(frame: true);
            if (pages.Count > 0)
            {
                walker.WalkPage(pages.Last());
            }
            foreach (var page in came)
            {
                if (page.Bounds.Width <= 0 || page == pages[0])
                {
                    page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
                }
                page.SendAppearing();
            }
            // Android raises Appearing within the push, before the page's WebViews load (a page sets their cookies in OnAppearing).
            walker.Loads.ForEach(web => HeadlessWeb.Show(web, null, true));
            return gone.Count + came.Count > 0;
        }

        #endregion

        #region Dialogs

        private static void Show(Dialog dialog)
        {
            if (!Loop.IsMainThread)
            {
                Post(() => Show(dialog));
                return;
            }
            Dialogs.Add(dialog);
            Volatile.Write(ref _dialogCount, Dialogs.Count);
        }

        internal static void Close(Dialog dialog)
        {
            Dialogs.Remove(dialog);
            Volatile.Write(ref _dialogCount, Dialogs.Count);
        }

        #endregion
    }

    /// <summary>An alert, action sheet or prompt over the page: its buttons, and how an answer completes it
    /// (Choose gets a button's index, or -1 when dismissed with back; Enter gets a prompt's text).</summary>
    internal sealed class Dialog
    {
        public string Kind;
        public string Title;
        public string Message;
        public List<string> Buttons;
        public Action<int> Choose;
        public Action<string> Enter;

        public static Dialog Alert(AlertArguments args) => new Dialog
        {
            Kind = "alert",
            Title = args.Title,
            Message = args.Message,
            Buttons = new[] { args.Accept, args.Cancel }.Where(b => b != null).ToList(),
            Choose = i => args.SetResult(i == 0 && args.Accept != null),
        };

        public static Dialog ActionSheet(ActionSheetArguments args)
        {
            var buttons = new[] { args.Destruction }.Concat(args.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { args.Cancel }).Where(b => b != null).ToList();
            return new Dialog { Kind = "action sheet", Title = args.Title, Buttons = buttons, Choose = i => args.SetResult(i < 0 ? args.Cancel : buttons[i]) };
        }

        public static Dialog Prompt(PromptArguments args) => new Dialog
        {
            Kind = "prompt",
            Title = args.Title,
            Message = $"{args.Message} (answer with the text; placeholder \"{args.Placeholder}\")",
            Buttons = new List<string> { args.Accept ?? "OK", args.Cancel ?? "Cancel" },
            Choose = i => args.SetResult(i == 0 ? args.InitialValue ?? "" : null),
            Enter = text => args.SetResult(args.MaxLength >= 0 && text.Length > args.MaxLength ? text.Substring(0, args.MaxLength) : text),
        };
    }
}
