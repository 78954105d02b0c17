/*
 * Internal per-axis record that pairs an axis's bounds with the widths and left offset of its
 * labels and legend.
 */
namespace Wpf.Controls;

internal class ChartYAxisDetails
{
    public int Number { get; set; }
    public double Min { get; set; }
    public double Max { get; set; }

    public double LabelsWidth { get; set; }
    public double LegendsLeft { get; set; }
    public double LegendsWidth { get; set; }
    public double LegendsMargin { get; set; }
    /// <summary>
    /// Labels plus margin plus legend width; LegendsLeft is not part of it.
    /// </summary>
    public double TotalWidth { get => LabelsWidth + LegendsMargin + LegendsWidth; }
    public double Range { get => Max - Min; }

    public ChartYAxisDetails(int number, double min, double max)
    {
        Number = number;
        Min = min;
        Max = max;
    }
}
