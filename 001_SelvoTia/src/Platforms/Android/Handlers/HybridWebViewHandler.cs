/*
 * Connects the shared HybridWebView to Android's WebView. On connect, JavaScript is turned on and
 * a bridge object is registered under one name. On disconnect, that name is removed and the view
 * is cleaned up before the base handler lets go.
 */
using Android.Webkit;
using Java.Interop;
using Microsoft.Maui.Handlers;
using SharedMauiLibrary.Views;

namespace SelvoTia.Platforms.Android.Handlers
{
    /// <summary>
    /// Android handler of HybridWebView: enables JavaScript and adds the jsBridge object whose
    /// invokeAction and invokeLoadData map.html calls; they hand on to the view.
    /// </summary>
    internal class HybridWebViewHandler : WebViewHandler
    {
        const string BridgeName = "jsBridge";

        protected override void ConnectHandler(global::Android.Webkit.WebView platformView)
        {
            base.ConnectHandler(platformView);
            platformView.Settings.JavaScriptEnabled = true;
            // The bridge keeps the virtual view it was given at connect time, and each script call
            // goes straight to that view.
            platformView.AddJavascriptInterface(new JsBridge((HybridWebView)VirtualView), BridgeName);
        }

        protected override void DisconnectHandler(global::Android.Webkit.WebView platformView)
        {
            platformView.RemoveJavascriptInterface(BridgeName);
            ((HybridWebView)VirtualView).Cleanup();
            base.DisconnectHandler(platformView);
        }

        class JsBridge(HybridWebView view) : Java.Lang.Object
        {
            /// <summary>
            /// JavascriptInterface is what lets page script reach the method, and Export gives it
            /// the Java name the script calls.
            /// </summary>
            [JavascriptInterface]
            [Export("invokeAction")]
            public void InvokeAction(string data) => view.InvokeAction(data);

            [JavascriptInterface]
            [Export("invokeLoadData")]
            public void InvokeLoadData() => view.InvokeLoadData();
        }
    }
}
