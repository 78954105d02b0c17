/*
 * Legend label and color, tied to Y axis 1 unless another axis is given.
 */
using System.Windows.Media;

namespace Wpf.Controls;

public record ChartYLegendInfo(
    string Label,
    Color Color, 
    int YAxisNumber = 1);
