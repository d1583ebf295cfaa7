/*
 * Tabbed root page that opens on its second tab and uses the messenger to switch back to it or to
 * rebuild the first tab's navigation stack.
 */
using CommunityToolkit.Mvvm.Messaging;

namespace SelvoTia.Pages
{
    public partial class MainPage : TabbedPage
    {
        /// <summary>
        /// Attached bindable property, false by default, whose bindings are two-way unless they set
        /// their own mode.
        /// </summary>
        public static readonly BindableProperty IsHideProperty =
        BindableProperty.CreateAttached(nameof(IsHide), typeof(bool),
            typeof(MainPage), default(bool), BindingMode.TwoWay);

        public bool IsHide
        {
            get { return (bool)GetValue(IsHideProperty); }
            set { SetValue(IsHideProperty, value); }
        }
        public MainPage()
        {
            InitializeComponent();

            // Needs at least two tabs from the XAML; index 1 is the second.
            SelectedItem = Children[1];

            WeakReferenceMessenger.Default.Register<SharedMauiLibrary.AppLogic.Messages.ReturnFeedbackMessage>(this, (_, _) =>
            {
                this.CurrentPage = Children[1];
            });
            
            // Children[0] must be a NavigationPage, since the as-casts give null for any other
            // page.
            WeakReferenceMessenger.Default.Register<SharedMauiLibrary.AppLogic.Messages.LanguageChangeMessage>(this, (_, _) =>
            {
                (Children[0] as NavigationPage).Navigation.PopToRootAsync();
                (Children[0] as NavigationPage).Navigation.PushAsync(new FeedbackPage { Title = "Contact us", IconImageSource = "chat_tab" });

            });
        }
    }
}
