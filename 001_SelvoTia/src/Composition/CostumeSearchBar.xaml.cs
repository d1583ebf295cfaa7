/*
 * Wraps an entry so that each text change runs a bindable command with the new text, and passes
 * the entry's placeholder through as a plain property.
 */
using System.Windows.Input;

namespace SelvoTia.Composition;

/// <summary>
/// A search entry that runs TextChangedCommand with the typed text on every change.
/// </summary>
public partial class CostumeSearchBar
{
    public static readonly BindableProperty TextChangedCommandProperty =
        BindableProperty.Create(nameof(TextChangedCommand), typeof(ICommand), typeof(CostumeSearchBar));

    public CostumeSearchBar()
    {
        InitializeComponent();
    }

    public ICommand TextChangedCommand
    {
        get => (ICommand)GetValue(TextChangedCommandProperty);
        set => SetValue(TextChangedCommandProperty, value);
    }

    /// <summary>
    /// This is not a bindable property: it reads and writes the inner entry directly.
    /// </summary>
    public string EntryPlaceholder
    {
        get => entry.Placeholder;
        set => entry.Placeholder = value;
    }

    private void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        // A null command, or one whose CanExecute refuses the text, leaves the change unhandled.
        if (TextChangedCommand?.CanExecute(e.NewTextValue) == true)
            TextChangedCommand.Execute(e.NewTextValue);
    }
}
