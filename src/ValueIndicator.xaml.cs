/*
 * A WPF user control that shows a value with a label and units as dependency properties for
 * binding, plus a settings button shown and collapsed by pointer enter and leave handlers; the
 * button runs OpenSettingsCommand with Number. Of its properties, only LabelFontSize has a change
 * callback, which measures the inline value text block's minimum width again, and the constructor
 * does the same once. SetValue(decimal) writes straight to the value text block and does not
 * change the Value property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Wpf.Controls;

/// <summary>
/// Interaction logic for ValueIndicator.xaml
/// </summary>
public partial class ValueIndicator : UserControl
{
    public static readonly DependencyProperty InlineStyleProperty = DependencyProperty.Register(
        nameof(InlineStyle),
        typeof(bool),
        typeof(ValueIndicator),
        new PropertyMetadata(false));

    public static readonly DependencyProperty NumberProperty = DependencyProperty.Register(
        nameof(Number),
        typeof(int),
        typeof(ValueIndicator),
        new PropertyMetadata(0));

    public static readonly DependencyProperty ShowNumberProperty = DependencyProperty.Register(
        nameof(ShowNumber),
        typeof(bool),
        typeof(ValueIndicator),
        new PropertyMetadata(false));

    public static readonly DependencyProperty EnableSettingsButtonProperty = DependencyProperty.Register(
        nameof(EnableSettingsButton),
        typeof(bool),
        typeof(ValueIndicator),
        new PropertyMetadata(true));

    /// <summary>
    /// No change callback: no code in this class reacts to Value changes. The SetValue(decimal)
    /// method below updates the text block separately.
    /// </summary>
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        nameof(Value),
        typeof(decimal),
        typeof(ValueIndicator),
        new PropertyMetadata(decimal.Zero));

    public static readonly DependencyProperty ValueFontSizeProperty = DependencyProperty.Register(
        nameof(ValueFontSize),
        typeof(int),
        typeof(ValueIndicator),
        new PropertyMetadata(48));

    public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
        nameof(Label),
        typeof(string),
        typeof(ValueIndicator),
        new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty LabelFontSizeProperty = DependencyProperty.Register(
        nameof(LabelFontSize),
        typeof(int),
        typeof(ValueIndicator),
        new PropertyMetadata(28, (d, e) => ((ValueIndicator)d).SetInlineValueTextBlockMinWidth()));

    public static readonly DependencyProperty UnitsProperty = DependencyProperty.Register(
        nameof(Units),
        typeof(string),
        typeof(ValueIndicator),
        new PropertyMetadata("Nm"));

    public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register(
        nameof(Background),
        typeof(Brush),
        typeof(ValueIndicator),
        new PropertyMetadata(Brushes.White));

    public static readonly DependencyProperty ValueBackgroundProperty = DependencyProperty.Register(
        nameof(ValueBackground),
        typeof(Brush),
        typeof(ValueIndicator),
        new PropertyMetadata(Brushes.White));

    public static readonly DependencyProperty ValueForeGroundProperty = DependencyProperty.Register(
        nameof(ValueForeGround),
        typeof(Brush),
        typeof(ValueIndicator),
        new PropertyMetadata(Brushes.Black));

    /// <summary>
    /// Registered without metadata, so the default is null, and setupButton_Click then does
    /// nothing.
    /// </summary>
    public static readonly DependencyProperty OpenSettingsCommandProperty = DependencyProperty.Register(
        nameof(OpenSettingsCommand),
        typeof(ICommand),
        typeof(ValueIndicator));

    public ValueIndicator()
    {
        InitializeComponent();
        // At this point LabelFontSize still holds its default of 28. A size applied later from
        // markup or a binding is measured again through the property callback.
        SetInlineValueTextBlockMinWidth();
    }

    public bool InlineStyle
    {
        get { return (bool)GetValue(InlineStyleProperty); }
        set { SetValue(InlineStyleProperty, value); }
    }

    public int Number
    {
        get { return (int)GetValue(NumberProperty); }
        set { SetValue(NumberProperty, value); }
    }

    public bool ShowNumber
    {
        get { return (bool)GetValue(ShowNumberProperty); }
        set { SetValue(ShowNumberProperty, value); }
    }

    public bool EnableSettingsButton
    {
        get { return (bool)GetValue(EnableSettingsButtonProperty); }
        set { SetValue(EnableSettingsButtonProperty, value); }
    }

    public decimal Value
    {
        get { return (decimal)GetValue(ValueProperty); }
        set { SetValue(ValueProperty, value); }
    }

    public int ValueFontSize
    {
        get { return (int)GetValue(ValueFontSizeProperty); }
        set { SetValue(ValueFontSizeProperty, value); }
    }

    public string Label
    {
        get { return (string)GetValue(LabelProperty); }
        set { SetValue(LabelProperty, value); }
    }

    public int LabelFontSize
    {
        get { return (int)GetValue(LabelFontSizeProperty); }
        set { SetValue(LabelFontSizeProperty, value); }
    }

    public string Units
    {
        get { return (string)GetValue(UnitsProperty); }
        set { SetValue(UnitsProperty, value); }
    }

    /// <summary>
    /// Hides the inherited Control.Background, so code that reaches this control through a Control
    /// reference gets the inherited property instead.
    /// </summary>
    public Brush Background
    {
        get { return (Brush)GetValue(BackgroundProperty); }
        set { SetValue(BackgroundProperty, value); }
    }

    public Brush ValueBackground
    {
        get { return (Brush)GetValue(ValueBackgroundProperty); }
        set { SetValue(ValueBackgroundProperty, value); }
    }

    public Brush ValueForeGround
    {
        get { return (Brush)GetValue(ValueForeGroundProperty); }
        set { SetValue(ValueForeGroundProperty, value); }
    }

    public ICommand? OpenSettingsCommand
    {
        get { return (ICommand)GetValue(OpenSettingsCommandProperty); }
        set { SetValue(OpenSettingsCommandProperty, value); }
    }

    /// <summary>
    /// Overloads the inherited DependencyObject.SetValue by signature only. It changes the text
    /// block and leaves the Value property and any binding on it untouched. decimal.ToString() uses
    /// the current culture and keeps the scale, so 12.50m shows as 12.50 or 12,50.
    /// </summary>
    public void SetValue(decimal value)
    {
        valueTextBlock.Text = value.ToString();
    }

    /// <summary>
    /// Three italic digits at LabelFontSize match the inline value text block's own font size, so
    /// its docked neighbours keep their place for values up to three digits. This runs from the
    /// constructor and again whenever LabelFontSize changes.
    /// </summary>
    private void SetInlineValueTextBlockMinWidth()
    {
        var textBlock = new TextBlock()
        {
            Text = "888",
            FontSize = LabelFontSize,
            FontStyle = FontStyles.Italic
        };

        // Arrange is needed because ActualWidth stays 0 until an element has been arranged; the
        // text block is never added to the visual tree.
        textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        textBlock.Arrange(new Rect(textBlock.DesiredSize));
        // Only the inline text block gets this minimum; this method does not change
        // valueTextBlock's size.
        inlineValueTextBlock.MinWidth = textBlock.ActualWidth;
    }

    private void Border_MouseEnter(object sender, MouseEventArgs e)
    {
        // When EnableSettingsButton is false, both handlers leave the button's current visibility
        // as it is.
        if (!EnableSettingsButton) return;
        setupButton.Visibility = Visibility.Visible;
    }

    private void Border_MouseLeave(object sender, MouseEventArgs e)
    {
        if (!EnableSettingsButton) return;
        setupButton.Visibility = Visibility.Collapsed;
    }

    private void setupButton_Click(object sender, RoutedEventArgs e)
    {
        // Passes Number as the command parameter without checking CanExecute; a null command does
        // nothing.
        OpenSettingsCommand?.Execute(Number);
    }
}
