namespace Wpf.Controls;

public class ChartProperties
{
    public string Title { get; set; }

    public int XMin { get; set; }
    public int XMax { get; set; }

    public List<ChartYAxis> YAxes { get; set; } = [];

    public string XAxisLegend { get; set; }
    public List<ChartLine> ChartLines { get; set; } = [];
    public List<ChartMarker> Markers { get; set; } = [];
    public bool ShowLegendsBox { get; set; }
    public bool EnableMeasurement { get; set; }

    /// <summary>
    /// Throws unless exactly one axis has number 1. SingleOrDefault also throws when the number
    /// appears more than once.
    /// </summary>
    public ChartYAxis MainYAxis
    {
        get
        {
            ChartYAxis axis =  YAxes.SingleOrDefault(x => x.Number == 1);
            if (axis == null) throw new Exception("No main Y axis configured (axis with number 1)");
            return axis;
        }
    }

    /// <summary>
    /// Axis numbers must be unique. A missing number throws here, and so does a duplicated one.
    /// </summary>
    public void SetYAxisMax(double max, int yAxisNumber = 1)
    {
        ChartYAxis axis = YAxes.SingleOrDefault(x => x.Number == yAxisNumber);
        if (axis == null) throw new Exception($"No Y axis configured with number {yAxisNumber}");
        axis.Max = max;
    }

    public void SetYAxisMin(double min, int yAxisNumber = 1)
    {
        ChartYAxis axis = YAxes.SingleOrDefault(x => x.Number == yAxisNumber);
        if (axis == null) throw new Exception($"No Y axis configured with number {yAxisNumber}");
        axis.Min = min;
    }

    public void SetYAxisRange(double min, double max, int yAxisNumber = 1)
    {
        ChartYAxis axis = YAxes.SingleOrDefault(x => x.Number == yAxisNumber);
        if (axis == null) throw new Exception($"No Y axis configured with number {yAxisNumber}");
        axis.Max = max;
        axis.Min = min;
    }

    public bool AutoScale(bool scaleMin = true, bool scaleMax = true, bool allowScaleDown = true)
    {
        bool hasChanged = AutoScaleX(scaleMin, scaleMax, allowScaleDown);

        for (int i = 0; i < YAxes.Count; i++)
            hasChanged = AutoScaleY(YAxes[i].Number, scaleMin, scaleMax, allowScaleDown) || hasChanged;

        return hasChanged;
    }

    public bool AutoScaleX(bool scaleMin = true, bool scaleMax = true, bool allowScaleDown = true)
    {
        var points = ChartLines.SelectMany(x => x.ChartPoints);
        // With no points, the ranges stay as they are and false is returned.
        if (points.Count() == 0) return false;

        double min = points.Min(x => x.X);
        double max = points.Max(x => x.X);

        int origXMin = XMin;
        int origXMax = XMax;

        // The minimum is always replaced; allowScaleDown applies only to the maximum. The margin of
        // 5% is taken away from zero for negative values too. For example, min 47 gives 44.65,
        // which rounds down to 40, and min -47 gives -49.35, which rounds down to -50.
        if (scaleMin)
            XMin = RoundDownNearest10(min - Math.Abs(min) * 0.05);

        if (scaleMax)
        {
            // For example, max 93 gives 97.65, which rounds up to 100, and max -47 gives -44.65,
            // which rounds up to -40.
            int setXMax = RoundToNearest10(max + Math.Abs(max) * 0.05);
            // The maximum may always grow. It shrinks only when allowScaleDown is set.
            if (setXMax > XMax || (allowScaleDown && setXMax < XMax))
                XMax = setXMax;
        }

        return origXMin != XMin || origXMax != XMax;        
    }

    public bool AutoScaleY(int axisNumber, bool scaleMin = true, bool scaleMax = true, bool allowScaleDown = true)
    {
        var points = ChartLines.Where(x => x.YAxisNumber == axisNumber).SelectMany(x => x.ChartPoints);
        if (points.Count() == 0) return false;

        double min = points.Min(x => x.Y);
        double max = points.Max(x => x.Y);

        // This is reached only when points exist. It throws if no axis, or more than one, has this
        // number.
        double origYMin = YAxes.Single(x => x.Number == axisNumber).Min;
        double origYMax = YAxes.Single(x => x.Number == axisNumber).Max;

        if (scaleMin)
            YAxes.Single(x => x.Number == axisNumber).Min = RoundDownNearest10(min - Math.Abs(min) * 0.05);

        if (scaleMax)
        {
            int setYMax = RoundToNearest10(max + Math.Abs(max) * 0.05);
            if (setYMax > YAxes.Single(x => x.Number == axisNumber).Max || (allowScaleDown && setYMax < YAxes.Single(x => x.Number == axisNumber).Max))
                YAxes.Single(x => x.Number == axisNumber).Max = setYMax;
        }

        return origYMin != YAxes.Single(x => x.Number == axisNumber).Min || origYMax != YAxes.Single(x => x.Number == axisNumber).Max;
    }

    /// <summary>
    /// Axis ranges are kept; only the points are removed.
    /// </summary>
    public void ClearChartPoints()
    {
        foreach (ChartLine item in ChartLines)
            item.ChartPoints.Clear();
    }

    /// <summary>
    /// Rounds up to a multiple of 10, so the result is never below the value: 97 becomes 100,
    /// 0.5 becomes 10, -97 becomes -90, and 90 stays 90.
    /// </summary>
    private int RoundToNearest10(double value)
    {
        double result = Math.Ceiling(value / 10D);
        return (int)(result * 10);
    }

    /// <summary>
    /// Rounds down to a multiple of 10, so the result is never above the value: 44 becomes 40 and
    /// -44 becomes -50.
    /// </summary>
    private int RoundDownNearest10(double value)
    {
        double result = Math.Floor(value / 10D);
        return (int)(result * 10);
    }
}
