// Stand-in for a browser engine. Mono's WinForms WebBrowser has no engine on these machines; with
// MONO_BROWSER_ENGINE=webkit Mono loads this assembly (mono-webkit) and creates
// Mono.WebKit.WebBrowser. It draws nothing: it reads the navigated file, parses it with
// HtmlAgilityPack, serves the document members that WinForms calls and raises the load events on
// the UI thread after Navigate returns. Every other member throws NotSupportedException.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    public class WebBrowser : IWebBrowser
    {
        private Navigation navigation;
        private Document document;

        public bool Load(IntPtr handle, int width, int height)
        {
            // handle, width and height are ignored; creating the Navigation is what makes
            // Initialized true.
            navigation = new Navigation(this);
            return true;
        }

        /// <summary>Loads the page on the UI thread once the caller of Navigate has returned.</summary>
        internal void Go(string url)
        {
            // SynchronizationContext.Current must be the UI thread's context, so Navigate must be
            // called from that thread; with no context set, Current is null and this throws.
            SynchronizationContext.Current.Post(delegate
            {
                LoadStartedEventArgs started = new LoadStartedEventArgs(url, "");
                if (LoadStarted != null) LoadStarted(this, started);
                // A cancelled load stops here and leaves the earlier document in place.
                if (started.Cancel) return;
                HtmlAgilityPack.HtmlDocument html = new HtmlAgilityPack.HtmlDocument();
                // Only a file URL works: the page is read from the Uri's LocalPath, not fetched,
                // and no script runs and no style applies.
                html.LoadHtml(File.ReadAllText(new Uri(url).LocalPath));
                document = new Document(html);
                // Commit and finish fire back to back with no progress events between them, unlike
                // an engine that loads in steps.
                if (LoadCommited != null) LoadCommited(this, new LoadCommitedEventArgs(url));
                if (LoadFinished != null) LoadFinished(this, new LoadFinishedEventArgs(url));
            }, null);
        }

        public IDocument Document => document;
        public INavigation Navigation => navigation;
        public bool Initialized => navigation != null;
        /// <summary>
        /// Resize and the focus and shutdown calls do nothing, as there is no view to change.
        /// </summary>
        public void Resize(int width, int height) { }
        public void Activate() { }
        public void Deactivate() { }
        public void FocusOut() { }
        public void Shutdown() { }

        public event LoadStartedEventHandler LoadStarted;
        public event LoadCommitedEventHandler LoadCommited;
        public event LoadFinishedEventHandler LoadFinished;

        // Events that a page without scripts, input or windows never raises.
        public event AlertEventHandler Alert { add { } remove { } }
        public event ContextMenuEventHandler ContextMenuShown { add { } remove { } }
        public event CreateNewWindowEventHandler CreateNewWindow { add { } remove { } }
        public event EventHandler Focus { add { } remove { } }
        public event NodeEventHandler KeyDown { add { } remove { } }
        public event NodeEventHandler KeyPress { add { } remove { } }
        public event NodeEventHandler KeyUp { add { } remove { } }
        public event NodeEventHandler MouseClick { add { } remove { } }
        public event NodeEventHandler MouseDoubleClick { add { } remove { } }
        public event NodeEventHandler MouseDown { add { } remove { } }
        public event NodeEventHandler MouseEnter { add { } remove { } }
        public event NodeEventHandler MouseLeave { add { } remove { } }
        public event NodeEventHandler MouseMove { add { } remove { } }
        public event NodeEventHandler MouseUp { add { } remove { } }
        public event NavigationRequestedEventHandler NavigationRequested { add { } remove { } }
        public event ProgressChangedEventHandler ProgressChanged { add { } remove { } }
        public event SecurityChangedEventHandler SecurityChanged { add { } remove { } }
        public event StatusChangedEventHandler StatusChanged { add { } remove { } }

        public void ExecuteScript(string script) => throw new NotSupportedException();
        public void FocusIn(FocusOption focus) => throw new NotSupportedException();
        public void Render(byte[] data) => throw new NotSupportedException();
        public void Render(string html) => throw new NotSupportedException();
        public void Render(string html, string uri, string contentType) => throw new NotSupportedException();
        public bool Offline { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public IWindow Window => throw new NotSupportedException();
    }

    internal class Navigation : INavigation
    {
        private readonly WebBrowser browser;

        internal Navigation(WebBrowser browser)
        {
            this.browser = browser;
        }

        /// <summary>
        /// Each Go posts its own load. Two calls made before the UI thread runs either one load
        /// both pages in turn, and the later page's document is the one kept.
        /// </summary>
        public void Go(string url) => browser.Go(url);

        /// <summary>WinForms refreshes on each show; a page that nothing changes stays as it is.</summary>
        public void Reload(ReloadOption option) { }

        public bool Back() => throw new NotSupportedException();
        public bool Forward() => throw new NotSupportedException();
        public void Go(int index) => throw new NotSupportedException();
        public void Go(int index, bool relative) => throw new NotSupportedException();
        public void Go(string url, LoadFlags flags) => throw new NotSupportedException();
        public void Home() => throw new NotSupportedException();
        public void Reload() => throw new NotSupportedException();
        public void Stop() => throw new NotSupportedException();
        public bool CanGoBack => throw new NotSupportedException();
        public bool CanGoForward => throw new NotSupportedException();
        public int HistoryCount => throw new NotSupportedException();
    }

    /// <summary>The node members, none of which WinForms calls here.</summary>
    internal abstract class Node : INode
    {
        public INode AppendChild(INode child) => throw new NotSupportedException();
        public void AttachEventHandler(string eventName, Delegate handler) => throw new NotSupportedException();
        public void AttachEventHandler(string eventName, EventHandler handler) => throw new NotSupportedException();
        public void DetachEventHandler(string eventName, Delegate handler) => throw new NotSupportedException();
        public void DetachEventHandler(string eventName, EventHandler handler) => throw new NotSupportedException();
        public void FireEvent(string eventName) => throw new NotSupportedException();
        public INode InsertBefore(INode newChild, INode refChild) => throw new NotSupportedException();
        public INode RemoveChild(INode child) => throw new NotSupportedException();
        public INode ReplaceChild(INode newChild, INode oldChild) => throw new NotSupportedException();
        public IntPtr AccessibleObject => throw new NotSupportedException();
        public IAttributeCollection Attributes => throw new NotSupportedException();
        public INodeList ChildNodes => throw new NotSupportedException();
        public INode FirstChild => throw new NotSupportedException();
        public INode LastChild => throw new NotSupportedException();
        public string LocalName => throw new NotSupportedException();
        public INode Next => throw new NotSupportedException();
        public IDocument Owner => throw new NotSupportedException();
        public INode Parent => throw new NotSupportedException();
        public INode Previous => throw new NotSupportedException();
        public NodeType Type => throw new NotSupportedException();
        public string Value { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public event NodeEventHandler Click { add { } remove { } }
        public event NodeEventHandler DoubleClick { add { } remove { } }
        public event NodeEventHandler KeyDown { add { } remove { } }
        public event NodeEventHandler KeyPress { add { } remove { } }
        public event NodeEventHandler KeyUp { add { } remove { } }
        public event NodeEventHandler MouseDown { add { } remove { } }
        public event NodeEventHandler MouseEnter { add { } remove { } }
        public event NodeEventHandler MouseLeave { add { } remove { } }
        public event NodeEventHandler MouseMove { add { } remove { } }
        public event NodeEventHandler MouseOver { add { } remove { } }
        public event NodeEventHandler MouseUp { add { } remove { } }
        public event NodeEventHandler OnBlur { add { } remove { } }
        public event NodeEventHandler OnFocus { add { } remove { } }
    }

    internal class Document : Node, IDocument
    {
        private readonly HtmlAgilityPack.HtmlDocument html;

        internal Document(HtmlAgilityPack.HtmlDocument html)
        {
            this.html = html;
        }

        /// <summary>
        /// Each read wraps the node in a new Element, so two reads are not the same object. A
        /// document with no html element falls back to the root node.
        /// </summary>
        public IElement DocumentElement => new Element(html.DocumentNode.Element("html") ?? html.DocumentNode);
        public IElement Body => new Element(html.DocumentNode.SelectSingleNode("//body"));

        public IAttribute CreateAttribute(string name) => throw new NotSupportedException();
        public IElement CreateElement(string tagName) => throw new NotSupportedException();
        public IElement GetElement(int x, int y) => throw new NotSupportedException();
        public IElement GetElementById(string id) => throw new NotSupportedException();
        public IElementCollection GetElementsByTagName(string id) => throw new NotSupportedException();
        public string InvokeScript(string script) => throw new NotSupportedException();
        public void Write(string text) => throw new NotSupportedException();
        public IElement Active => throw new NotSupportedException();
        public string ActiveLinkColor { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public IElementCollection Anchors => throw new NotSupportedException();
        public IElementCollection Applets => throw new NotSupportedException();
        public string BackColor { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public string Background { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public string Charset { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public string Cookie { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public IDocumentType DocType => throw new NotSupportedException();
        public string Domain => throw new NotSupportedException();
        public string ForeColor { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public IElementCollection Forms => throw new NotSupportedException();
        public IElementCollection Images => throw new NotSupportedException();
        public IDOMImplementation Implementation => throw new NotSupportedException();
        public string LinkColor { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public IElementCollection Links => throw new NotSupportedException();
        public IStylesheetList Stylesheets => throw new NotSupportedException();
        public string Title { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public string Url => throw new NotSupportedException();
        public string VisitedLinkColor { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public IWindow Window => throw new NotSupportedException();
        public event EventHandler LoadStopped { add { } remove { } }
    }

    internal class Element : Node, IElement
    {
        private readonly HtmlAgilityPack.HtmlNode node;

        internal Element(HtmlAgilityPack.HtmlNode node)
        {
            this.node = node;
        }

        /// <summary>Every element under this one, in document order.</summary>
        public IElementCollection All => new ElementCollection(node.Descendants().Where(n => n.NodeType == HtmlAgilityPack.HtmlNodeType.Element).Select(n => new Element(n)));
        public string GetAttribute(string name) => node.GetAttributeValue(name, "");
        /// <summary>
        /// Setting InnerHTML has HtmlAgilityPack parse the string into new child nodes of this
        /// node; Elements taken before keep wrapping the old ones.
        /// </summary>
        public string InnerHTML { get => node.InnerHtml; set => node.InnerHtml = value; }
        public string OuterHTML { get => node.OuterHtml; set => throw new NotSupportedException(); }

        public IElement AppendChild(IElement child) => throw new NotSupportedException();
        public void Blur() => throw new NotSupportedException();
        public void Focus() => throw new NotSupportedException();
        public IElementCollection GetElementsByTagName(string id) => throw new NotSupportedException();
        public bool HasAttribute(string name) => throw new NotSupportedException();
        public void ScrollIntoView(bool alignWithTop) => throw new NotSupportedException();
        public void SetAttribute(string name, string value) => throw new NotSupportedException();
        public IElementCollection Children => throw new NotSupportedException();
        public int ClientHeight => throw new NotSupportedException();
        public int ClientWidth => throw new NotSupportedException();
        public Stream ContentStream => throw new NotSupportedException();
        public bool Disabled { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public string InnerText { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public int OffsetHeight => throw new NotSupportedException();
        public int OffsetLeft => throw new NotSupportedException();
        public IElement OffsetParent => throw new NotSupportedException();
        public int OffsetTop => throw new NotSupportedException();
        public int OffsetWidth => throw new NotSupportedException();
        public string OuterText { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public int ScrollHeight => throw new NotSupportedException();
        public int ScrollLeft { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public int ScrollTop { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public int ScrollWidth => throw new NotSupportedException();
        public string Style { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public int TabIndex { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public string TagName => throw new NotSupportedException();
    }

    internal class ElementCollection : ArrayList, IElementCollection
    {
        /// <summary>
        /// Copies the elements when it is built, so a collection from All is a snapshot that later
        /// InnerHTML changes leave as it is, unlike a live DOM collection.
        /// </summary>
        internal ElementCollection(IEnumerable elements)
        {
            foreach (object element in elements) Add(element);
        }

        IElement IElementCollection.this[int index] { get => (IElement)this[index]; set => this[index] = value; }
        INode INodeList.this[int index] { get => (INode)this[index]; set => this[index] = value; }
    }
}
