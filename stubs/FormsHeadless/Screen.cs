// Stands in for a phone's screen and touch input: what the renderers draw of the page on top, read out as
// numbered lines, and the person's taps, typing, picks, toggles, dates, back presses and answers to dialogs,
// carried out on the main thread as Android's views report them to Xamarin.Forms.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace FormsHeadless
{
    public class Screen
    {
        public TimeSpan IdleTimeout { get; set; } = HeadlessPlatform.DefaultIdleTimeout;

        /// <summary>The page on top as text: its title, its numbered elements, its toolbar, and the dialog on top.</summary>
        public string Render() => HeadlessPlatform.Run(() => Build().Text.ToString());

        /// <summary>Carries out one command (tap N, type N text, pick N i, toggle N, date N yyyy-mm-dd|hh:mm,
        /// back, answer i|text) on the main thread, waits until the app is idle and returns the new screen, or
        /// returns an error line.</summary>
        public string Execute(string command)
        {
            string error = HeadlessPlatform.Run(() =>
            {
                try
                {
                    return Carry(command?.Trim() ?? "");
                }
                catch (RefusedException ex)
                {
                    return "error: " + ex.Message;
                }
                catch (Exception ex)
                {
                    HeadlessPlatform.Report(ex);
                    return "error: the app threw " + ex.GetBaseException().Message;
                }
            });
            if (error != null)
            {
                return error;
            }
            return (HeadlessPlatform.WaitIdle(IdleTimeout) ? "" : "(still busy)" + Environment.NewLine) + Render();
        }

        private static Walker Build()
        {
            var walker = new Walker(frame: false);
            var pages = HeadlessPlatform.VisiblePages();
            if (pages.Count == 0)
            {
                walker.Line("(no page)");
            }
            else
            {
                walker.WalkScreen(pages);
            }
            var dialog = HeadlessPlatform.Dialogs.LastOrDefault();
            if (dialog != null)
            {
                walker.Line($"-- {dialog.Kind}: {dialog.Title} --");
                if (!string.IsNullOrEmpty(dialog.Message))
                {
                    walker.Line(dialog.Message);
                }
                for (int i = 0; i < dialog.Buttons.Count; i++)
                {
                    walker.Line($"  answer {i + 1}: {dialog.Buttons[i]}");
                }
            }
            return walker;
        }

        /// <summary>Null when done, else an error line.</summary>
        private static string Carry(string command)
        {
            var match = Regex.Match(command, @"^(tap|type|pick|toggle|date)\s+(\d+)(?:\s(.*))?$", RegexOptions.IgnoreCase);
            var dialog = HeadlessPlatform.Dialogs.LastOrDefault();
            if (command.Equals("back", StringComparison.OrdinalIgnoreCase))
            {
                Back(dialog);
                return null;
            }
            if (command.StartsWith("answer ", StringComparison.OrdinalIgnoreCase))
            {
                return Answer(dialog, command.Substring(7).Trim());
            }
            if (!match.Success)
            {
                return $"error: unknown command '{command}' (tap N, type N text, pick N i, toggle N, date N yyyy-mm-dd, back, answer i|text)";
            }
            if (dialog != null)
            {
                return "error: a dialog is open; answer it or press back";
            }
            var items = Build().Items;
            int number = int.Parse(match.Groups[2].Value);
            if (number < 1 || number > items.Count)
            {
                return $"error: no element {number}";
            }
            var item = items[number - 1];
            string verb = match.Groups[1].Value.ToLowerInvariant(), rest = match.Groups[3].Value.Trim();
            switch (verb)
            {
                case "tap" when item.Tap != null:
                    item.Tap();
                    return null;
                case "type" when item.Type != null:
                    item.Type(match.Groups[3].Value);
                    return null;
                case "pick" when item.Pick != null && int.TryParse(rest, out int index):
                    return item.Pick(index) ? null : $"error: element {number} has no item {index}";
                case "toggle" when item.Toggle != null:
                    item.Toggle();
                    return null;
                case "date" when item.Date != null:
                    return item.Date(rest) ? null : $"error: '{rest}' is not a date (yyyy-mm-dd) or time (hh:mm)";
                default:
                    return $"error: cannot {verb} element {number} ({item.Text})";
            }
        }

        /// <summary>Back closes a dialog, else an open flyout, else goes to the activity (or to Forms); when
        /// nothing takes it the app goes to the background.</summary>
        private static void Back(Dialog dialog)
        {
            var flyout = HeadlessPlatform.VisiblePages().OfType<FlyoutPage>().LastOrDefault(f => f.IsPresented);
            if (dialog != null)
            {
                HeadlessPlatform.Close(dialog);
                dialog.Choose(dialog.Enter != null ? 1 : -1);
            }
            else if (flyout != null)
            {
                flyout.IsPresented = false;
            }
            else if (HeadlessPlatform.BackPressed != null)
            {
                HeadlessPlatform.BackPressed();
            }
            else if (!HeadlessPlatform.SendBackButtonPressed())
            {
                HeadlessPlatform.SendSleep();
            }
        }

        private static string Answer(Dialog dialog, string answer)
        {
            if (dialog == null)
            {
                return "error: no dialog is open";
            }
            int index = dialog.Buttons.FindIndex(b => string.Equals(b, answer, StringComparison.OrdinalIgnoreCase));
            if (index < 0 && dialog.Enter == null && int.TryParse(answer, out int number) && number >= 1 && number <= dialog.Buttons.Count)
            {
                index = number - 1;
            }
            if (index < 0 && dialog.Enter == null)
            {
                return $"error: the {dialog.Kind} has no answer '{answer}'";
            }
            HeadlessPlatform.Close(dialog);
            if (index >= 0)
            {
                dialog.Choose(index);
            }
            else
            {
                dialog.Enter(answer);
            }
            return null;
        }
    }

    /// <summary>An input the screen refuses, as a phone would (a disabled button, a read-only field).</summary>
    internal sealed class RefusedException : Exception
    {
        public RefusedException(string message) : base(message)
        {
        }
    }

    /// <summary>One numbered element on the screen and what the person can do with it.</summary>
    internal sealed class Item
    {
        public string Text;
        public Action Tap;
        public Action<string> Type;
        public Func<int, bool> Pick;
        public Action Toggle;
        public Func<string, bool> Date;
    }

    /// <summary>Walks what is shown in reading order, as the renderers would draw it. In a frame it also
    /// platform-enables what it meets, gathers the WebViews to load (hidden ones too) and asks item lists for more.</summary>
    internal sealed class Walker
    {
        /// <summary>The rows a CollectionView shows (views from its item template, kept while their item stays).</summary>
        private sealed class Rows
        {
            public readonly List<(object Item, View View)> Items = new List<(object, View)>();
            public readonly Dictionary<string, (object Source, View View)> Extras = new Dictionary<string, (object, View)>();
            public int ThresholdCount = -1;
        }

        // Rows a phone shows at once: a list reports its remaining-items threshold when the last of them reaches it.
        private const int ShownRows = 10;
        private static readonly ConditionalWeakTable<ItemsView, Rows> RowCache = new ConditionalWeakTable<ItemsView, Rows>();

        private readonly bool _frame;
        private List<string> _labels;
        private View _root;
        public readonly List<Item> Items = new List<Item>();
        public readonly StringBuilder Text = new StringBuilder();

        /// <summary>In a frame, the WebViews met (hidden ones too), which load once the new pages' Appearing is sent.</summary>
        public readonly List<WebView> Loads = new List<WebView>();

        public Walker(bool frame)
        {
            _frame = frame;
        }

        public void Line(string text) => Text.AppendLine(text);

        public Item Add(string text, Item item)
        {
            item.Text = text;
            Items.Add(item);
            Text.AppendLine($"[{Items.Count}] {text}");
            return item;
        }

        public void WalkPage(Page page) => Walk(page);

        public void WalkScreen(List<Page> pages)
        {
            var top = pages.Last();
            var navigation = pages.OfType<NavigationPage>().LastOrDefault();
            string back = navigation?.Navigation.NavigationStack.Count > 1 ? "< " : "";
            Line($"== {back}{top.Title} ({top.GetType().Name}){(HeadlessPlatform.ModalStack.Count > 0 ? " (modal)" : "")} ==");
            foreach (var tabbed in pages.OfType<TabbedPage>())
            {
                foreach (var tab in tabbed.Children)
                {
                    Add($"tab: {tab.Title}{(tab == tabbed.CurrentPage ? " (selected)" : "")}", new Item { Tap = () => tabbed.CurrentPage = tab });
                }
            }
            foreach (var flyout in pages.OfType<FlyoutPage>())
            {
                Add($"menu: {(flyout.IsPresented ? "open" : "closed")}", new Item { Tap = () => flyout.IsPresented = !flyout.IsPresented });
            }
            Walk(top);
            if (navigation != null && NavigationPage.GetHasNavigationBar(navigation.CurrentPage))
            {
                foreach (var tool in pages.SelectMany(p => p.ToolbarItems).Distinct())
                {
                    Add($"toolbar: {tool.Text}{Disabled(tool.IsEnabled)}", new Item { Tap = () => Enabled(tool.IsEnabled, ((IMenuItemController)tool).Activate) });
                }
            }
        }

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<ImageSource, object> ReadSources = new System.Runtime.CompilerServices.ConditionalWeakTable<ImageSource, object>();

        private void Walk(Element element)
        {
            if (element is VisualElement visual)
            {
                ((IVisualElementController)visual).IsPlatformEnabled = true;
                if (!visual.IsVisible)
                {
                    if (_frame)
                    {
                        Loads.AddRange(new[] { element }.Concat(Descendants(element)).OfType<WebView>());
                    }
                    return;
                }
            }
            if (element is Image image && image.Source is StreamImageSource source && !ReadSources.TryGetValue(source, out _))
            {
                // The image renderer reads a stream source once, when the image first shows it.
                ReadSources.Add(source, null);
                HeadlessPlatform.Track(source.Stream(System.Threading.CancellationToken.None));
            }
            var view = element as View;
            var tap = view != null && view != _root && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ? new Action(() => Tapped(view)) : null;
            switch (element)
            {
                case Label label:
                    string text = Flat(label.Text ?? label.FormattedText?.ToString());
                    _labels?.Add(text);
                    if (_labels == null || tap != null)
                    {
                        Add($"label{(tap != null ? " (tap)" : "")}: {text}", new Item { Tap = tap });
                    }
                    return;
                case Entry entry:
                    Field(entry.IsPassword ? "password" : "field", entry, entry.Placeholder, entry.IsPassword);
                    return;
                case Editor editor:
                    Field("editor", editor, editor.Placeholder, false);
                    return;
                case SearchBar search:
                    Field("search", search, search.Placeholder, false);
                    return;
                case Button button:
                    Add($"button: {Flat(button.Text)}{Disabled(button.IsEnabled)}", new Item { Tap = () => Press(button) });
                    return;
                case Switch toggle:
                    Add($"switch: {(toggle.IsToggled ? "on" : "off")}{Disabled(toggle.IsEnabled)}", new Item { Toggle = () => Keyed(toggle, () => toggle.IsToggled = !toggle.IsToggled) });
                    return;
                case Picker picker:
                    var choices = picker.Items.ToList();
                    string chosen = picker.SelectedIndex >= 0 && picker.SelectedIndex < choices.Count ? choices[picker.SelectedIndex] : "";
                    Add($"picker \"{picker.Title}\": {chosen} [{string.Join(", ", choices.Select((c, i) => $"{i}: {c}"))}]{Disabled(picker.IsEnabled)}",
                        new Item { Pick = i => i >= 0 && i < choices.Count && Keyed(picker, () => picker.SelectedIndex = i) });
                    return;
                case DatePicker date:
                    Add($"date: {date.Date:yyyy-MM-dd}{Disabled(date.IsEnabled)}", new Item
                    {
                        Date = s => DateTime.TryParseExact(s, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) && Keyed(date, () => date.Date = d)
                    });
                    return;
                case TimePicker time:
                    Add($"time: {time.Time:hh\\:mm}{Disabled(time.IsEnabled)}", new Item
                    {
                        Date = s => TimeSpan.TryParseExact(s, "h\\:mm", CultureInfo.InvariantCulture, out var t) && Keyed(time, () => time.Time = t)
                    });
                    return;
                case Slider slider:
                    Add($"slider: {slider.Value} ({slider.Minimum}..{slider.Maximum})", new Item { Type = s => Keyed(slider, () => slider.Value = double.Parse(s, CultureInfo.InvariantCulture)) });
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                    {
                        Line("(busy)");
                    }
                    return;
                case WebView web when _frame:
                    Loads.Add(web);
                    return;
                case WebView web:
                    HeadlessWeb.Show(web, this, false);
                    return;
                case ListView list:
                    ListRows(list);
                    return;
                case ItemsView itemsView:
                    ItemRows(itemsView);
                    return;
            }
            if (tap != null)
            {
                Compound("tap", view, tap);
                return;
            }
            var children = ((IElementController)element).LogicalChildren;
            foreach (var child in element is Grid ? children.OrderBy(Grid.GetRow).ThenBy(Grid.GetColumn) : (IEnumerable<Element>)children)
            {
                Walk(child);
            }
        }

        /// <summary>A row or a tappable container: one element with the texts of its labels, followed by the
        /// elements inside it that take input.</summary>
        private void Compound(string kind, View view, Action tap)
        {
            var (outerLabels, outerRoot) = (_labels, _root);
            (_labels, _root) = (new List<string>(), view);
            var item = Add(kind, new Item { Tap = tap });
            int at = Text.Length - kind.Length - Environment.NewLine.Length;
            Walk(view);
            item.Text = $"{kind}: {string.Join(" | ", _labels.Where(s => s.Length > 0))}";
            Text.Remove(at, kind.Length).Insert(at, item.Text);
            outerLabels?.AddRange(_labels);
            (_labels, _root) = (outerLabels, outerRoot);
        }

        private void Field(string kind, InputView input, string placeholder, bool secret)
        {
            string value = secret ? new string('*', input.Text?.Length ?? 0) : Flat(input.Text);
            Add($"{kind} \"{placeholder}\": {value}{Disabled(input.IsEnabled)}{(input.IsReadOnly ? " (read-only)" : "")}", new Item { Type = text => Type(input, text) });
        }

        #region Lists

        private void ListRows(ListView list)
        {
            var controller = (IListViewController)list;
            Extra(controller.HeaderElement);
            var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int g = 0; g < (list.IsGroupingEnabled ? rows.Count : 1); g++)
            {
                var group = list.IsGroupingEnabled ? rows.GetGroup(g) : rows;
                if (list.IsGroupingEnabled)
                {
                    Line($"-- {CellText(group.HeaderContent) ?? controller.GetDisplayTextFromGroup(group.BindingContext)} --");
                }
                for (int i = 0; i < group.Count; i++)
                {
                    int groupIndex = g, index = i;
                    var cell = group[i];
                    // Here every cell is offered a tap, unlike Android's list, which ignores
                    // clicks on a cell whose IsEnabled is false.
                    Action tap = list.IsGroupingEnabled ? () => controller.NotifyRowTapped(groupIndex, index, cell) : (Action)(() => controller.NotifyRowTapped(index, cell));
                    if (cell is ViewCell viewCell && viewCell.View != null)
                    {
                        ((IVisualElementController)viewCell.View).IsPlatformEnabled = true;
                        if (viewCell.View.IsVisible)
                        {
                            Compound("row", viewCell.View, tap);
                        }
                    }
                    else
                    {
                        Add("row: " + CellText(cell), new Item { Tap = tap });
                    }
                }
            }
            Extra(controller.FooterElement);
        }

        private static string CellText(Cell cell)
        {
            return cell is TextCell text ? string.Join(" | ", new[] { text.Text, text.Detail }.Where(s => !string.IsNullOrEmpty(s)))
                : cell is ViewCell view && view.View != null ? string.Join(" | ", new[] { view.View }.Concat(Descendants(view.View)).OfType<Label>().Select(l => Flat(l.Text)))
                : null;
        }

        /// <summary>CollectionView: the header, a view from the item template for each item, the footer.</summary>
        private void ItemRows(ItemsView itemsView)
        {
            var rows = RowCache.GetOrCreateValue(itemsView);
            var structured = itemsView as StructuredItemsView;
            Extra(Templated(itemsView, rows, "header", structured?.Header, structured?.HeaderTemplate));
            var items = itemsView.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            for (int i = 0; i < items.Count; i++)
            {
                if (i >= rows.Items.Count || !ReferenceEquals(rows.Items[i].Item, items[i]))
                {
                    var template = itemsView.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(items[i], itemsView) : itemsView.ItemTemplate;
                    var content = template?.CreateContent();
                    var row = content as View ?? (content as ViewCell)?.View ?? new Label { Text = items[i]?.ToString() };
                    // The item first, as the renderer binds a row before it joins the view.
                    row.BindingContext = items[i];
                    itemsView.AddLogicalChild(row);
                    if (i < rows.Items.Count)
                    {
                        itemsView.RemoveLogicalChild(rows.Items[i].View);
                        rows.Items[i] = (items[i], row);
                    }
                    else
                    {
                        rows.Items.Add((items[i], row));
                    }
                }
                var (item, view) = rows.Items[i];
                ((IVisualElementController)view).IsPlatformEnabled = true;
                if (view.IsVisible)
                {
                    Compound("row", view, () => SelectRow(itemsView, item, view));
                }
            }
            for (int i = rows.Items.Count - 1; i >= items.Count; i--)
            {
                itemsView.RemoveLogicalChild(rows.Items[i].View);
                rows.Items.RemoveAt(i);
            }
            if (items.Count == 0 && itemsView.EmptyView != null)
            {
                Extra(itemsView.EmptyView as View ?? new Label { Text = itemsView.EmptyView.ToString() });
            }
            Extra(Templated(itemsView, rows, "footer", structured?.Footer, structured?.FooterTemplate));
            if (_frame && itemsView.RemainingItemsThreshold >= 0 && items.Count > 0 && items.Count != rows.ThresholdCount
                && Math.Min(items.Count, ShownRows) - 1 >= items.Count - 1 - itemsView.RemainingItemsThreshold)
            {
                rows.ThresholdCount = items.Count;
                HeadlessPlatform.Post(itemsView.SendRemainingItemsThresholdReached);
            }
        }

        private static View Templated(ItemsView owner, Rows rows, string key, object source, DataTemplate template)
        {
            if (template == null)
            {
                return source as View ?? (source is string text ? new Label { Text = text } : null);
            }
            if (!rows.Extras.TryGetValue(key, out var extra) || !ReferenceEquals(extra.Source, source))
            {
                if (extra.View != null)
                {
                    owner.RemoveLogicalChild(extra.View);
                }
                extra = (source, template.CreateContent() as View);
                if (extra.View != null)
                {
                    owner.AddLogicalChild(extra.View);
                    extra.View.BindingContext = source;
                }
                rows.Extras[key] = extra;
            }
            return extra.View;
        }

        private void Extra(Element element)
        {
            if (element is View)
            {
                Walk(element);
            }
        }

        /// <summary>A tap on a row selects it (single or multiple selection), else taps the row's gesture.</summary>
        private static void SelectRow(ItemsView itemsView, object item, View row)
        {
            var selectable = itemsView as SelectableItemsView;
            if (selectable?.SelectionMode == SelectionMode.Single)
            {
                selectable.SelectedItem = item;
            }
            else if (selectable?.SelectionMode == SelectionMode.Multiple)
            {
                if (!selectable.SelectedItems.Remove(item))
                {
                    selectable.SelectedItems.Add(item);
                }
            }
            else if (new[] { row }.Concat(Descendants(row)).OfType<View>().FirstOrDefault(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) is View tappable)
            {
                Tapped(tappable);
            }
        }

        #endregion

        #region Input

        private static void Tapped(View view)
        {
            Enabled(view.IsEnabled, () =>
            {
                foreach (var gesture in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                {
                    gesture.SendTapped(view);
                }
            });
        }

        private static void Press(Button button)
        {
            Enabled(button.IsEnabled, () =>
            {
                var controller = (IButtonController)button;
                controller.SendPressed();
                controller.SendReleased();
                controller.SendClicked();
            });
        }

        private static void Enabled(bool enabled, Action action)
        {
            if (!enabled)
            {
                throw new RefusedException("the element is disabled");
            }
            action();
        }

        /// <summary>Focus, the change, then unfocus, as a field edited on a phone reports them.</summary>
        private static bool Keyed(VisualElement view, Action change)
        {
            Enabled(view.IsEnabled, () =>
            {
                view.SetValue(VisualElement.IsFocusedPropertyKey, true);
                change();
                view.SetValue(VisualElement.IsFocusedPropertyKey, false);
            });
            return true;
        }

        /// <summary>Typing on the keyboard: the text (cut to MaxLength), the return key (Completed, or a search),
        /// then leaving the field.</summary>
        private static void Type(InputView input, string text)
        {
            if (input.IsReadOnly)
            {
                throw new RefusedException("the field is read-only");
            }
            Keyed(input, () =>
            {
                // The whole text is set at once, so TextChanged is raised once, whereas on Android
                // each keystroke changes Text and raises it.
                input.Text = input.MaxLength >= 0 && text.Length > input.MaxLength ? text.Substring(0, input.MaxLength) : text;
                (input as IEntryController)?.SendCompleted();
                (input as IEditorController)?.SendCompleted();
                (input as ISearchBarController)?.OnSearchButtonPressed();
            });
        }

        #endregion

        internal static IEnumerable<Element> Descendants(Element element)
        {
            return ((IElementController)element).LogicalChildren.SelectMany(child => new[] { child }.Concat(Descendants(child)));
        }

        private static string Flat(string text) => Regex.Replace(text ?? "", @"\s+", " ").Trim();

        private static string Disabled(bool enabled) => enabled ? "" : " (disabled)";
    }
}
