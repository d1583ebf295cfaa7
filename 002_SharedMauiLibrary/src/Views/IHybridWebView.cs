using SharedMauiLibrary.ViewModels;
namespace SharedMauiLibrary.Views
{
    public interface ICallBackMap
    {
        Command<string> ChangeCountriesCommand { get; set; }
        Command<(int, int, int)> ChangeDimentionsCommand { get; set; }
    }
    public interface IHybridWebView : IView
       {
           event EventHandler<SourceChangedEventArgs>? SourceChanged;

           Task<string?> EvaluateJavaScriptAsync(string script);
           WebViewSource? Source { get; set; }

           /// <summary>
           /// Uses the delegate type declared on HybridWebView, not a standard EventHandler.
           /// </summary>
           event HybridWebView.EvaluateJavaScriptDelegate EvaluateJavaScriptRequested;

           void Cleanup();

           /// <summary>
           /// Called by JS code to send a message (or, via JSON serialization, any shape of data) to C#.
           /// </summary>
           /// <param name="data">Any data sent from JS to C#.</param>
           void InvokeAction(string data);
        /// <summary>
        /// Takes three integers, matching the (int, int, int) tuple of ChangeDimentionsCommand.
        /// </summary>
        void InvokeAction(int w, int h, int o);
        void InvokeLoadData();
       }
}
