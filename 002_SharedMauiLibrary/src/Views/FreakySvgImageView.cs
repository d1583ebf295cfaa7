using System.Text;
using System.Windows.Input;

namespace SharedMauiLibrary.Views
{
    /// <summary>
    /// Shows an SVG given as a string (a flag) and runs <see cref="Command"/> when tapped.
    /// </summary>
    public class FreakySvgImageView : ContentView
    {
        public static readonly BindableProperty Base64StringProperty =
            BindableProperty.Create(nameof(Base64String), typeof(string), typeof(FreakySvgImageView), null,
                propertyChanged: (b, o, n) => ((FreakySvgImageView)b).UpdateSource());

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(FreakySvgImageView));

        /// <summary>
        /// The SVG markup to show.
        /// </summary>
        public string Base64String
        {
            get => (string)GetValue(Base64StringProperty);
            set => SetValue(Base64StringProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// How the picture fills the view, as an <see cref="Aspect"/> name ("AspectFit").
        /// </summary>
        public string SvgMode
        {
            get => _image.Aspect.ToString();
            set => _image.Aspect = Enum.Parse<Aspect>(value);
        }

        private readonly Image _image = new Image { Aspect = Aspect.AspectFit };

        public FreakySvgImageView()
        {
            Content = _image;

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(Command), source: this));
            GestureRecognizers.Add(tap);
        }

        private void UpdateSource()
        {
            string svg = Base64String;
            _image.Source = string.IsNullOrEmpty(svg) ? null : ImageSource.FromStream(() => new MemoryStream(Encoding.UTF8.GetBytes(svg)));
        }
    }
}
