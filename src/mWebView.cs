using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class mWebView : MonoBehaviour {

    private UniWebView mWebview;
    public static mWebView instance;
    public Button closeBtn;

    public GameObject toolbar;

    private bool canClose;
    private bool market;

    public Text textCountdown;

    /// <summary>
    /// The first instance persists across scenes and any later copy destroys itself.
    /// </summary>
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        } else
        {
            Destroy(this.gameObject);
        }
    }

    // Use this for initialization
    void Start () {
        closeBtn.gameObject.SetActive(false);
        mWebview = GetComponent<UniWebView>();
    }

    public void openUrl(string url)
    {
        url = url.Replace("market://", "https://play.google.com/store/apps/");
        toolbar.SetActive(true);
        closeBtn.gameObject.SetActive(false);
        // Close requests are refused until loading() finishes.
        canClose = false;
        mWebview = GetComponent<UniWebView>();

        // Handlers are subscribed only when this call adds the component. closeWebView removes the
        // component, so each reopen after a close subscribes afresh.
        if (mWebview == null)
        {
            mWebview = gameObject.AddComponent<UniWebView>();

            mWebview.OnReceivedMessage += OnReceivedMessage;
            mWebview.OnLoadBegin += OnLoadBegin;
            mWebview.OnLoadComplete += OnLoadComplete;
            mWebview.OnWebViewShouldClose += OnWebViewShouldClose;
            mWebview.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
            mWebview.InsetsForScreenOreitation += InsetsForScreenOreitation;
        }

        textCountdown.text = string.Empty;

        mWebview.CleanCache();

        mWebview.CleanCookie(null);

        mWebview.backButtonEnable = false;

        mWebview.url = url;

        mWebview.Load();

        mWebview.Show();

        // Stopping by name first keeps a single countdown running when openUrl is called again,
        // for example from OnLoadBegin.
        StopCoroutine("loading");
        StartCoroutine("loading");
    }

    public void closeWebView()
    {
        toolbar.SetActive(false);
        closeBtn.gameObject.SetActive(false);
        mWebview.Hide();

        // Destroy takes effect at the end of the frame, so the handlers can still be removed from
        // the object afterwards.
        Destroy(mWebview);

        mWebview.OnReceivedMessage -= OnReceivedMessage;
        mWebview.OnLoadBegin -= OnLoadBegin;
        mWebview.OnLoadComplete -= OnLoadComplete;
        mWebview.OnWebViewShouldClose -= OnWebViewShouldClose;
        mWebview.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
        mWebview.InsetsForScreenOreitation -= InsetsForScreenOreitation;

        mWebview = null;
    }

    /// <summary>
    /// Stops a store link from loading and reopens its https form, which also restarts the
    /// countdown.
    /// </summary>
    void OnLoadBegin(UniWebView webview, string url)
    {
        if(url.Contains("market://"))
        {
            textCountdown.text = string.Empty;
            mWebview.Stop();
            url = url.Replace("market://", "https://play.google.com/store/apps/");
            openUrl(url);
        }
    }

    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        if (success && (errorMessage == string.Empty || errorMessage == null))
        {
            // Pushes the page down by 5% of the screen height, for example 96 pixels on a
            // 1920-high screen.
            int insetHeight = (int)(UniWebViewHelper.screenHeight * 0.05f);

            webView.insets = new UniWebViewEdgeInsets(insetHeight, 0, 0, 0);
        }
        else
        {
            UnityEngine.Debug.Log("Something wrong in webview loading: " + errorMessage);
        }
    }

    void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
    }

    /// <summary>
    /// Closes and returns true only for the current view, and only once the countdown has set
    /// canClose.
    /// </summary>
    bool OnWebViewShouldClose(UniWebView webView)
    {
        if (webView == mWebview) {
            if(canClose)
            {
                closeWebView();
                return true;
            }
        }

        return false;
        
    }

    void OnEvalJavaScriptFinished(UniWebView webView, string result)
    {
    }

    // Calculate the inset for a webview, accorid to the screen orientation
    UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
    {
        int portraitInset = (int)(UniWebViewHelper.screenHeight * 0.5f);
        int landscapeInset = (int)(UniWebViewHelper.screenHeight * 0.05f);
        // Portrait gets a 5% top inset; other orientations get none.
        if (orientation == UniWebViewOrientation.Portrait)
        {
            return new UniWebViewEdgeInsets(landscapeInset, 0, 0, 0);
        }
        else
        {
            return new UniWebViewEdgeInsets(0, 0, 0, 0);
        }
    }

    /// <summary>
    /// After a one-second delay, shows 10 down to 1 a second apart. About 11 seconds after openUrl
    /// it clears the text, allows closing and shows the close button.
    /// </summary>
    IEnumerator loading()
    {
        yield return new WaitForSeconds(1f);
        textCountdown.text = "10";
        yield return new WaitForSeconds(1f);
        textCountdown.text = "9";
        yield return new WaitForSeconds(1f);
        textCountdown.text = "8";
        yield return new WaitForSeconds(1f);
        textCountdown.text = "7";
        yield return new WaitForSeconds(1f);
        textCountdown.text = "6";
        yield return new WaitForSeconds(1f);
        textCountdown.text = "5";
        yield return new WaitForSeconds(1f);
        textCountdown.text = "4";
        yield return new WaitForSeconds(1f);
        textCountdown.text = "3";
        yield return new WaitForSeconds(1f);
        textCountdown.text = "2";
        yield return new WaitForSeconds(1f);
        textCountdown.text = "1";
        yield return new WaitForSeconds(1f);
        textCountdown.text = string.Empty;
        canClose = true;
        closeBtn.gameObject.SetActive(true);

    }
}
