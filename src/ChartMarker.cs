/*
 * Pairs one chart point with the color it is given.
 */
using System.Windows.Media;

namespace Wpf.Controls;

public class ChartMarker
{
    public ChartPoint Point { get; set; }
    public Color Color { get; set; }
}
