/*
 * Groups the settings of a gauge into one mutable record: text sizes and positions for the label,
 * units and value, sweep angle, tick counts and sizes, needle width, the value range, scale text,
 * colors and needle animation. Most members start with a default value. Being a record, two
 * instances compare equal when all these properties match, and a with-expression can copy one
 * while changing a few settings.
 */
using System.Windows.Media;

namespace Wpf.Controls;

public record GaugeProperties
{
    public string? MainLabel { get; set; }

    public int MainLabelFontSize { get; set; } = 40;

    public double MainLabelPosition { get; set; } = 0.3d;

    public string? Units { get; set; }

    public int UnitsFontSize { get; set; } = 16;

    public double UnitsPosition { get; set; } = 0.38;

    public int ValueFontSize { get; set; } = 60;

    public double ValuePosition { get; set; } = 0.7d;

    public int SweepAngle { get; set; } = 270;

    public int NumberOfMajorTicks { get; set; } = 9;

    public int NumberOfMinorTicks { get; set; } = 4;

    public int MajorTicksLength { get; set; } = 30;

    public int MajorTicksWidth { get; set; } = 8;

    public int MinorTicksLength { get; set; } = 15;

    public int MinorTicksWidth { get; set; } = 4;

    public int NeedleWidth { get; set; } = 10;

    public int MinValue { get; set; } = 0;

    public int MaxValue { get; set; } = 8000;

    public int ScaleValueDevider { get; set; } = 1;

    public double ScalePosition { get; set; } = 0.85;

    public int ScaleFontSize { get; set; } = 40;

    /// <summary>
    /// The color properties have no initializer, so each holds default(Color) until it is set.
    /// </summary>
    public Color BackgroundColor { get; set; }

    public Color TicksColor { get; set; }

    public Color ScaleColor { get; set; }

    public Color NeedleColor { get; set; }

    public Color Needle2Color { get; set; }

    public bool UseNeedleAnimation { get; set; } = true;

    public int NeedleAnimationDuration { get; set; } = 190;
}
