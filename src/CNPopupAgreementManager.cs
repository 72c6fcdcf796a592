/*
 * Shows the terms of use or the privacy policy in a UniWebView. With a network it loads the
 * localized URL and, after each load, stores the HTML of both documents in PlayerPrefs under
 * language-specific keys. Without a network it shows that stored HTML, or else the bundled
 * TextAsset for the current language.
 */
using System.Linq;
using I2.Loc;
using UnityEngine;

public class CNPopupAgreementManager : MonoBehaviour
{
    public LocalizedString TermsOfUseURL = "https://www.agreements.example/legal/en/#textBox_tou_a";
    public LocalizedString PrivacyPolicyURL = "https://www.agreements.example/legal/en/#textBox_priv_a";
    public TextAsset[] Agreements;

    private UniWebView _webView;

    private string privacyKey {get {return "PrivacyHTML" + LocalizationManager.CurrentLanguage;}}
    private string termsKey {get {return "TermsHTML" + LocalizationManager.CurrentLanguage;}}
    /// <summary>
    /// Falls back to the first TextAsset when none is named after the current language, so
    /// Agreements needs at least one entry.
    /// </summary>
    private string offlineAgreement { get { return (Agreements.FirstOrDefault(agreement => agreement.name == LocalizationManager.CurrentLanguage) ?? Agreements[0]).text; } }

    public void TermsOfUseClicked()
    {
        // The web view is added on first use, with its toolbar shown; later calls reuse the
        // component on this object.
        if (_webView == null)
        {
            _webView = gameObject.AddComponent<UniWebView>();
            _webView.ShowToolBar(true);
        }
        else
        {
            _webView = GetComponent<UniWebView>();
        }
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            _webView.url = TermsOfUseURL;
            _webView.Load();
            
            // Removing before adding keeps repeated clicks from subscribing the handler more than
            // once.
            _webView.OnLoadComplete -= OnLoadComplete;
            _webView.OnLoadComplete += OnLoadComplete;
        }
        else
        {
            LoadCachedTerms();
        }
    }

    public void PrivacyPolicyClicked()
    {
        if (_webView == null)
        {
            _webView = gameObject.AddComponent<UniWebView>();
            _webView.ShowToolBar(true);
        }
        else
        {
            _webView = GetComponent<UniWebView>();
        }
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            _webView.url = PrivacyPolicyURL;
            _webView.Load();
            
            _webView.OnLoadComplete -= OnLoadComplete;
            _webView.OnLoadComplete += OnLoadComplete;
        }
        else
        {
            LoadCachedPrivacy();
        }
    }

    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        // The page is shown only when loading worked, but both documents are cached either way.
        if (success)
        {
            webView.Show(false, UniWebViewTransitionEdge.None, 0.4F, null);
        }

        //Cache the agreements for offline use.
        StartCoroutine(CacheAgreement(new System.Uri(PrivacyPolicyURL), privacyKey));
        StartCoroutine(CacheAgreement(new System.Uri(TermsOfUseURL), termsKey));
    }

    System.Collections.IEnumerator CacheAgreement(System.Uri uri, string key)
    {
        // GetLeftPart with Path drops the query and fragment, so the whole page is fetched. A
        // failed fetch leaves any earlier cached copy in place.
        var data = new WWW(uri.GetLeftPart(System.UriPartial.Path));
        yield return data;
        if (data.error == null)
        {
            PlayerPrefs.SetString(key, data.text);
        }
    }

    void LoadCachedPrivacy()
    {
        // Cached HTML under the language-specific key takes precedence over the bundled copy.
        var html = PlayerPrefs.HasKey(privacyKey) ? PlayerPrefs.GetString(privacyKey) : offlineAgreement;
        _webView.LoadHTMLString(html, "#textBox_priv_a");
		_webView.Show(false, UniWebViewTransitionEdge.None, 0.4F, null);
    }

    void LoadCachedTerms()
    {
        var html = PlayerPrefs.HasKey(termsKey) ? PlayerPrefs.GetString(termsKey) : offlineAgreement;
        _webView.LoadHTMLString(html, "#textBox_tou_a");
		_webView.Show(false, UniWebViewTransitionEdge.None, 0.4F, null);
    }
}
