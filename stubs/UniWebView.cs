// Stand-in for UniWebView, a native web view (a renderer): it fetches and keeps what it would
// show, and reports a load on the next frame.
using UnityEngine;

public enum UniWebViewTransitionEdge { None }

public class UniWebView : MonoBehaviour
{
    public string url;
    public string html;
    public string baseUrl;
    public bool shown;
    public bool toolBarShown;

    public event System.Action<UniWebView, bool, string> OnLoadComplete;

    WWW loading;

    public void Load() { loading = new WWW(url); }

    public void LoadHTMLString(string _html, string _baseUrl) { html = _html; baseUrl = _baseUrl; }

    public void Show(bool _fade, UniWebViewTransitionEdge _edge, float _duration, System.Action _finishAction) { shown = true; }

    public void ShowToolBar(bool _show) { toolBarShown = _show; }

    void Update()
    {
        WWW done = loading;
        loading = null;
        if (done != null) OnLoadComplete(this, done.error == null, done.error);
    }
}
