// Stand-in for AxSHDocVw.AxWebBrowser, the web browser ActiveX control: a plain control that
// downloads the page at a URL and shows its text (about:blank is the empty page), keeps a back and
// forward history, and raises the browser events the project handles.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AxSHDocVw
{
    public class DWebBrowserEvents2_BeforeNavigate2Event
    {
        public string uRL;
        public bool cancel;
        public DWebBrowserEvents2_BeforeNavigate2Event(string url) { uRL = url; }
    }

    public class DWebBrowserEvents2_NavigateComplete2Event
    {
        public string uRL;
        public DWebBrowserEvents2_NavigateComplete2Event(string url) { uRL = url; }
    }

    public class DWebBrowserEvents2_NavigateErrorEvent
    {
        public string uRL;
        public string statusText;
        public bool cancel;
        public DWebBrowserEvents2_NavigateErrorEvent(string url, string status) { uRL = url; statusText = status; }
    }

    public class DWebBrowserEvents2_TitleChangeEvent
    {
        public string text;
        public DWebBrowserEvents2_TitleChangeEvent(string title) { text = title; }
    }

    public class DWebBrowserEvents2_StatusTextChangeEvent
    {
        public string text;
        public DWebBrowserEvents2_StatusTextChangeEvent(string status) { text = status; }
    }

    /// <summary>command 1 is navigate forward, 2 navigate back; enable tells whether it can be done.</summary>
    public class DWebBrowserEvents2_CommandStateChangeEvent
    {
        public int command;
        public bool enable;
        public DWebBrowserEvents2_CommandStateChangeEvent(int command, bool enable) { this.command = command; this.enable = enable; }
    }

    /// <summary>A page asks for a new window; ppDisp may name the browser to open it in. (Pages shown
    /// as text never ask, so this stand-in does not raise it, nor WindowClosing.)</summary>
    public class DWebBrowserEvents2_NewWindow2Event
    {
        public object ppDisp;
        public bool cancel;
    }

    public class DWebBrowserEvents2_WindowClosingEvent
    {
        public bool isChildWindow;
        public bool cancel;
    }

    public delegate void DWebBrowserEvents2_BeforeNavigate2EventHandler(object sender, DWebBrowserEvents2_BeforeNavigate2Event e);
    public delegate void DWebBrowserEvents2_NavigateComplete2EventHandler(object sender, DWebBrowserEvents2_NavigateComplete2Event e);
    public delegate void DWebBrowserEvents2_NavigateErrorEventHandler(object sender, DWebBrowserEvents2_NavigateErrorEvent e);
    public delegate void DWebBrowserEvents2_TitleChangeEventHandler(object sender, DWebBrowserEvents2_TitleChangeEvent e);
    public delegate void DWebBrowserEvents2_StatusTextChangeEventHandler(object sender, DWebBrowserEvents2_StatusTextChangeEvent e);
    public delegate void DWebBrowserEvents2_CommandStateChangeEventHandler(object sender, DWebBrowserEvents2_CommandStateChangeEvent e);
    public delegate void DWebBrowserEvents2_NewWindow2EventHandler(object sender, DWebBrowserEvents2_NewWindow2Event e);
    public delegate void DWebBrowserEvents2_WindowClosingEventHandler(object sender, DWebBrowserEvents2_WindowClosingEvent e);

    /// <summary>A browser showing the text of the page it navigated to.</summary>
    public class AxWebBrowser : Control
    {
        private readonly TextBox m_view = new TextBox();
        private readonly List<string> m_history = new List<string>();
        private int m_position = -1;
        private WebClient m_client;
        private string m_locationURL = string.Empty;
        private bool m_registerAsBrowser;

        public event DWebBrowserEvents2_BeforeNavigate2EventHandler BeforeNavigate2;
        public event DWebBrowserEvents2_NavigateComplete2EventHandler NavigateComplete2;
        public event DWebBrowserEvents2_NavigateErrorEventHandler NavigateError;
        public event DWebBrowserEvents2_TitleChangeEventHandler TitleChange;
        public event DWebBrowserEvents2_StatusTextChangeEventHandler StatusTextChange;
        public event DWebBrowserEvents2_CommandStateChangeEventHandler CommandStateChange;
        public event DWebBrowserEvents2_NewWindow2EventHandler NewWindow2;
        public event DWebBrowserEvents2_WindowClosingEventHandler WindowClosing;

        public AxWebBrowser()
        {
            m_view.Multiline = true;
            m_view.ReadOnly = true;
            m_view.ScrollBars = ScrollBars.Both;
            m_view.Dock = DockStyle.Fill;
            Controls.Add(m_view);
        }

        /// <summary>URL of the page shown.</summary>
        public string LocationURL { get { return m_locationURL; } }

        /// <summary>The browser object itself, as handed to a page that opens a new window.</summary>
        public object Application { get { return this; } }

        /// <summary>
        /// Only stored in this stub; the ActiveX browser uses this setting to register itself as a
        /// top-level browser for target name resolution.
        /// </summary>
        public bool RegisterAsBrowser
        {
            get { return m_registerAsBrowser; }
            set { m_registerAsBrowser = value; }
        }

        /// <summary>
        /// flags, targetFrameName, postData and headers are ignored in this stub, unlike the
        /// ActiveX browser, which uses them to pick the target frame, send post data and add
        /// request headers.
        /// </summary>
        public void Navigate(string url, ref object flags, ref object targetFrameName, ref object postData, ref object headers)
        {
            if (Load(url))
            {
                m_history.RemoveRange(m_position + 1, m_history.Count - m_position - 1);
                m_history.Add(url);
                m_position++;
                RaiseCommandStates();
            }
        }

        /// <summary>Loads the page shown again.</summary>
        public void Refresh2(ref object level)
        {
            if (m_locationURL.Length > 0)
            {
                Load(m_locationURL);
            }
        }

        public void GoBack()
        {
            Move(-1);
        }

        public void GoForward()
        {
            Move(1);
        }

        /// <summary>Stops the download under way.</summary>
        public void Stop()
        {
            if (m_client != null)
            {
                m_client.CancelAsync();
            }
        }

        private void Move(int step)
        {
            int position = m_position + step;
            if (position < 0 || position >= m_history.Count || !Load(m_history[position]))
            {
                return;
            }
            m_position = position;
            RaiseCommandStates();
        }

        private bool Load(string url)
        {
            DWebBrowserEvents2_BeforeNavigate2Event before = new DWebBrowserEvents2_BeforeNavigate2Event(url);
            if (BeforeNavigate2 != null)
            {
                BeforeNavigate2(this, before);
            }
            if (before.cancel)
            {
                return false;
            }
            Stop();
            if (string.Equals(url, "about:blank", StringComparison.OrdinalIgnoreCase))
            {
                Show(url, string.Empty);
                return true;
            }
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) && !Uri.TryCreate("http://" + url, UriKind.Absolute, out uri))
            {
                OnFailed(url, "Bad address");
                return true;
            }
            WebClient client = new WebClient();
            m_client = client;
            client.DownloadStringCompleted += delegate(object sender, DownloadStringCompletedEventArgs e)
            {
                if (m_client == client)
                {
                    m_client = null;
                }
                if (e.Cancelled)
                {
                    SetStatus("Stopped");
                }
                else if (e.Error != null)
                {
                    OnFailed(url, e.Error.Message);
                }
                else
                {
                    Show(url, e.Result);
                }
                client.Dispose();
            };
            SetStatus("Opening " + uri);
            client.DownloadStringAsync(uri);
            return true;
        }

        /// <summary>
        /// The page is shown as plain text, with scripts, styles and tags stripped and entities
        /// decoded, whereas the ActiveX browser renders the HTML.
        /// </summary>
        private void Show(string url, string html)
        {
            m_locationURL = url;
            Match title = Regex.Match(html, "<title[^>]*>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            string text = Regex.Replace(html, "<(script|style)[^>]*>.*?</\\1>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = Regex.Replace(text, "<[^>]*>", string.Empty);
            m_view.Text = WebUtility.HtmlDecode(text).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            if (NavigateComplete2 != null)
            {
                NavigateComplete2(this, new DWebBrowserEvents2_NavigateComplete2Event(url));
            }
            if (TitleChange != null)
            {
                TitleChange(this, new DWebBrowserEvents2_TitleChangeEvent(title.Success ? WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : url));
            }
            SetStatus("Done");
        }

        private void OnFailed(string url, string message)
        {
            m_view.Text = message;
            if (NavigateError != null)
            {
                NavigateError(this, new DWebBrowserEvents2_NavigateErrorEvent(url, message));
            }
            SetStatus(message);
        }

        private void SetStatus(string text)
        {
            if (StatusTextChange != null)
            {
                StatusTextChange(this, new DWebBrowserEvents2_StatusTextChangeEvent(text));
            }
        }

        private void RaiseCommandStates()
        {
            if (CommandStateChange != null)
            {
                CommandStateChange(this, new DWebBrowserEvents2_CommandStateChangeEvent(1, m_position + 1 < m_history.Count));
                CommandStateChange(this, new DWebBrowserEvents2_CommandStateChangeEvent(2, m_position > 0));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Stop();
            }
            base.Dispose(disposing);
        }
    }
}
