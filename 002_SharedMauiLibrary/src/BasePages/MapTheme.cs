namespace SharedMauiLibrary.BasePages
{
    /// <summary>
    /// The colours map.html draws the map with, handed to its script by InvokeLoadData.
    /// </summary>
    public class MapTheme(Color selectedColor, Color borderColor, Color hoverColor, Color backgroundColor,
        Color textColor, Color countryColor)
    {
        /// <summary>A country picked for the route.</summary>
        public Color SelectedColor { get; } = selectedColor;
        public Color BorderColor { get; } = borderColor;
        /// <summary>A country being touched.</summary>
        public Color HoverColor { get; } = hoverColor;
        /// <summary>Around the countries.</summary>
        public Color BackgroundColor { get; } = backgroundColor;
        public Color TextColor { get; } = textColor;
        /// <summary>A country not picked.</summary>
        public Color CountryColor { get; } = countryColor;
    }
}
