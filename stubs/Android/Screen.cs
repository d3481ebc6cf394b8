// Stands in for the phone's display: the texts the page on top shows, read from its views in the order a
// renderer would draw them, with list items realized from their templates as a list renderer would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using System.Threading;
using Xamarin.Forms;

namespace AndroidHost
{
    public static partial class Phone
    {
        /// <summary>
        /// A list shows at most this many items, however tall the screen is, whereas Android's list
        /// renderers realize only as many item views as fit in the visible area.
        /// </summary>
        private const int MaxItems = 30;
        private static readonly ConditionalWeakTable<Element, Dictionary<object, Element>> realized = new ConditionalWeakTable<Element, Dictionary<object, Element>>();
        private static Timer screenTimer;
        private static string lastScreen;
        private static int polling;

        // When true, Start writes "shows: ..." each time the screen's texts change (checked every 500 ms).
        public static bool PrintScreens { get; set; }

        // The texts visible on the page on top (the top modal page, else the main page's current page).
        public static IReadOnlyList<string> ScreenText()
        {
            var texts = new List<string>();
            var app = Xamarin.Forms.Application.Current;
            lock (realized)
            {
                if (app != null)
                {
                    var modals = app.NavigationProxy.ModalStack;
                    Walk(modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage, texts);
                }
            }
            return texts;
        }

        private static void StartPrintingScreens()
        {
            screenTimer ??= new Timer(_ =>
            {
                if (Interlocked.Exchange(ref polling, 1) == 1)
                {
                    return;
                }
                try
                {
                    var text = string.Join(" | ", ScreenText());
                    if (text != lastScreen)
                    {
                        lastScreen = text;
                        Write("shows: " + text);
                    }
                }
                catch (Exception)
                {
                    // The app changed the views while they were read: the next poll reads them again.
                }
                polling = 0;
            }, null, 500, 500);
        }

