/*
 * Describes one plotted series: its points, stroke style, and the number of the Y axis its values
 * are scaled against.
 */
using System.Collections.Concurrent;
using System.Windows.Media;

namespace Wpf.Controls;

public class ChartLine
{
    public string Name { get; set; }
    public double Thickness { get; set; } = 2;
    public Color Color { get; set; }
    /// <summary>
    /// Defaults to 1, the number of the main axis.
    /// </summary>
    public int YAxisNumber { get; set; } = 1;
    public IEnumerable<double> LineDashPattern { get; set; }
    /// <summary>
    /// Clear empties this queue in place rather than replacing it.
    /// </summary>
    public ConcurrentQueue<ChartPoint> ChartPoints { get; set; } = [];
    public bool ShowLegend { get; set; } = true;

    public void Clear()
    {
        ChartPoints.Clear();
    }
}
