/*
 * Record carrying a series' color, points, Y axis number, dash pattern and thickness.
 */
using System.Windows.Media;

namespace Wpf.Controls;

public record ChartLineInfo(
    Color Color,
    IEnumerable<ChartPoint> Data,
    int YAxisNumber,
    IEnumerable<double> LineDashPattern,
    double Thickness);