        private static void Walk(Element element, List<string> texts)
        {
            void add(string text)
            {
                if (!string.IsNullOrWhiteSpace(text))
                {
                    texts.Add(text.Trim());
                }
            }
            if (element == null || element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            switch (element)
            {
                case FlyoutPage flyout:
                    Walk(flyout.IsPresented ? flyout.Flyout : null, texts);
                    Walk(flyout.Detail, texts);
                    break;
                case NavigationPage navigation:
                    Walk(navigation.CurrentPage, texts);
                    break;
                case TabbedPage tabs:
                    Walk(tabs.CurrentPage, texts);
                    break;
                case Shell shell:
                    Walk(shell.CurrentPage, texts);
                    break;
                case Page page:
                    add(page.Title);
                    page.ToolbarItems.ToList().ForEach(item => add(item.Text));
                    WalkAll(((IPageController)page).InternalChildren, texts);
                    break;
                case Label label:
                    add(label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text);
                    break;
                case Button button:
                    add(button.Text);
                    break;
                case InputView input:
                    // Placeholder text is put in square brackets to set it apart from typed text,
                    // whereas Android draws it as grey hint text with no brackets, and only while
                    // the field is empty.
                    add(!string.IsNullOrEmpty(input.Text) ? input.Text : string.IsNullOrEmpty(input.Placeholder) ? null : "[" + input.Placeholder + "]");
                    break;
                case Picker picker:
                    add(picker.Title);
                    add(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : null);
                    break;
                case WebView web:
                    add(web.Source is UrlWebViewSource url ? "web: " + url.Url + Links(url.Url) : null);
                    break;
                case ItemsView list:
                    var header = list as StructuredItemsView;
                    WalkList(list, list.ItemsSource, list.ItemTemplate, header?.Header, header?.HeaderTemplate,
                        header?.Footer, header?.FooterTemplate, list.EmptyView, list.EmptyViewTemplate, texts);
                    break;
                case ListView list:
                    WalkList(list, list.ItemsSource, list.ItemTemplate, list.Header, list.HeaderTemplate,
                        list.Footer, list.FooterTemplate, null, null, texts);
                    break;
                case Layout layout:
                    WalkAll(((ILayoutController)layout).Children, texts);
                    break;
            }
        }

        private static void WalkAll(IEnumerable<Element> elements, List<string> texts)
        {
            foreach (var element in elements.ToList())
            {
                Walk(element, texts);
            }
        }

        private static void WalkList(Element list, System.Collections.IEnumerable source, DataTemplate template, object header,
            DataTemplate headerTemplate, object footer, DataTemplate footerTemplate, object empty, DataTemplate emptyTemplate, List<string> texts)
        {
            var items = source?.Cast<object>().Where(i => i != null).Take(MaxItems).ToList() ?? new List<object>();
            var before = realized.TryGetValue(list, out var views) ? views : new Dictionary<object, Element>();
            var now = new Dictionary<object, Element>();
            Show(list, header, headerTemplate, before, now, texts);
            if (items.Count == 0)
            {
                Show(list, empty, emptyTemplate, before, now, texts);
            }
            foreach (var item in items)
            {
                Show(list, item, template, before, now, texts);
            }
            Show(list, footer, footerTemplate, before, now, texts);
            realized.AddOrUpdate(list, now);
        }

        // A header, footer, empty view or item: a view is shown as it is, else its template is realized
        // once (a ViewCell gives its View) with the content as its BindingContext, else its text is shown.
        private static void Show(Element list, object content, DataTemplate template, Dictionary<object, Element> before,
            Dictionary<object, Element> now, List<string> texts)
        {
            if (content is View || content == null || template == null)
            {
                if (content is View view)
                {
                    view.Parent ??= list;
                    Walk(view, texts);
                }
                else if (content != null)
                {
                    texts.Add(content.ToString());
                }
                return;
            }
            if (!now.TryGetValue(content, out var shown) && !before.TryGetValue(content, out shown))
            {
                var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(content, list) : template;
                shown = chosen?.CreateContent() as Element ?? new Label { Text = content.ToString() };
                shown.Parent = list;
                shown.BindingContext = content;
            }
            now[content] = shown;
            if (shown is TextCell cell)
            {
                texts.AddRange(new[] { cell.Text, cell.Detail }.Where(t => !string.IsNullOrWhiteSpace(t)));
            }
            Walk(shown is ViewCell viewCell ? viewCell.View : shown, texts);
        }

        static readonly Dictionary<string, string> links = new Dictionary<string, string>();

        // The links of the page a web view shows, as the user sees them to tap: " [links: /a /b]".
        static string Links(string url)
        {
            lock (links)
            {
                if (!links.TryGetValue(url, out var text))
                {
                    try
                    {
                        using (var client = new HttpClient())
                        {
                            var hrefs = Regex.Matches(client.GetStringAsync(url).Result, "href=\"([^\"]*)\"").Select(x => x.Groups[1].Value);
                            text = hrefs.Any() ? " [links: " + string.Join(" ", hrefs) + "]" : "";
                        }
                    }
                    catch (Exception)
                    {
                        text = " [not loaded]";
                    }
                    links[url] = text;
                }
                return text;
            }
        }

        static WebView FindWebView(Element element) => element as WebView ??
            ((IElementController)element).LogicalChildren.Select(FindWebView).FirstOrDefault(x => x != null);

        // The user taps a link of the web view on top: it goes to that address, relative to the page it shows.
        public static bool FollowLink(string href)
        {
            var navigation = Application.Current.NavigationProxy;
            var web = FindWebView(navigation.ModalStack.LastOrDefault() ?? Application.Current.MainPage);
            if (!(web?.Source is UrlWebViewSource source))
            {
                return false;
            }
            var url = new Uri(new Uri(source.Url), href).ToString();
            Write("web: " + url);
            var controller = (IWebViewController)web;
            Run(() =>
            {
                controller.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url));
                controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, url, WebNavigationResult.Success));
            });
            return true;
        }
    }
}
