/*
 * A WPF user control that draws a bar whose width is a linear map of Value between MinValue and
 * MaxValue, with a reference marker moved to ReferenceValue's mapped position. Changes to Value or
 * MaxValue call SetBarWidth, which gets a position from GetPosition, sets the bar's width with or
 * without a DoubleAnimation, and then re-places the marker. A ReferenceValue change re-places only
 * the marker. InlineStyle moves the bar, its background and the marker between two grid rows,
 * LabelFontSize re-measures the value label's minimum width, and pointer enter and leave handlers
 * show or collapse a settings button that runs OpenSettingsCommand with Number.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Wpf.Controls;

/// <summary>
/// Interaction logic for ValueBarIndicator.xaml
/// </summary>
public partial class ValueBarIndicator : UserControl
{
    public static readonly DependencyProperty NumberProperty = DependencyProperty.Register(
        nameof(Number),
        typeof(int),
        typeof(ValueBarIndicator),
        new PropertyMetadata(0));

    public static readonly DependencyProperty ShowNumberProperty = DependencyProperty.Register(
        nameof(ShowNumber),
        typeof(bool),
        typeof(ValueBarIndicator),
        new PropertyMetadata(false));

    public static readonly DependencyProperty EnableSettingsButtonProperty = DependencyProperty.Register(
        nameof(EnableSettingsButton),
        typeof(bool),
        typeof(ValueBarIndicator),
        new PropertyMetadata(true));

    /// <summary>
    /// Value and MaxValue share ValueChangedCallback, so either one resizes the bar. MinValue is
    /// registered below without a callback, so a new MinValue takes effect only at the next resize.
    /// </summary>
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        nameof(Value),
        typeof(decimal),
        typeof(ValueBarIndicator),
        new PropertyMetadata(decimal.Zero, new PropertyChangedCallback(ValueChangedCallback)));

    public static readonly DependencyProperty ValueFontSizeProperty = DependencyProperty.Register(
        nameof(ValueFontSize),
        typeof(int),
        typeof(ValueBarIndicator),
        new PropertyMetadata(28));

    public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(
        nameof(MaxValue),
        typeof(decimal),
        typeof(ValueBarIndicator),
        new PropertyMetadata(100M, new PropertyChangedCallback(ValueChangedCallback)));

    public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(
        nameof(MinValue),
        typeof(decimal),
        typeof(ValueBarIndicator),
        new PropertyMetadata(decimal.Zero));

    public static readonly DependencyProperty EnableReferenceIndicatorProperty = DependencyProperty.Register(
        nameof(EnableReferenceIndicator),
        typeof(bool),
        typeof(ValueBarIndicator),
        new PropertyMetadata(false));

    /// <summary>
    /// A ReferenceValue change moves only the marker; SetBarWidth also re-places the marker from
    /// the current ReferenceValue each time it runs.
    /// </summary>
    public static readonly DependencyProperty ReferenceValueProperty = DependencyProperty.Register(
        nameof(ReferenceValue),
        typeof(decimal),
        typeof(ValueBarIndicator),
        new PropertyMetadata(decimal.Zero, new PropertyChangedCallback(OnReferenceValueChanged)));

    public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
        nameof(Label),
        typeof(string),
        typeof(ValueBarIndicator),
        new PropertyMetadata(""));

    /// <summary>
    /// Each LabelFontSize change measures the value label's minimum width again for the new size.
    /// </summary>
    public static readonly DependencyProperty LabelFontSizeProperty = DependencyProperty.Register(
        nameof(LabelFontSize),
        typeof(int),
        typeof(ValueBarIndicator),
        new PropertyMetadata(28, (d, e) => ((ValueBarIndicator)d).SetValueLabelMinWidth()));

    public static readonly DependencyProperty UnitsProperty = DependencyProperty.Register(
        nameof(Units),
        typeof(string),
        typeof(ValueBarIndicator),
        new PropertyMetadata(""));

    public static readonly DependencyProperty EnableAnimationProperty = DependencyProperty.Register(
        nameof(EnableAnimation),
        typeof(bool),
        typeof(ValueBarIndicator),
        new PropertyMetadata(true));

    /// <summary>
    /// Milliseconds, read by SetBarWidth each time it starts an animation.
    /// </summary>
    public static readonly DependencyProperty AnimationDurationProperty = DependencyProperty.Register(
        nameof(AnimationDuration),
        typeof(int),
        typeof(ValueBarIndicator),
        new PropertyMetadata(180));

    public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register(
        nameof(Background),
        typeof(Brush),
        typeof(ValueBarIndicator),
        new PropertyMetadata(Brushes.White));

    public static readonly DependencyProperty BarBackgroundProperty = DependencyProperty.Register(
        nameof(BarBackground),
        typeof(Brush),
        typeof(ValueBarIndicator),
        new PropertyMetadata(Brushes.White));

    public static readonly DependencyProperty BarColorProperty = DependencyProperty.Register(
        nameof(BarColor),
        typeof(Brush),
        typeof(ValueBarIndicator),
        new PropertyMetadata(Brushes.White));

    public static readonly DependencyProperty ReferenceValueBrushProperty = DependencyProperty.Register(
        nameof(ReferenceValueBrush),
        typeof(Brush),
        typeof(ValueBarIndicator),
        new PropertyMetadata(Brushes.White));

    public static readonly DependencyProperty InlineStyleProperty = DependencyProperty.Register(
        nameof(InlineStyle),
        typeof(bool),
        typeof(ValueBarIndicator),
        new PropertyMetadata(false, new PropertyChangedCallback(OnInlineStyleChanged)));

    /// <summary>
    /// Registered without metadata, so the default is null, and setupButton_Click then does
    /// nothing.
    /// </summary>
    public static readonly DependencyProperty OpenSettingsCommandProperty = DependencyProperty.Register(
        nameof(OpenSettingsCommand),
        typeof(ICommand),
        typeof(ValueBarIndicator));

    public ValueBarIndicator()
    {
        InitializeComponent();
        // Runs before any values from markup or bindings are applied, for the default
        // LabelFontSize; a later LabelFontSize measures again.
        SetValueLabelMinWidth();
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

    /// <summary>
    /// Ignores the old and new values in the event arguments and recomputes the bar from the
    /// current property values.
    /// </summary>
    private static void ValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var valueBarIndicator = (ValueBarIndicator)d;
        valueBarIndicator.SetBarWidth();
    }

    public int ValueFontSize
    {
        get { return (int)GetValue(ValueFontSizeProperty); }
        set { SetValue(ValueFontSizeProperty, value); }
    }

    public decimal MaxValue
    {
        get { return (decimal)GetValue(MaxValueProperty); }
        set { SetValue(MaxValueProperty, value); }
    }

    public decimal MinValue
    {
        get { return (decimal)GetValue(MinValueProperty); }
        set { SetValue(MinValueProperty, value); }
    }

    public bool EnableReferenceIndicator
    {
        get { return (bool)GetValue(EnableReferenceIndicatorProperty); }
        set { SetValue(EnableReferenceIndicatorProperty, value); }
    }

    public decimal ReferenceValue
    {
        get { return (decimal)GetValue(ReferenceValueProperty); }
        set { SetValue(ReferenceValueProperty, value); }
    }

    private static void OnReferenceValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var valueBarIndicator = (ValueBarIndicator)d;
        // Reads the new value from the event arguments. The marker is moved by a render transform,
        // so moving it does not start a new layout pass.
        var position = valueBarIndicator.GetPosition((decimal)e.NewValue);
        // With a range of 0 to 100 and Width 200, a ReferenceValue of 50 maps to 100, so the
        // marker is translated to X = 99.
        valueBarIndicator.referenceIndicator.RenderTransform = new TranslateTransform(position - 1, 0);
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

    public bool EnableAnimation
    {
        get { return (bool)GetValue(EnableAnimationProperty); }
        set { SetValue(EnableAnimationProperty, value); }
    }

    public int AnimationDuration
    {
        get { return (int)GetValue(AnimationDurationProperty); }
        set { SetValue(AnimationDurationProperty, value); }
    }

    /// <summary>
    /// Hides the inherited Control.Background, so code that reaches this control through a Control
    /// reference gets the inherited property, not this one.
    /// </summary>
    public Brush Background
    {
        get { return (Brush)GetValue(BackgroundProperty); }
        set { SetValue(BackgroundProperty, value); }
    }

    public Brush BarBackground
    {
        get { return (Brush)GetValue(BarBackgroundProperty); }
        set { SetValue(BarBackgroundProperty, value); }
    }

    public Brush BarColor
    {
        get { return (Brush)GetValue(BarColorProperty); }
        set { SetValue(BarColorProperty, value); }
    }

    public Brush ReferenceValueBrush
    {
        get { return (Brush)GetValue(ReferenceValueBrushProperty); }
        set { SetValue(ReferenceValueBrushProperty, value); }
    }

    public bool InlineStyle
    {
        get { return (bool)GetValue(InlineStyleProperty); }
        set { SetValue(InlineStyleProperty, value); }
    }

    public ICommand? OpenSettingsCommand
    {
        get { return (ICommand)GetValue(OpenSettingsCommandProperty); }
        set { SetValue(OpenSettingsCommandProperty, value); }
    }

    /// <summary>
    /// The callback runs only when the value changes, so with the default of false the else branch
    /// does not run at construction. Both branches index RowDefinitions[0] and [1], so the grid
    /// needs at least two rows or the indexers throw.
    /// </summary>
    private static void OnInlineStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var valueBarIndicator = (ValueBarIndicator)d;
        if ((bool)e.NewValue)
        {
            // Inline layout: the top row shrinks to zero height and the second row takes the
            // remaining space, so the bar parts fill the lower row.
            valueBarIndicator.grid.RowDefinitions[0].Height = new GridLength(0, GridUnitType.Pixel);
            valueBarIndicator.grid.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);

            // The three bar parts move together so they stay stacked in the same cell; other
            // children of the grid keep their rows.
            Grid.SetRow(valueBarIndicator.barBackground, 1);
            Grid.SetRow(valueBarIndicator.bar, 1);
            Grid.SetRow(valueBarIndicator.referenceIndicator, 1);
        }
        else
        {
            // Default layout: the first row takes the remaining space and the second row sizes to
            // its content.
            valueBarIndicator.grid.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
            valueBarIndicator.grid.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Auto);

            Grid.SetRow(valueBarIndicator.barBackground, 0);
            Grid.SetRow(valueBarIndicator.bar, 0);
            Grid.SetRow(valueBarIndicator.referenceIndicator, 0);
        }
    }

    /// <summary>
    /// Public, so a caller can redraw the bar after something GetPosition reads has changed without
    /// a callback, such as MinValue or the control's width.
    /// </summary>
    public void SetBarWidth()
    {
        // A value below MinValue gives an empty bar, since a width cannot be negative.
        double position = Math.Max(GetPosition(Value), 0);

        if (EnableAnimation)
        {
            // With no From value, the animation starts at the bar's current width and ends at the
            // new position after AnimationDuration milliseconds. BeginAnimation replaces any
            // animation still running on Width.
            var doubleAnimation = new DoubleAnimation(position, new Duration(TimeSpan.FromMilliseconds(AnimationDuration)));
            bar.BeginAnimation(WidthProperty, doubleAnimation);
        }
        else
        {
            bar.Width = position;
        }
        // Unlike the bar, the marker's position is not clamped, so a ReferenceValue below MinValue
        // translates the marker left of the bar's start.
        referenceIndicator.RenderTransform = new TranslateTransform(GetPosition(ReferenceValue) - 1, 0);
    }

    /// <summary>
    /// Maps a value linearly onto the control's width, or its laid-out width when no Width is set.
    /// With MinValue 0, MaxValue 100 and Width 200, a value of 25 gives 25 * 200 / 100 = 50. A
    /// MaxValue of zero or equal to MinValue returns 0 before the division.
    /// </summary>
    private double GetPosition(decimal value)
    {
        if (MaxValue == decimal.Zero || MaxValue == MinValue) return 0;
        // Values above MaxValue are not clamped: 150 in a range of 0 to 100 on Width 200 gives
        // 300. Width is NaN when unset, and ActualWidth stays 0 until the first layout pass, which
        // gives a position of 0.
        return ((double)value - (double)MinValue) * (double.IsNaN(Width) ? ActualWidth : Width) 
               / ((double)MaxValue - (double)MinValue);
    }

    /// <summary>
    /// Measures a throwaway Label holding three italic digits at LabelFontSize and uses its width
    /// as valueLabel's minimum, so the label keeps one width for values of up to three digits.
    /// </summary>
    private void SetValueLabelMinWidth()
    {
        var label = new Label()
        {
            Content = "888",
            FontSize = LabelFontSize,
            FontStyle = FontStyles.Italic
        };

        // Measuring with infinite space gives the text's natural size. Arrange is needed because
        // ActualWidth stays 0 until an element has been arranged. The label is never added to the
        // visual tree.
        label.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        label.Arrange(new Rect(label.DesiredSize));
        valueLabel.MinWidth = label.ActualWidth;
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
        // Passes Number as the command parameter so the command can tell indicators apart.
        // CanExecute is not checked first, and a null command does nothing.
        OpenSettingsCommand?.Execute(Number);
    }
}
