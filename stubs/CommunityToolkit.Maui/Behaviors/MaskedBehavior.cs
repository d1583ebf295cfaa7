// Stand-in for CommunityToolkit.Maui's MaskedBehavior (package CommunityToolkit.Maui), written for SelvoTia.
using System.Text;
using CommunityToolkit.Maui.Extensions;

namespace CommunityToolkit.Maui.Behaviors;

/// <summary>
/// Keeps the text of the input view in the shape of <see cref="Mask"/>: each
/// <see cref="UnmaskedCharacter"/> in the mask takes the next typed character, every other mask
/// character is a literal that is put in by itself (a typed copy of it is taken as that literal),
/// and text beyond the mask is cut. A literal is only added when a typed character follows it.
/// When the mask changes, the typed characters are taken out of the text and put into the new mask.
/// </summary>
public class MaskedBehavior : Behavior<InputView>
{
    public static readonly BindableProperty MaskProperty =
        BindableProperty.Create(nameof(Mask), typeof(string), typeof(MaskedBehavior), null,
            propertyChanged: (b, _, _) => ((MaskedBehavior)b).ApplyMask());

    public static readonly BindableProperty UnmaskedCharacterProperty =
        BindableProperty.Create(nameof(UnmaskedCharacter), typeof(char), typeof(MaskedBehavior), 'X',
            propertyChanged: (b, _, _) => ((MaskedBehavior)b).ApplyMask());

    InputView view;

    // The mask the view's text is in now; null before the first formatting.
    string appliedMask;
    char appliedPlaceholder;

    public string Mask
    {
        get => (string)GetValue(MaskProperty);
        set => SetValue(MaskProperty, value);
    }

    public char UnmaskedCharacter
    {
        get => (char)GetValue(UnmaskedCharacterProperty);
        set => SetValue(UnmaskedCharacterProperty, value);
    }

    protected override void OnAttachedTo(InputView bindable)
    {
        base.OnAttachedTo(bindable);
        view = bindable;
        bindable.TextChanged += OnTextChanged;
        this.Follow(bindable);
        ApplyMask();
    }

    protected override void OnDetachingFrom(InputView bindable)
    {
        bindable.TextChanged -= OnTextChanged;
        this.StopFollowing();
        view = null;
        appliedMask = null;
        base.OnDetachingFrom(bindable);
    }

    void OnTextChanged(object sender, TextChangedEventArgs e) => ApplyMask();

    void ApplyMask()
    {
        if (view == null)
            return;
        var shown = view.Text;
        var text = shown;
        if (appliedMask != null && (appliedMask != Mask || appliedPlaceholder != UnmaskedCharacter))
            text = Unformat(text, appliedMask, appliedPlaceholder);
        appliedMask = Mask;
        appliedPlaceholder = UnmaskedCharacter;
        var masked = Format(text, Mask, UnmaskedCharacter);
        // Formatting masked text again gives the same text, so this ends.
        if (masked != shown)
            view.Text = masked;
    }

    static string Format(string text, string mask, char placeholder)
    {
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(mask))
            return text;

        var result = new StringBuilder(mask.Length);
        var next = 0;
        for (var i = 0; i < mask.Length && next < text.Length; i++)
        {
            if (mask[i] == placeholder)
            {
                result.Append(text[next++]);
            }
            else
            {
                result.Append(mask[i]);
                if (text[next] == mask[i])
                    next++;
            }
        }
        return result.ToString();
    }

    // The typed characters of a text in the shape of the mask: its literals left out.
    static string Unformat(string text, string mask, char placeholder)
    {
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(mask))
            return text;

        var result = new StringBuilder(text.Length);
        for (var i = 0; i < text.Length; i++)
        {
            if (i < mask.Length && mask[i] != placeholder && text[i] == mask[i])
                continue;
            result.Append(text[i]);
        }
        return result.ToString();
    }
}
