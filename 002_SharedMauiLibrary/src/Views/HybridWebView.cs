using SharedMauiLibrary.ViewModels;

namespace SharedMauiLibrary.Views
{
    public class SourceChangedEventArgs(WebViewSource source) : EventArgs
    {
        public WebViewSource Source { get; } = source;
    }

    /// <summary>
    /// The web view that shows map.html. The phone's bridge calls InvokeLoadData, InvokeAction
    /// from the page's script (on its own thread); what they run goes to the UI thread.
    /// </summary>
    public class HybridWebView : WebView, IHybridWebView, ICallBackMap
    {
        /// <summary>Runs a script in the page and answers with its result.</summary>
        public delegate Task<string> EvaluateJavaScriptDelegate(string script);

        public static readonly BindableProperty ChangeCountriesCommandProperty =
            BindableProperty.Create(nameof(ChangeCountriesCommand), typeof(Command<string>), typeof(HybridWebView));

        public static readonly BindableProperty ChangeDimentionsCommandProperty =
            BindableProperty.Create(nameof(ChangeDimentionsCommand), typeof(Command<(int, int, int)>), typeof(HybridWebView));

        public Command<string> ChangeCountriesCommand
        {
            get => (Command<string>)GetValue(ChangeCountriesCommandProperty);
            set => SetValue(ChangeCountriesCommandProperty, value);
        }

        public Command<(int, int, int)> ChangeDimentionsCommand
        {
            get => (Command<(int, int, int)>)GetValue(ChangeDimentionsCommandProperty);
            set => SetValue(ChangeDimentionsCommandProperty, value);
        }

        public event EventHandler<SourceChangedEventArgs> SourceChanged;

        /// <summary>
        /// Handled by the phone's web view, which runs the script; without a handler the script
        /// goes to WebView's own evaluation.
        /// </summary>
        public event EvaluateJavaScriptDelegate EvaluateJavaScriptRequested;

        public new Task<string> EvaluateJavaScriptAsync(string script) =>
            EvaluateJavaScriptRequested != null ? EvaluateJavaScriptRequested(script) : base.EvaluateJavaScriptAsync(script);

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == SourceProperty.PropertyName)
                SourceChanged?.Invoke(this, new SourceChangedEventArgs(Source));
        }

        /// <summary>Drops the phone's handlers when its web view goes away.</summary>
        public void Cleanup()
        {
            EvaluateJavaScriptRequested = null;
            SourceChanged = null;
        }

        /// <summary>The picked country codes, comma-separated.</summary>
        public void InvokeAction(string data) =>
            Dispatcher.Dispatch(() => ChangeCountriesCommand?.Execute(data));

        public void InvokeAction(int w, int h, int o) =>
            Dispatcher.Dispatch(() => ChangeDimentionsCommand?.Execute((w, h, o)));

        /// <summary>
        /// The script is loaded: hands it what the page's view model has for it, through its
        /// loadData function.
        /// </summary>
        public void InvokeLoadData() =>
            Dispatcher.Dispatch(() => EvaluateJavaScriptAsync($"loadData({((MapViewModel)BindingContext).GetMapData()})"));
    }
}
