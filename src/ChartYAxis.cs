/*
 * A numbered Y axis whose bounds ChartProperties sets and auto-scales.
 */
namespace Wpf.Controls;

public class ChartYAxis
{
    public ChartYAxis(int number, double min, double max)
    {
        Number = number;
        Max = max;
        Min = min;
    }

    public int Number { get; set; }
    public double Max { get; set; }
    public double Min { get; set; }
    /// <summary>
    /// Computed on each read and negative when Min exceeds Max.
    /// </summary>
    public double Range { get => Max - Min; }
}
