// Stand-in for the phone's host: draws the current screen as text and notes what can be tapped, typed, switched or swiped on it.
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace PhoneHost;

/// <summary>
/// Renders a page tree as indented text into Out while collecting what can be acted on: tap actions
/// with their texts, input views, switches, swipe targets and the first HybridWebView met. Page
/// descends through tabbed and navigation pages to the page being shown. Walk skips hidden elements
/// and marks tap recognizers, automation ids and swipe directions. It prints controls and list rows
/// itself and descends into the children of other elements. Row prints each list row as one
/// numbered line by gathering its texts in _row, and adds a numbered tap when the row gave none.
/// ItemsView rows are built from the template once per item and cached per view.
/// </summary>
public sealed class ScreenText
{
    public record Tap(string Text, Action Act);
    public record Swipe(View View, StringBuilder Text);

    public readonly StringBuilder Out = new();
    public readonly List<Tap> Taps = new();
    public readonly List<InputView> Entries = new();
    public readonly List<Switch> Switches = new();
    public readonly List<Swipe> Swipes = new();
    public WebView Web;                                  // the app's HybridWebView, shown or hidden
    List<string> _row;                                   // texts of the list row being walked: printed as one line
    readonly List<StringBuilder> _openSwipes = new();
    static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> Rows = new();
    static readonly MethodInfo SendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic);

    public override string ToString() => Out.ToString();

    public void Page(Page page, bool inNavigation = false)
    {
        switch (page)
        {
            case null: Line(0, "(no page)"); break;
            case TabbedPage tp:
                Line(0, TabBarHidden(tp) ? "[tabs hidden]" : "[tabs] " + string.Join(" | ", tp.Children.Select(c => c == tp.CurrentPage ? c.Title + "*" : c.Title)));
                Page(tp.CurrentPage);
                break;
            case NavigationPage np: Page(np.CurrentPage, true); break;
            default:
                Line(0, $"== {page.GetType().Name}{(string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title)} ==");
                if (inNavigation && NavigationPage.GetHasNavigationBar(page) && NavigationPage.GetTitleView(page) is View title) { Line(0, "[title bar]"); Walk(title, 1, null, null); }
                if (page is ContentPage cp) Walk(cp.Content, 0, null, null);
                break;
        }
    }

    // The app's Android renderer collapses the tab bar while its TabbedPage's IsHide is true.
    public static bool TabBarHidden(TabbedPage tp) => tp.GetType().GetProperty("IsHide")?.GetValue(tp) is true;

    void Line(int depth, string text)
    {
        if (_row != null) _row.Add(text); else Out.Append(' ', depth * 2).AppendLine(text);
        foreach (var s in _openSwipes) s.Append(text).Append(' ');
    }

    // owner: nearest ancestor with a TapGestureRecognizer; row: what tapping inside a list row does (given that owner).
    void Walk(Element e, int depth, View owner, Action<View> row)
    {
        if (e == null) return;
        if (e is WebView w && w.GetType().Name == "HybridWebView")
        {
            Line(depth, $"[web view] {(w.Source is UrlWebViewSource u ? u.Url : w.Source?.GetType().Name)}{(w.IsVisible ? "" : " (hidden)")}");
            Web ??= w;
        }
        if (e is VisualElement { IsVisible: false } or WebView) return;
        var view = e as View;
        if (view != null && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) owner = view;
        Action act = row != null ? () => row(owner) : owner != null ? () => Tapped(owner) : null;
        string marks = Marks(view);
        switch (e)
        {
            case Label l:
                var text = l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;
                if (!string.IsNullOrEmpty(text)) { Line(depth, text + marks); Taps.Add(new(text + marks, act)); }
                return;
            case Button b:
                var name = !string.IsNullOrEmpty(b.Text) ? b.Text : Src(b.ImageSource) is string img ? $"<{img}>" : "";
                Line(depth, $"[button] {name}{(b.IsEnabled ? "" : " (disabled)")}{marks}");
                if (name != "") Taps.Add(new(name, b.IsEnabled ? b.SendClicked : () => throw new InvalidOperationException($"button {name} is disabled")));
                return;
            case ImageButton ib:
                Line(depth, $"[image button] <{Src(ib.Source)}>{(ib.IsEnabled ? "" : " (disabled)")}{marks}");
                Taps.Add(new(Src(ib.Source) ?? "", ((IButtonController)ib).SendClicked));
                return;
            case InputView iv:
                Entries.Add(iv);
                var ph = (iv as Entry)?.Placeholder ?? (iv as Editor)?.Placeholder ?? (iv as SearchBar)?.Placeholder;
                Line(depth, $"[entry {Entries.Count}] {ph} = {iv.Text}{(iv.IsEnabled ? "" : " (disabled)")}{marks}");
                Taps.Add(new(iv.Text + " " + ph, act));
                return;
            case Switch sw:
                Switches.Add(sw);
                Line(depth, $"[switch {Switches.Count}] {(sw.IsToggled ? "on" : "off")}{marks}");
                return;
            case Image im:
                Line(depth, $"[image <{Src(im.Source)}>]{marks}");
                Taps.Add(new(Src(im.Source) ?? "", act));
                return;
            case ListView lv:
                var cells = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
                for (int i = 0; i < cells.Count; i++)
                {
                    var cell = cells[i]; int index = i;
                    Action<View> tapRow = r => { if (r != null) Tapped(r); else lv.NotifyRowTapped(index, cell); };
                    Row(i + 1, depth, tapRow, () =>
                    {
                        if (cell is ViewCell vc) Walk(vc.View, 0, null, tapRow);
                        foreach (var t in cell is TextCell tc ? new[] { tc.Text, tc.Detail } : [])
                            if (!string.IsNullOrEmpty(t)) { Line(0, t); Taps.Add(new(t, () => tapRow(null))); }
                    });
                }
                return;
            case ItemsView cv:
                var items = cv.ItemsSource?.Cast<object>().Where(i => i != null).ToList() ?? new();
                if (items.Count == 0 && cv.EmptyView is string empty) Line(depth, empty);
                var made = Rows.GetOrCreateValue(cv);
                for (int i = 0; i < items.Count; i++)
                {
                    var item = items[i];
                    if (!made.TryGetValue(item, out var rowView))
                    {
                        var template = cv.ItemTemplate is DataTemplateSelector sel ? sel.SelectTemplate(item, cv) : cv.ItemTemplate;
                        rowView = template?.CreateContent() as View ?? new Label { Text = item.ToString() };
                        rowView.BindingContext = item;
                        rowView.Parent = cv;
                        made[item] = rowView;
                    }
                    Action<View> tapRow = r =>
                    {
                        if (cv is SelectableItemsView s && s.SelectionMode == SelectionMode.Single) s.SelectedItem = item;
                        if (cv is SelectableItemsView m && m.SelectionMode == SelectionMode.Multiple) m.SelectedItems.Add(item);
                        if ((r ?? FirstTappable(rowView)) is View t) Tapped(t);
                    };
                    Row(i + 1, depth, tapRow, () => Walk(rowView, 0, null, tapRow));
                }
                return;
        }
        var children = ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>().ToList();
        bool numbered = e is Layout && BindableLayout.GetItemsSource(e) != null;
        if (marks != "") Line(depth++, $"[{e.GetType().Name}{marks}]");
        var swipe = view != null && (e is SwipeView || view.GestureRecognizers.OfType<SwipeGestureRecognizer>().Any()) ? new Swipe(view, new()) : null;
        if (swipe != null) { Swipes.Add(swipe); _openSwipes.Add(swipe.Text); }
        for (int i = 0; i < children.Count; i++)
        {
            var child = children[i];
            if (numbered) Row(i + 1, depth, row, () => Walk(child, 0, owner, row));
            else Walk(child, depth, owner, row);
        }
        if (swipe != null) _openSwipes.RemoveAt(_openSwipes.Count - 1);
    }

    // One list row: its texts on one line, numbered.
    void Row(int n, int depth, Action<View> tap, Action walk)
    {
        var (saved, before, parts) = (_row, Taps.Count, _row = new List<string>());
        walk();
        _row = saved;
        Line(depth, $"{n}. {string.Join(" | ", parts)}");
        if (Taps.Count == before) Taps.Add(new($"{n}.", () => tap(null)));
    }

    static string Marks(View v)
    {
        if (v == null) return "";
        var marks = new List<string>();
        if (v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) marks.Add("tap");
        if (v.AutomationId != null) marks.Add("id " + v.AutomationId);
        var dirs = v.GestureRecognizers.OfType<SwipeGestureRecognizer>().Select(s => s.Direction.ToString().ToLower()).ToList();
        if (dirs.Count > 0) marks.Add("swipe " + string.Join(",", dirs));
        if (v is SwipeView sv)
            foreach (var (side, items) in new[] { ("left", sv.RightItems), ("right", sv.LeftItems), ("up", sv.BottomItems), ("down", sv.TopItems) })
                if (items?.Count > 0) marks.Add($"swipe {side}: {string.Join(", ", items.OfType<SwipeItem>().Select(i => i.Text))}");
        return marks.Count == 0 ? "" : $" ({string.Join("; ", marks)})";
    }

    public static void Tapped(View v)
    {
        foreach (var t in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            SendTapped.Invoke(t, new object[] { v, null });
    }

    static View FirstTappable(Element e) =>
        e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ? v
        : ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>().Select(FirstTappable).FirstOrDefault(x => x != null);

    static string Src(ImageSource s) => s switch { FileImageSource f => f.File, UriImageSource u => u.Uri?.ToString(), FontImageSource g => g.Glyph, _ => s?.GetType().Name };
}
