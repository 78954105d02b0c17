/*
 * Value-equal X/Y pair; the decimal constructor casts to double, so very precise decimals may be
 * rounded.
 */
namespace Wpf.Controls;

public record ChartPoint
{
    public double X { get; init; }

    public double Y { get; init; }

    public ChartPoint(double x, double y)
    {
        X = x;
        Y = y;
    }

    public ChartPoint(decimal x, decimal y)
    {
        X = (double)x;
        Y = (double)y;
    }
}
