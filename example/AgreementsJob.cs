/*
 * Opens the terms of use or privacy policy through a CNPopupAgreementManager and prints what its
 * UniWebView got to show. Build sets the language and network reachability, then points both URLs
 * at anchors of one local HTML page. Show clicks a link, runs a few frames and prints the view and
 * the PlayerPrefs cache keys.
 */
using System;
using System.IO;
using I2.Loc;
using UnityEngine;

public static class AgreementsJob
{
    public static CNPopupAgreementManager Build(bool _online, string _language, string _page = "English.html")
    {
        Engine.Reset();
        LocalizationManager.CurrentLanguage = _language;
        Application.internetReachability = _online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        CNPopupAgreementManager manager = new GameObject("Agreements").AddComponent<CNPopupAgreementManager>();
        manager.Agreements = new[] { Resources.Load<TextAsset>("Agreements/English") };
        // An absolute file URI for the page under the program's base directory; each URL below
        // appends an anchor to it.
        string page = new Uri(Path.Combine(AppContext.BaseDirectory, "Resources", "Agreements", _page)).AbsoluteUri;
        manager.TermsOfUseURL = page + "#textBox_tou_a";
        manager.PrivacyPolicyURL = page + "#textBox_priv_a";
        return manager;
    }

    public static UniWebView Show(CNPopupAgreementManager _manager, string _document)
    {
        // Any value other than "terms" opens the privacy policy.
        if (_document == "terms") _manager.TermsOfUseClicked();
        else _manager.PrivacyPolicyClicked();
        // 0.1 s is six frames, since 0.1 / Step is 6.4 and rounds to 6.
        Program.Run(0.1f);
        UniWebView view = _manager.GetComponent<UniWebView>();
        Program.Print(view.html != null ? "loaded HTML at " + view.baseUrl + ": " + view.html.Replace("\n", "") : "loaded " + view.url);
        Program.Print("shown: " + view.shown);
        // Each key is the document's name followed by the current language, e.g. TermsHTMLEnglish.
        foreach (string key in new[] { "TermsHTML", "PrivacyHTML" })
        {
            Program.Print(key + LocalizationManager.CurrentLanguage + " cached: " + PlayerPrefs.HasKey(key + LocalizationManager.CurrentLanguage));
        }
        return view;
    }
}
