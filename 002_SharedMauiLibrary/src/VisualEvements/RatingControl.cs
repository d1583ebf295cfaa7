/*
 * Draws one tappable label per star in a horizontal stack. Changing Amount rebuilds every label,
 * while CurrentValue and StarSize only redraw the existing ones. A tap writes CurrentValue, which
 * is two-way, so the bound source receives it.
 */
namespace SharedMauiLibrary.VisualEvements
{
    /// <summary>
    /// A row of <see cref="Amount"/> stars; tapping star N sets <see cref="CurrentValue"/> to N, and
    /// every star up to CurrentValue is full.
    /// </summary>
    public class RatingControl : ContentView
    {
        public static readonly BindableProperty AmountProperty =
            BindableProperty.Create(nameof(Amount), typeof(int), typeof(RatingControl), 5,
                propertyChanged: (b, o, n) => ((RatingControl)b).CreateStars());

        /// <summary>
        /// Two-way binding lets a tap's value flow back to the source.
        /// </summary>
        public static readonly BindableProperty CurrentValueProperty =
            BindableProperty.Create(nameof(CurrentValue), typeof(int), typeof(RatingControl), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((RatingControl)b).UpdateStars());

        public static readonly BindableProperty StarSizeProperty =
            BindableProperty.Create(nameof(StarSize), typeof(double), typeof(RatingControl), 24.0,
                propertyChanged: (b, o, n) => ((RatingControl)b).UpdateStars());

        public int Amount
        {
            get => (int)GetValue(AmountProperty);
            set => SetValue(AmountProperty, value);
        }

        public int CurrentValue
        {
            get => (int)GetValue(CurrentValueProperty);
            set => SetValue(CurrentValueProperty, value);
        }

        public double StarSize
        {
            get => (double)GetValue(StarSizeProperty);
            set => SetValue(StarSizeProperty, value);
        }

        private readonly HorizontalStackLayout _stars = new HorizontalStackLayout { Spacing = 4 };

        public RatingControl()
        {
            Content = _stars;
            // Needed because the default Amount of 5 raises no propertyChanged, so nothing else
            // would build the first stars.
            CreateStars();
        }

        private void CreateStars()
        {
            _stars.Clear();
            for (int i = 1; i <= Amount; i++)
            {
                // A copy per pass: the for variable is shared, so capturing i would make every
                // star set Amount + 1.
                int value = i;
                var star = new Label { AutomationId = $"Star{value}", TextColor = Color.FromArgb("#FFC107") };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => CurrentValue = value;
                star.GestureRecognizers.Add(tap);
                _stars.Add(star);
            }
            UpdateStars();
        }

        private void UpdateStars()
        {
            for (int i = 0; i < _stars.Count; i++)
            {
                var star = (Label)_stars[i];
                // i is zero-based and values start at 1. With CurrentValue 3 and five stars,
                // indices 0–2 are full and 3–4 empty, and a value of 0 leaves all stars empty.
                StarState state = i < CurrentValue ? StarState.Full : StarState.Empty;
                star.Text = state == StarState.Full ? "★" : "☆";
                star.FontSize = StarSize;
            }
        }
    }
}
