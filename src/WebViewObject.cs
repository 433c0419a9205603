/*
 * Wraps a Java web view object and reports its outcome through one string callback. Init(callback)
 * sets the callback, the button size and the exit texture, then creates the Java object except in
 * the Windows editor; every native call is skipped while that object is null. Each outcome method
 * passes its string to the callback and destroys the GameObject, and OnDestroy hides and disposes
 * the Java object, so one instance serves one flow. OnGUI draws a full-width exit button while the
 * view is visible and, in the editor, a text box for pasting a token by hand.
 */
using System;
using UnityEngine;
using Social;
using Social.Integration;

public class WebViewObject : MonoBehaviour
{
    private const string BUTTON_IMAGE_PATH = "Integration/EXIT_web";
    private int _buttonSize;
    private Action<string> _callback;
    public static string ExitButtonLabel = "Close";
    public Texture2D ButtonExit;
    private string _tokenString = "Enter Token";
    /// <summary>
    /// Font size is 4% of screen height, fixed when the object is constructed: a 1920-pixel-tall
    /// screen gives 76.
    /// </summary>
    private int _fontSize = (int) (Screen.height*0.04f);
    
    bool visibility;
    private Action _resetCookiesCallback;


    AndroidJavaObject webView = null;

    public void Init()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }
        webView = new AndroidJavaObject("com.brileren.customwebview.WebViewLauncher");
    }

    /// <summary>
    /// Call this overload before any outcome method, since those invoke _callback without a null
    /// check. Button size is a ninth of screen width, so a width of 1080 gives 120.
    /// </summary>
    public void Init(Action<string> callback)
    {
        _buttonSize = Screen.width/9;
        _callback = callback;
        Init();
        ButtonExit = (Texture2D) Resources.Load(BUTTON_IMAGE_PATH);
    }

    public void CloseWebView()
    {
        DestroyObject(gameObject);
    }

    public void GetTokenCallback(string acessTokenString)
    {
        _callback(acessTokenString);
        CloseWebView();
    }

    public void RedirectCallback(string result)
    {
        _callback(result);
        CloseWebView();
    }

    /// <summary>
    /// Cancellation and errors reach the callback as the literal strings "closed" and "error", so
    /// the callback must tell them apart from token and redirect strings.
    /// </summary>
    public void CancelCallback()
    {
        _callback("closed");
        CloseWebView();
    }

    public void ErrorCallback(string errorText)
    {
        Debug.LogError("Error from webView: " + errorText);
        _callback("error");
        CloseWebView();
    }

    void OnDestroy()
    {
        if (webView == null) return;
        webView.Call("SetVisibility", false);
        webView.Dispose();
        webView = null;
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        if (webView == null) return;
        webView.Call("SetMargins", left, top, right, bottom);
    }

    /// <summary>
    /// The stored callback fires only when ResetCookiesCallback is called. With no Java object,
    /// nothing clears cookies and this code never calls it.
    /// </summary>
    public void ResetCookies(Action callback)
    {
        _resetCookiesCallback = callback;
        if (webView == null) return;
        webView.Call("ClearCookies");
    }

    /// <summary>
    /// The message is ignored. The GameObject is destroyed before the stored callback runs, which
    /// still works because destruction is deferred to the end of the frame.
    /// </summary>
    public void ResetCookiesCallback(string message)
    {
        DestroyObject(gameObject);
        if (_resetCookiesCallback != null)
            _resetCookiesCallback();
    }

    public void SetRequestType(SocialNetworkType type, SocialNetworkRequset req)
    {

    }
         
    /// <summary>
    /// visibility is stored even without a Java object, because OnGUI uses it to decide whether to
    /// draw the exit button.
    /// </summary>
    public void SetVisibility(bool v)
    {
        visibility = v;
        if (webView == null) return;
        webView.Call("SetVisibility", v);
    }

    public void LoadURL(string url)
    {
        if (webView == null) return;
        webView.Call("StartWebView", url);
    }

    /// <summary>
    /// The Java method receives url first and redirectUrl second, the reverse of this method's
    /// parameter order.
    /// </summary>
    public void LoadURLRedirect(string redirectUrl, string url)
    {
        if (webView == null) return;
        webView.Call("StartWebViewhRedirectUrl", url, redirectUrl);
    }

    /// <summary>
    /// The script runs by being loaded as a javascript: URL through the Java LoadURL method.
    /// </summary>
    public void EvaluateJS(string js)
    {
        if (webView == null) return;
        webView.Call("LoadURL", "javascript:" + js);
    }

    public void CallFromJS(string message)
    {

    }

    void Update()
    {
    }

    /// <summary>
    /// The style is rebuilt on every GUI pass and shares one state across normal, hover, active and
    /// focused, so the button looks the same whatever its state.
    /// </summary>
    void OnGUI()
    {
        GUIStyle style = new GUIStyle();
        GUIStyleState state = new GUIStyleState();
        state.background = ButtonExit;
        state.textColor = Color.white;
        style.alignment = TextAnchor.MiddleCenter;
        style.fontSize = _fontSize;
        style.onNormal = state;
        style.onFocused = state;
        style.onHover = state;
        style.onActive = state;
        style.normal = state;

        // The exit button spans the full screen width at the bottom and is _buttonSize tall;
        // clicking it cancels the same way a native close does.
        if (visibility && GUI.Button(new Rect(0,Screen.height - _buttonSize,Screen.width, _buttonSize), ExitButtonLabel,style))
        {
            CancelCallback();
        }
        if (Application.isEditor)
        {
            GUI.Label(new Rect(_buttonSize, Screen.height/2 - _buttonSize, Screen.width - _buttonSize*2, _buttonSize), "WebView Object Editor Emulation: Copy String from you browser and pastle here");
            _tokenString = GUI.TextArea(new Rect(_buttonSize, Screen.height/2, Screen.width - _buttonSize*2, _buttonSize), _tokenString);
            // Example with width 1080 and _buttonSize 120: Enter and Cancel are each 420 wide, at
            // x 120 and x 540. Enter sends the pasted text as a token and then clears it.
            if (GUI.Button(new Rect(_buttonSize,Screen.height/2 + _buttonSize, (Screen.width-_buttonSize * 2)/2, _buttonSize), "Enter"))
            {
                GetTokenCallback(_tokenString);
                _tokenString = string.Empty;
            }
            if (GUI.Button(new Rect((Screen.width - _buttonSize * 2) / 2 + _buttonSize, Screen.height / 2 + _buttonSize,
                (Screen.width - _buttonSize * 2) / 2, _buttonSize), "Cancel"))
            {
                CancelCallback();
            }
        }
    }
}
