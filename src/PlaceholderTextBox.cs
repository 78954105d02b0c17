/*
 * Adds a Placeholder text and a read-only IsEmpty flag to a TextBox. IsEmpty is refreshed on every
 * text change, so a style or template can show the placeholder while the box is empty. The static
 * constructor makes the control look up a default style keyed by its own type rather than by
 * TextBox.
 */
using System.Windows;
using System.Windows.Controls;

namespace Wpf.Controls;

public class PlaceholderTextBox : TextBox
{
    public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.Register(nameof(Placeholder),
        typeof(string), typeof(PlaceholderTextBox),
        new PropertyMetadata(string.Empty));

    /// <summary>Identifies the key of the read-only <see cref="IsEmpty"/> dependency property.</summary>
    private static readonly DependencyPropertyKey IsEmptyPropertyKey =
        DependencyProperty.RegisterReadOnly(nameof(IsEmpty), typeof(bool), typeof(PlaceholderTextBox),
            new PropertyMetadata(true));

    public static readonly DependencyProperty IsEmptyProperty = IsEmptyPropertyKey.DependencyProperty;

    static PlaceholderTextBox()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(PlaceholderTextBox),
            new FrameworkPropertyMetadata(typeof(PlaceholderTextBox)));
    }

    public string Placeholder
    {
        get => (string)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }

    public bool IsEmpty
    {
        get => (bool)GetValue(IsEmptyProperty);
        // Setting goes through the private key, so only this class can change IsEmpty.
        private set => SetValue(IsEmptyPropertyKey, value);
    }

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        // Updated before base raises TextChanged, so handlers already see the new value; the
        // default of true matches the initially empty Text.
        IsEmpty = string.IsNullOrEmpty(Text);
        base.OnTextChanged(e);
    }
}
