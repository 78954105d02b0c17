/*
 * Draws an interactive line chart in WPF: an outer canvas holds the title, axes, labels and
 * legends, and inside it a clipped plot canvas holds the grid, polylines, markers, crosshair and
 * measurement box. DrawChartArea builds everything from Properties and needs the outer canvas to
 * have a laid-out size, so it runs from the size-changed handler once Properties is set. Zooming,
 * panning and ChangeXValues then change the shared view fields (_xMin, _xRange, _mainYAxisMin,
 * _mainYAxisRange, _scale) and call RedrawChart, which rebuilds the drawing from the stored line
 * data. GetXPos/GetYPos turn data values into plot pixels, and GetX/GetY turn pixels back into
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Wpf.Controls
{
    public partial class Chart : UserControl
    {
        /// <summary>
        /// Defaults to false. The change callback only removes a crosshair that is already drawn;
        /// turning it on draws nothing until the next mouse move over the plot.
        /// </summary>
        public static readonly DependencyProperty EnableCrossProperty =
            DependencyProperty.Register(
                nameof(EnableCross),
                typeof(bool),
                typeof(Chart),
                new PropertyMetadata(false, OnEnableCrossChanged));

        /// <summary>
        /// The constructor fills these three with Command wrappers around ZoomIn, ZoomOut and
        /// ResetZoom, so bound buttons can drive the chart; any caller or binding can replace them.
        /// </summary>
        public static readonly DependencyProperty ZoomInCommandProperty =
            DependencyProperty.Register(nameof(ZoomInCommand), typeof(ICommand), typeof(Chart));

        public static readonly DependencyProperty ZoomOutCommandProperty =
            DependencyProperty.Register(nameof(ZoomOutCommand), typeof(ICommand), typeof(Chart));

        public static readonly DependencyProperty ResetZoomCommandProperty =
            DependencyProperty.Register(nameof(ResetZoomCommand), typeof(ICommand), typeof(Chart));

        /// <summary>
        /// Gaps in pixels between the outer canvas edge and the plot area. Left and right are
        /// recomputed from the y-axis column widths on every draw, while top and bottom stay fixed
        /// to leave room for the title, x labels and x legend.
        /// </summary>
        private int _canvasPadLeft = 60;
        private int _canvasPadRight = 30;
        private int _canvasPadTop = 30;
        private int _canvasPadBottom = 60;

        /// <summary>
        /// Added to the axis column widths when the side paddings are computed, and also stored as
        /// each axis's LegendsMargin and used in its LegendsLeft offset.
        /// </summary>
        private int _yAxisLegendMargin = 8;

        /// <summary>
        /// Plot area size in pixels, equal to the outer canvas size minus the paddings. Every
        /// value-to-pixel conversion scales by these.
        /// </summary>
        private int _chartWidth;
        private int _chartHeight;

        /// <summary>
        /// The visible window is _xMin to _xMin + _xRange, with the same pattern on the main y
        /// axis. The _initial fields keep the ranges at scale 1, and zooming sets each current
        /// range to initial / scale; an initial x range of 100 at scale 2 gives 50.
        /// </summary>
        private double _xMin, _xRange, _initialXRange, _mainYAxisMin, _mainYAxisRange, _initialMainYAxisRange;

        /// <summary>
        /// Zoom factor, where 1 means unzoomed. Zoom resets the chart when the factor would drop
        /// below 1, and a left-button pan only starts above 1.
        /// </summary>
        private double _scale = 1;

        /// <summary>
        /// The clipping canvas sits in the outer canvas at the paddings and takes the wheel events.
        /// The plot canvas is its child at 0,0 with the same size, so positions read relative to
        /// the clipping canvas are also plot-canvas coordinates.
        /// </summary>
        private Canvas _chartClippingCanvas;
        private Canvas _chartCanvas;

        /// <summary>
        /// Set in MouseDown and cleared in MouseUp. During a pan the start point moves with every
        /// event, so each move applies only the latest delta; during a measurement it stays at the
        /// press point.
        /// </summary>
        private bool _chartCanvasLeftMouseButtonPressed;
        private bool _chartCanvasRightMouseButtonPressed;
        private double _chartCanvasMovementStartingLeft, _chartCanvasMovementStartingTop;

        /// <summary>
        /// Parallel to _chartLines: index i in both lists is the same line, in the order
        /// DrawChartLine was called since the last rebuild.
        /// </summary>
        private List<Polyline> _lines = [];

        private List<ChartLineInfo> _chartLines = [];
        private ChartYAxisDetails _mainYAxisDetails;
        /// <summary>
        /// Extra y axes keyed by their Number. _yLegendUIElements keeps the last legend border
        /// drawn for each axis so it can be removed before a new one is added.
        /// </summary>
        private Dictionary<int, ChartYAxisDetails> _additionalYAxes = [];
        private Dictionary<int, Border> _yLegendUIElements = [];

        /// <summary>
        /// Last border built by DrawYLegendAsBox.
        /// </summary>
        private Border _yLegendAsBox;

        /// <summary>
        /// Crosshair elements, rebuilt on each mouse move over the plot.
        /// </summary>
        private Line _crossVerticalLine, _crossHorizontalLine;
        private TextBlock _crossValuesLabel;

        /// <summary>
        /// Shaded rectangle and value label from a right-button drag.
        /// </summary>
        private Rectangle _measureRectangle;
        private TextBlock _measureValuesLabel;

        /// <summary>
        /// Grid divisions: 5 steps on y give 6 labels (i = 0..5) and 6 steps on x give 7.
        /// </summary>
        private int numberOfHorizontalGridLines { get; set; } = 5;
        private int numberOfVerticalGridLines { get; set; } = 6;

        /// <summary>
        /// The arguments match the parameters of ChangeScale, MoveHorizontally and ChangeXValues,
        /// and ZoomReset matches ResetZoom, so a handler can pass them straight to the same methods
        /// on another Chart.
        /// </summary>
        public event Action<double, double> ScaleChanged;
        public event Action<double> HorizontalPositionChanged;
        public event Action<double, double> XValuesChanged;
        public event Action ZoomReset;

        public Chart()
        {
            InitializeComponent();

            ZoomInCommand = new Command(ZoomIn);
            ZoomOutCommand = new Command(ZoomOut);
            ResetZoomCommand = new Command(ResetZoom);

            outerCanvas.MouseMove += OuterCanvas_MouseMove;
        }

        /// <summary>
        /// ChartCanvas_MouseMove marks its events handled, so this bubbling handler only runs when
        /// the pointer is over the outer canvas outside the plot. Leaving the plot therefore clears
        /// the crosshair.
        /// </summary>
        private void OuterCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (EnableCross && _chartCanvas != null)
            {
                _chartCanvas.Children.Remove(_crossVerticalLine);
                _chartCanvas.Children.Remove(_crossHorizontalLine);
                _chartCanvas.Children.Remove(_crossValuesLabel);
            }
        }

        /// <summary>
        /// Must be set before DrawChartArea runs; the size-changed handler skips drawing while it
        /// is null.
        /// </summary>
        public ChartProperties Properties { get; set; }

        public bool EnableCross
        {
            get { return (bool)GetValue(EnableCrossProperty); }
            set { SetValue(EnableCrossProperty, value); }
        }

        private static void OnEnableCrossChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Chart chart)
            {
                if (!chart.EnableCross && chart._chartCanvas != null)
                {
                    chart._chartCanvas.Children.Remove(chart._crossVerticalLine);
                    chart._chartCanvas.Children.Remove(chart._crossHorizontalLine);
                    chart._chartCanvas.Children.Remove(chart._crossValuesLabel);
                }
            }
        }

        public ICommand ZoomInCommand
        {
            get { return (ICommand)GetValue(ZoomInCommandProperty); }
            set { SetValue(ZoomInCommandProperty, value); }
        }

        public ICommand ZoomOutCommand
        {
            get { return (ICommand)GetValue(ZoomOutCommandProperty); }
            set { SetValue(ZoomOutCommandProperty, value); }
        }

        public ICommand ResetZoomCommand
        {
            get { return (ICommand)GetValue(ResetZoomCommandProperty); }
            set { SetValue(ResetZoomCommandProperty, value); }
        }

        /// <summary>
        /// Full rebuild. It drops all stored lines and extra axes, resets the view to the
        /// configured limits at scale 1, sizes the side paddings from the axis label widths,
        /// creates new canvases and draws everything, including each line in Properties.ChartLines.
        /// Lines added later through DrawChartLine are not kept across this call.
        /// </summary>
        public void DrawChartArea()
        {
            outerCanvas.Children.Clear();

            _chartLines = [];
            _lines = [];
            _additionalYAxes = [];

            _xMin = Properties.XMin;
            _mainYAxisMin = Properties.MainYAxis.Min;

            // Must come before ScaleYAxis, which divides by _scale and offsets each axis by how
            // far _mainYAxisMin has moved from its configured value.
            _scale = 1;

            _mainYAxisDetails = ScaleYAxis(Properties.MainYAxis);

            SetYAxisDetails(_mainYAxisDetails);

            _canvasPadLeft = (int)_mainYAxisDetails.TotalWidth + _yAxisLegendMargin;

            // Starts at index 1, so the first entry of YAxes gets no entry here; every later entry
            // is stored under its Number.
            for (int i = 1; i < Properties.YAxes.Count; i++)
            {
                ChartYAxis yAxis = Properties.YAxes[i];
                _additionalYAxes[yAxis.Number] = ScaleYAxis(yAxis);
            }

            if (_additionalYAxes.Any())
            {
                CalculateAdditionalYAxesDetails();

                // The extra axes' columns stand side by side to the right of the plot, so their
                // widths add up. With no extra axes the right padding keeps its earlier value.
                _canvasPadRight = (int)_additionalYAxes.Values.Sum(x => x.TotalWidth) + _yAxisLegendMargin;
            }

            // The canvas fills the control, so its laid-out size gives the plot area.
            _chartWidth = (int)outerCanvas.ActualWidth - _canvasPadLeft - _canvasPadRight;
            _chartHeight = (int)outerCanvas.ActualHeight - _canvasPadTop - _canvasPadBottom;

            // A range under 1 becomes 1. For example, XMin = XMax = 5 gives a range of 1 rather
            // than 0, which keeps the pixel conversions from dividing by zero.
            _initialXRange = _xRange = Math.Max(Properties.XMax - Properties.XMin, 1);
            _initialMainYAxisRange = _mainYAxisRange = Math.Max(Properties.MainYAxis.Range, 1);

            _chartClippingCanvas = new()
            {
                Width = _chartWidth,
                Height = _chartHeight,
                ClipToBounds = true
            };
            _chartClippingCanvas.MouseWheel += ChartClippingCanvas_MouseWheel;
            Canvas.SetLeft(_chartClippingCanvas, _canvasPadLeft);
            Canvas.SetTop(_chartClippingCanvas, _canvasPadTop);
            outerCanvas.Children.Add(_chartClippingCanvas);

            // The transparent background lets the canvas receive mouse events over its empty parts
            // as well as over drawn shapes.
            _chartCanvas = new()
            {
                Width = _chartWidth,
                Height = _chartHeight,
                ClipToBounds = true,
                AllowDrop = true,
                Background = Brushes.Transparent
            };
            _chartCanvas.MouseDown += ChartCanvas_MouseDown;
            _chartCanvas.MouseMove += ChartCanvas_MouseMove;
            _chartCanvas.MouseUp += ChartCanvas_MouseUp;
            Canvas.SetLeft(_chartCanvas, 0);
            Canvas.SetTop(_chartCanvas, 0);
            _chartClippingCanvas.Children.Add(_chartCanvas);

            // Order matters. The axes, grid and labels use the paddings and sizes computed above,
            // DrawXLegend reads _chartCanvas.Width, and the lines and markers are added after the
            // grid so they draw on top of it. Markers are placed against axis 1.
            DrawTitle();
            DrawXaxis();
            DrawYaxes();
            DrawHorizontalGridLines();
            DrawVerticalGridLines();

            DrawXLabels();
            DrawYLabels();

            DrawXLegend();

            DrawYLegends();

            foreach (ChartLine l in Properties.ChartLines)
            {
                DrawChartLine(l.ChartPoints, l.Color, l.YAxisNumber, l.LineDashPattern, l.Thickness);
            }

            DrawChartMarkers(Properties.Markers, 1);
        }

        /// <summary>
        /// Sets the zoom factor directly and keeps orientationPointX at the same fraction of the
        /// window. Example: xMin 0, range 100, point 25 gives xPos 0.25; at scale 2 the range is 50
        /// and xMin = 25 − 12.5 = 12.5, so 25 is still a quarter of the way in. The y minimum is
        /// only clamped, and no events are raised.
        /// </summary>
        public void ChangeScale(double scale, double orientationPointX)
        {
            _scale = scale;

            double xPos = (orientationPointX - _xMin) / _xRange;

            _xRange = _initialXRange / _scale;
            _mainYAxisRange = _initialMainYAxisRange / _scale;

            _xMin = orientationPointX - (_xRange * xPos);
            if (_xMin < Properties.XMin)
            {
                _xMin = Properties.XMin;
            }

            if (_mainYAxisMin < Properties.MainYAxis.Min)
            {
                _mainYAxisMin = Properties.MainYAxis.Min;
            }

            RedrawChart();
        }

        /// <summary>
        /// Converts a pixel distance to x units at the current density: 50 px on a 500 px plot
        /// showing a range of 100 is 10 units. A positive distance moves the window toward higher
        /// x, and the window never starts before Properties.XMin.
        /// </summary>
        public void MoveHorizontally(double distance)
        {
            double valueRange = distance * _xRange / _chartWidth;

            _xMin += valueRange;
            if (_xMin < Properties.XMin)
            {
                _xMin = Properties.XMin;
            }

            RedrawChart();
        }

        /// <summary>
        /// Sets the x window as given, with no clamping, no change to scale or y, and no events.
        /// </summary>
        public void ChangeXValues(double xMin, double xRange)
        {
            _xMin = xMin;
            _xRange = xRange;

            RedrawChart();
        }

        /// <summary>
        /// Rebuilds the drawing for the current view but keeps both canvases and their handlers.
        /// Only the width is recomputed (the height and title stay as they are), and existing
        /// extra-axis entries are overwritten by Number.
        /// </summary>
        private void RedrawChart()
        {
            outerCanvas.Children.Clear();
            outerCanvas.Children.Add(_chartClippingCanvas);
            // This also drops the crosshair, measurement and legend-box elements. Their fields
            // still point at the removed elements, so later Remove calls on them find nothing to
            // remove.
            _chartCanvas.Children.Clear();

            // Recomputed so each axis's min and max follow the current _scale and the panned main
            // y minimum.
            _mainYAxisDetails = ScaleYAxis(Properties.MainYAxis);

            SetYAxisDetails(_mainYAxisDetails);

            _canvasPadLeft = (int)_mainYAxisDetails.TotalWidth + _yAxisLegendMargin;

            for (int i = 1; i < Properties.YAxes.Count; i++)
            {
                ChartYAxis yAxis = Properties.YAxes[i];
                _additionalYAxes[yAxis.Number] = ScaleYAxis(yAxis);
            }

            if (_additionalYAxes.Any())
            {
                CalculateAdditionalYAxesDetails();

                _canvasPadRight = (int)_additionalYAxes.Values.Sum(x => x.TotalWidth) + _yAxisLegendMargin;
            }

            _chartWidth = (int)outerCanvas.ActualWidth - _canvasPadLeft - _canvasPadRight;
            _chartClippingCanvas.Width = _chartWidth;
            _chartCanvas.Width = _chartWidth;

            DrawXaxis();
            DrawYaxes();
            DrawHorizontalGridLines();
            DrawVerticalGridLines();

            DrawXLabels();
            DrawYLabels();

            DrawXLegend();

            DrawYLegends();

            // A copy is iterated because DrawChartLine appends to _chartLines and _lines again; both
            // are cleared first so each line is stored only once, with its new polyline.
            List<ChartLineInfo> chartLines = _chartLines.ToList();
            _chartLines.Clear();
            _lines.Clear();
            for (int l = 0; l < chartLines.Count; l++)
            {
                ChartLineInfo chartLine = chartLines[l];
                DrawChartLine(chartLine.Data, chartLine.Color, chartLine.YAxisNumber, chartLine.LineDashPattern, chartLine.Thickness);
            }

            DrawChartMarkers(Properties.Markers, 1);
        }

        private void CalculateAdditionalYAxesDetails()
        {
            foreach (ChartYAxisDetails additionalYAxis in _additionalYAxes.Values)
            {
                SetYAxisDetails(additionalYAxis);
            }
        }

        /// <summary>
        /// Sizes an axis column by measuring sample text. Any value under 100 is measured as
        /// "99.9", so small axes share one width; larger values are rounded to whole numbers, so
        /// 1234.56 is measured as "1235". The height of a bold "A" is stored as the legend width
        /// because the axis legend is rotated −90°, which turns its height into horizontal extent.
        /// </summary>
        private void SetYAxisDetails(ChartYAxisDetails yAxis)
        {
            double maxAbs = double.Max(Math.Abs(yAxis.Max), Math.Abs(yAxis.Min));
            string maxString = maxAbs >= 100 ? GetRoundedValue(maxAbs).ToString() : "99.9";

            double labelsWidth = GetTextBlockWidth(maxString, FontWeights.Bold);
            double legendsHeight = GetTextBlockHeight("A", FontWeights.Bold);

            yAxis.LabelsWidth = labelsWidth;
            yAxis.LegendsWidth = legendsHeight;
            yAxis.LegendsMargin = _yAxisLegendMargin;
            yAxis.LegendsLeft = labelsWidth + _yAxisLegendMargin;
        }

        /// <summary>
        /// Moves an axis in step with the main axis pan, scaled by the ratio of the ranges.
        /// Example: the main axis is configured from 0 with range 100 and panned to 20, and this
        /// axis has min 0 and range 50, so its min becomes 0 + 20·50/100 = 10. For the main axis
        /// itself the result is just _mainYAxisMin.
        /// </summary>
        private ChartYAxisDetails ScaleYAxis(ChartYAxis yAxis)
        {
            // The visible span shrinks with the zoom factor, so at a scale of 2 an axis with range
            // 50 shows 25 units. As in DrawChartArea, a range below 1 counts as 1, so a flat axis
            // never gives a zero span or a division by zero.
            double currentRange = Math.Max(yAxis.Range, 1) / _scale;
            // The shift is scaled by the main axis's configured range, not by the current zoomed
            // one.
            double yAxisMin = yAxis.Min + ((_mainYAxisMin - Properties.MainYAxis.Min) * yAxis.Range / Math.Max(Properties.MainYAxis.Range, 1));
            double yAxisMax = yAxisMin + currentRange;

            return new ChartYAxisDetails(yAxis.Number, yAxisMin, yAxisMax);
        }

        /// <summary>
        /// Centred on the control's width, 2 px from the top.
        /// </summary>
        private void DrawTitle()
        {
            AddText(outerCanvas, outerCanvas.ActualWidth / 2, 2, Properties.Title, fontSize: 12);
        }

        /// <summary>
        /// Stores the line so redraws can replay it, then builds a polyline in plot pixels. Points
        /// outside the window get coordinates off the canvas and are clipped. Any yAxisNumber other
        /// than 1 must be a key of _additionalYAxes, or GetYPos throws.
        /// </summary>
        public void DrawChartLine(IEnumerable<ChartPoint> data, Color color, int yAxisNumber = 1, IEnumerable<double> lineDashPattern = null, double thickness = 2)
        {
            _chartLines.Add(new ChartLineInfo(color, data, yAxisNumber, lineDashPattern, thickness));

            Polyline line = new()
            {
                Stroke = new SolidColorBrush(color),
                StrokeThickness = thickness,
                StrokeDashArray = lineDashPattern != null ? new DoubleCollection(lineDashPattern) : null
            };

            _lines.Add(line);

            // The data is read by index with Count() and ElementAt, so the sequence is walked
            // again for each point.
            for (int i = 0; i < data.Count(); i++)
            {
                line.Points.Add(new Point { X = GetXPos(data.ElementAt(i).X), Y = GetYPos(data.ElementAt(i).Y, yAxisNumber) });
            }

            _chartCanvas.Children.Add(line);
        }

        /// <summary>
        /// The line number is 1-based, in the order of DrawChartLine calls since the last rebuild.
        /// Only the polyline gets the point; a redraw shows it only if it is also in the data
        /// sequence stored for that line.
        /// </summary>
        public void AddChartLinePoint(int line, ChartPoint data)
        {
            var chartLine = _chartLines[line - 1];

            _lines[line - 1].Points.Add(new Point { X = GetXPos(data.X), Y = GetYPos(data.Y, chartLine.YAxisNumber) });
        }

        public void DrawChartMarkers(IEnumerable<ChartMarker> markers, int yAxisNumber)
        {
            foreach (ChartMarker marker in markers)
            {
                DrawCross(marker.Point, marker.Color, yAxisNumber);
            }
        }

        /// <summary>
        /// Zooms by a factor of 1.1 around the centre of the current window; ZoomOut below uses 0.9
        /// around the same centre.
        /// </summary>
        public void ZoomIn()
        {
            double x = (_xRange / 2) + _xMin;
            double y = (_mainYAxisRange / 2) + _mainYAxisMin;

            Zoom(true, x, y);
        }

        public void ZoomOut()
        {
            double x = (_xRange / 2) + _xMin;
            double y = (_mainYAxisRange / 2) + _mainYAxisMin;

            Zoom(false, x, y);
        }

        /// <summary>
        /// Restores the configured window and scale 1, redraws, then raises ZoomReset. The _initial
        /// ranges are left unchanged.
        /// </summary>
        public void ResetZoom()
        {
            _scale = 1;

            _xMin = Properties.XMin;
            _mainYAxisMin = Properties.MainYAxis.Min;

            // As in DrawChartArea, the ranges are forced to at least 1.
            _xRange = Math.Max(Properties.XMax - Properties.XMin, 1);
            _mainYAxisRange = Math.Max(Properties.MainYAxis.Max - Properties.MainYAxis.Min, 1);

            RedrawChart();

            ZoomReset?.Invoke();
        }

        /// <summary>
        /// Draws a plus sign: two strokes of 16 px, each reaching 8 px either side of the point.
        /// </summary>
        public void DrawCross(ChartPoint point, Color color, int yAxisNumber)
        {
            int crossWidth = 8;

            int xPos = GetXPos(point.X);
            int yPos = GetYPos(point.Y, yAxisNumber);

            DrawLine(_chartCanvas, xPos - crossWidth, yPos, xPos + crossWidth, yPos, new SolidColorBrush(color), 2);

            DrawLine(_chartCanvas, xPos, yPos - crossWidth, xPos, yPos + crossWidth, new SolidColorBrush(color), 2);
        }

        /// <summary>
        /// Labels each vertical grid position, from _xMin to _xMin + _xRange, rounded to 2 decimals
        /// and centred under the position. With xMin 0 and range 60 they read 0, 10, …, 60. The
        /// left padding is added because the labels sit on the outer canvas.
        /// </summary>
        private void DrawXLabels()
        {
            double hLabelStep = _xRange / numberOfVerticalGridLines;

            for (int i = 0; i <= numberOfVerticalGridLines; i++)
            {
                double value = Math.Round(i * hLabelStep + _xMin, 2);
                int posX = _canvasPadLeft + GetXPos(value);
                AddText(outerCanvas, posX, _canvasPadTop + _chartHeight + 5, value.ToString(), color: this.Foreground);
            }
        }

        /// <summary>
        /// Labels the main axis 15 px left of the plot edge; the −8 raises each label so it sits
        /// roughly centred on its grid line.
        /// </summary>
        private void DrawYLabels()
        {
            double vLabelStep = _mainYAxisRange / numberOfHorizontalGridLines;
            // Range 250 gives steps of 50 with no decimals; range 10 gives steps of 2 with one
            // decimal.
            int decimals = _mainYAxisRange > 100 ? 0 : 1;

            for (int i = 0; i <= numberOfHorizontalGridLines; i++)
            {
                double value = Math.Round(i * vLabelStep + _mainYAxisMin, decimals);
                int posY = _canvasPadTop + GetYPos(value, 1) - 8;

                AddText(outerCanvas, _canvasPadLeft - 15, posY, value.ToString(), color: this.Foreground);
            }

            // Extra-axis labels are drawn only when some line uses an axis other than 1.
            if (Properties.ChartLines.Any(x => x.YAxisNumber != 1))
            {
                int cumulatedWidth = 0;

                foreach (ChartYAxis yAxis in Properties.YAxes.Where(x => x.Number != 1))
                {
                    double yAxisRange = Math.Max(yAxis.Range, 1) / _scale;
                    vLabelStep = yAxisRange / numberOfHorizontalGridLines;

                    // The initial main range is the configured range taken as at least 1, the same
                    // divisor that ScaleYAxis uses.
                    double yAxisMin = yAxis.Min + ((_mainYAxisMin - Properties.MainYAxis.Min) * yAxis.Range / _initialMainYAxisRange);

                    // Each extra axis column starts 15 px right of its own axis line. The columns
                    // advance by TotalWidth + 5, the same step DrawYaxes uses, so labels line up
                    // with their lines.
                    int posX = _canvasPadLeft + _chartWidth + 15 + cumulatedWidth;
                    cumulatedWidth += (int)_additionalYAxes[yAxis.Number].TotalWidth + 5;

                    decimals = yAxisRange > 100 ? 0 : 1;
                    for (int i = 0; i <= numberOfHorizontalGridLines; i++)
                    {
                        double value = Math.Round(i * vLabelStep + yAxisMin, decimals);
                        int posY = _canvasPadTop + GetYPos(value, yAxis.Number) - 8;

                        AddText(outerCanvas, posX, posY, value.ToString(), color: this.Foreground);
                    }
                }
            }
        }

        /// <summary>
        /// Draws either one box listing all lines, or a rotated legend beside each y axis.
        /// </summary>
        private void DrawYLegends()
        {
            if (Properties.ShowLegendsBox)
            {
                DrawYLegendAsBox();
            }
            else
            {
                foreach (ChartYAxis yAxis in Properties.YAxes)
                {
                    DrawYLegend(yAxis.Number);
                }
            }
        }

        /// <summary>
        /// Skips any axis that no line uses. Otherwise it replaces that axis's previous legend with
        /// a coloured square and bold name for each distinctly named line marked ShowLegend.
        /// </summary>
        private void DrawYLegend(int yAxisNumber)
        {
            if (!Properties.ChartLines.Any(x => x.YAxisNumber == yAxisNumber))
            {
                return;
            }

            if (_yLegendUIElements.ContainsKey(yAxisNumber))
            {
                outerCanvas.Children.Remove(_yLegendUIElements[yAxisNumber]);
            }

            StackPanel rootPanel = new()
            {
                Orientation = Properties.ShowLegendsBox ? Orientation.Vertical : Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Center
            };

            var lines = Properties.ChartLines.Where(x => x.YAxisNumber == yAxisNumber && x.ShowLegend).DistinctBy(l => l.Name);

            foreach (var line in lines)
            {
                StackPanel legendPanel = new() { Orientation = Orientation.Horizontal };

                Border box = new()
                {
                    Background = new SolidColorBrush(line.Color),
                    Width = 8,
                    Height = 8,
                };
                legendPanel.Children.Add(box);

                TextBlock textBlock = new()
                {
                    Text = line.Name,
                    FontWeight = FontWeights.Bold,
                    Foreground = this.Foreground,
                    TextAlignment = TextAlignment.Center,
                    Padding = new Thickness(10, 0, 10, 0),
                    HorizontalAlignment = HorizontalAlignment.Center
                };
                legendPanel.Children.Add(textBlock);

                rootPanel.Children.Add(legendPanel);
            }

            if (Properties.ShowLegendsBox)
            {
                Border border = new()
                {
                    Width = _chartCanvas.Width * 0.2,
                    Child = rootPanel,
                    BorderBrush = this.Foreground,
                    BorderThickness = new Thickness(1)
                };

                _yLegendUIElements[yAxisNumber] = border;

                Canvas.SetLeft(border, 5);
                Canvas.SetTop(border, 10);
                _chartCanvas.Children.Add(border);
            }
            else
            {
                // Rotating −90° about the top-left corner makes the width, which equals the plot
                // height, run upward from the anchor. Setting the top at the plot's bottom edge
                // therefore lays the legend along the full axis.
                Border border = new()
                {
                    Width = _chartCanvas.Height,
                    RenderTransform = new RotateTransform(-90),
                    Child = rootPanel,
                };

                _yLegendUIElements[yAxisNumber] = border;

                // Axis 1 goes at the far left of its column. An extra axis goes right of the plot,
                // past the columns of lower-numbered extra axes, then past its own legend width
                // and margin.
                double posX = yAxisNumber == 1 ?
                    _canvasPadLeft - _mainYAxisDetails.TotalWidth :
                    _canvasPadLeft + _chartWidth + 5 +
                        _additionalYAxes.Where(x => x.Key < yAxisNumber)
                            .Sum(x => x.Value.TotalWidth) +
                        _additionalYAxes[yAxisNumber].LegendsWidth +
                        _additionalYAxes[yAxisNumber].LegendsMargin;

                Canvas.SetLeft(border, posX);
                Canvas.SetTop(border, _canvasPadTop + _chartHeight);
                outerCanvas.Children.Add(border);
            }
        }

        /// <summary>
        /// Builds one bordered box at 10,10 inside the plot, with a sample stroke in the line's
        /// dash pattern and a name for each distinctly named ShowLegend line. Its background is the
        /// control's, so it covers the grid beneath it. It draws nothing when there are no lines.
        /// </summary>
        private void DrawYLegendAsBox()
        {
            outerCanvas.Children.Remove(_yLegendAsBox);
            if (Properties.ChartLines.Count() == 0)
            {
                return;
            }

            StackPanel rootPanel = new()
            {
                Orientation = Orientation.Vertical,
                HorizontalAlignment = HorizontalAlignment.Center
            };

            Border border;

            var lines = Properties.ChartLines.Where(x => x.ShowLegend).DistinctBy(l => l.Name);

            foreach (var line in lines)
            {
                StackPanel panel = new() { Orientation = Orientation.Horizontal };

                Line l = new()
                {
                    X1 = 0,
                    Y1 = 0,
                    X2 = 40,
                    Y2 = 0,
                    Stroke = this.Foreground,
                    StrokeDashArray = line.LineDashPattern != null ? new DoubleCollection(line.LineDashPattern) : null,
                    StrokeThickness = 2,
                    VerticalAlignment = VerticalAlignment.Center
                };

                panel.Children.Add(l);

                TextBlock textBlock = new()
                {
                    Text = line.Name,
                    FontWeight = FontWeights.Bold,
                    Foreground = this.Foreground,
                    TextAlignment = TextAlignment.Center,
                    Padding = new Thickness(10, 0, 10, 0),
                    HorizontalAlignment = HorizontalAlignment.Center
                };
                panel.Children.Add(textBlock);

                rootPanel.Children.Add(panel);
            }

            border = new()
            {
                Padding = new Thickness(16, 8, 16, 8),
                Child = rootPanel,
                BorderBrush = this.Foreground,
                BorderThickness = new Thickness(1),
                Background = this.Background
            };
            _yLegendAsBox = border;

            Canvas.SetLeft(border, 10);
            Canvas.SetTop(border, 10);
            _chartCanvas.Children.Add(border);
        }

        /// <summary>
        /// Centred across the plot width, 25 px below the plot bottom and under the x labels, which
        /// sit at +5.
        /// </summary>
        private void DrawXLegend()
        {
            TextBlock legend = new()
            {
                Text = Properties.XAxisLegend,
                FontWeight = FontWeights.Bold,
                TextAlignment = TextAlignment.Center,
                Width = _chartCanvas.Width,
                Foreground = this.Foreground
            };

            Canvas.SetLeft(legend, _canvasPadLeft);
            Canvas.SetTop(legend, _canvasPadTop + _chartHeight + 25);
            outerCanvas.Children.Add(legend);
        }

        private void DrawXaxis()
        {
            int y = _canvasPadTop + _chartHeight;

            DrawLine(outerCanvas, _canvasPadLeft, y, _chartWidth + _canvasPadLeft, y, stroke: this.Foreground);
        }

        /// <summary>
        /// The main axis line is at the plot's left edge. Each extra axis gets a vertical line to
        /// the right of the plot, stepping by TotalWidth + 5.
        /// </summary>
        private void DrawYaxes()
        {
            DrawLine(outerCanvas, _canvasPadLeft, _canvasPadTop + _chartHeight, _canvasPadLeft, _canvasPadTop, stroke: this.Foreground);

            if (Properties.ChartLines.Any(x => x.YAxisNumber != 1))
            {
                int cumulatedWidth = 0;
                foreach (ChartYAxis yAxis in Properties.YAxes.Where(x => x.Number != 1))
                {
                    int x = _canvasPadLeft + _chartWidth + cumulatedWidth;
                    DrawLine(outerCanvas, x, _canvasPadTop + _chartHeight, x, _canvasPadTop, stroke: this.Foreground);

                    cumulatedWidth += (int)_additionalYAxes[yAxis.Number].TotalWidth + 5;
                }
            }
        }

        /// <summary>
        /// Starts at i = 1 because the line for the minimum would lie on the x axis; the last line
        /// falls on the top edge.
        /// </summary>
        private void DrawHorizontalGridLines()
        {
            double vLabelStep = _mainYAxisRange / numberOfHorizontalGridLines;

            for (int i = 1; i <= numberOfHorizontalGridLines; i++)
            {
                int posY = GetYPos(i * vLabelStep + _mainYAxisMin, 1);
                DrawDashedLine(_chartCanvas, 0, posY, _chartWidth, posY, this.Foreground);
            }
        }

        /// <summary>
        /// Starts at i = 1 because the line for _xMin would lie on the y axis; the last line falls
        /// on the right edge.
        /// </summary>
        private void DrawVerticalGridLines()
        {
            double hLabelStep = _xRange / numberOfVerticalGridLines;

            for (int i = 1; i <= numberOfVerticalGridLines; i++)
            {
                int posX = GetXPos(i * hLabelStep + _xMin);
                DrawDashedLine(_chartCanvas, posX, _chartHeight, posX, 0, this.Foreground);
            }
        }

        /// <summary>
        /// Lines ignore hit testing, so crosshair lines under the pointer don't take mouse events
        /// away from the plot canvas. The line is returned so callers can remove it later.
        /// </summary>
        private Line DrawLine(Canvas canvas, int x1, int y1, int x2, int y2, Brush stroke = null, double strokeThickness = 2)
        {
            Line line = new()
            {
                X1 = x1,
                Y1 = y1,
                X2 = x2,
                Y2 = y2,
                Stroke = stroke ?? new SolidColorBrush(Colors.Black),
                StrokeThickness = strokeThickness,
                IsHitTestVisible = false
            };
            canvas.Children.Add(line);

            return line;
        }

        /// <summary>
        /// Dashes are 4 units on and 3 off, scaled by the 0.8 thickness.
        /// </summary>
        private void DrawDashedLine(Canvas canvas, int x1, int y1, int x2, int y2, Brush stroke = null)
        {
            Line line = new()
            {
                X1 = x1,
                Y1 = y1,
                X2 = x2,
                Y2 = y2,
                Stroke = stroke ?? new SolidColorBrush(Colors.Gray),
                StrokeDashArray = [4, 3],
                StrokeThickness = 0.8
            };
            canvas.Children.Add(line);
        }

        /// <summary>
        /// With centerTop, x is the horizontal centre of the text. The centring width is measured
        /// from the text and weight only, at the default font size.
        /// </summary>
        private TextBlock AddText(Canvas canvas, double x, double y, string text, bool vertical = false, Brush color = null, bool centerTop = true, int fontSize = 12)
        {
            TextBlock textBlock = new()
            {
                Text = text,
                FontWeight = FontWeights.Bold,
                FontSize = fontSize
            };
            if (color != null)
            {
                textBlock.Foreground = color;
            }

            Canvas.SetLeft(textBlock, x - (centerTop ? GetTextBlockWidth(textBlock) / 2 : 0));
            Canvas.SetTop(textBlock, y);

            if (vertical)
            {
                textBlock.RenderTransform = new RotateTransform(-90);
            }

            canvas.Children.Add(textBlock);

            return textBlock;
        }

        /// <summary>
        /// Pixels from the plot's left edge, truncated to int. With xMin 10, range 100 and width
        /// 500, the value 30 maps to (30 − 10)·500/100 = 100.
        /// </summary>
        private int GetXPos(double value)
        {
            return (int)((value - _xMin) * _chartWidth / _xRange);
        }

        /// <summary>
        /// Flips the result because WPF y grows downward. With height 300, axis min 0 and range
        /// 100, the value 25 sits 75 px above the bottom, at y = 225. Axis 1 uses _mainYAxisDetails
        /// from ScaleYAxis; any other number must be a key of _additionalYAxes.
        /// </summary>
        private int GetYPos(double value, int yAxisNumber)
        {
            var yAxisDetails = yAxisNumber == 1 ? _mainYAxisDetails : _additionalYAxes[yAxisNumber];

            double pixelsInYUnits = _chartHeight / yAxisDetails.Range;
            double valuePosition = (value - yAxisDetails.Min) * pixelsInYUnits;

            return _chartHeight - (int)valuePosition;
        }

        /// <summary>
        /// Inverse of GetXPos: pixel 0 gives _xMin and pixel _chartWidth gives _xMin + _xRange.
        /// </summary>
        private double GetX(int positionX)
        {
            return _xMin + (positionX * _xRange / _chartWidth);
        }

        /// <summary>
        /// Inverse for the main axis: pixel 0, the top edge, gives _mainYAxisMin + _mainYAxisRange.
        /// </summary>
        private double GetY(int positionY)
        {
            return _mainYAxisMin + _mainYAxisRange - (positionY * _mainYAxisRange / _chartHeight);
        }

        /// <summary>
        /// The same inverse for an extra axis; yAxisNumber must be a key of _additionalYAxes.
        /// </summary>
        private double GetY(int yAxisNumber, int positionY)
        {
            var yAxisDetails = _additionalYAxes[yAxisNumber];

            return yAxisDetails.Min + yAxisDetails.Range - (positionY * yAxisDetails.Range / _chartHeight);
        }

        /// <summary>
        /// Zooms around the value under the pointer. A delta of 0 counts as zooming in.
        /// </summary>
        private void ChartClippingCanvas_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            double x = GetX((int)e.GetPosition(_chartClippingCanvas).X);
            double y = GetY((int)e.GetPosition(_chartClippingCanvas).Y);
            Zoom(e.Delta >= 0, x, y);
        }

        /// <summary>
        /// Keeps the orientation point at the same fraction of the window on both x and main y
        /// while the ranges become initial / scale. If the new factor is below 1, it calls
        /// ResetZoom instead, so ZoomReset is raised rather than ScaleChanged. For example, zooming
        /// in once then out once gives 1.1 × 0.9 = 0.99, which resets to 1.
        /// </summary>
        private void Zoom(bool zoomIn, double orientationPointX, double orientationPointY)
        {
            double xPos = (orientationPointX - _xMin) / _xRange;
            double yPos = (orientationPointY - _mainYAxisMin) / _mainYAxisRange;

            double lastScale = _scale;

            // 1.1f and 0.9f are float literals, so the factors are their nearest float values, not
            // exactly 1.1 and 0.9.
            double scale = zoomIn ? _scale * 1.1f : _scale * 0.9f;
            _scale = scale;

            if (scale < 1)
            {
                ResetZoom();
                return;
            }

            _xRange = _initialXRange / scale;
            _mainYAxisRange = _initialMainYAxisRange / scale;

            _xMin = orientationPointX - (_xRange * xPos);
            if (_xMin < Properties.XMin)
            {
                _xMin = Properties.XMin;
            }

            _mainYAxisMin = orientationPointY - (_mainYAxisRange * yPos);
            if (_mainYAxisMin < Properties.MainYAxis.Min)
            {
                _mainYAxisMin = Properties.MainYAxis.Min;
            }

            RedrawChart();

            if (lastScale != _scale)
            {
                ScaleChanged?.Invoke(_scale, orientationPointX);
                XValuesChanged?.Invoke(_xMin, _xRange);
            }
        }

        /// <summary>
        /// Releases the capture and ends both drag modes.
        /// </summary>
        private void ChartCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(null);
            _chartCanvasLeftMouseButtonPressed = false;
            _chartCanvasRightMouseButtonPressed = false;
        }

        /// <summary>
        /// Capturing the mouse keeps move and release events coming when the pointer leaves the
        /// plot. A left press at scale 1 or below returns here, which also skips the right-button
        /// check; a right press starts a measurement only when EnableMeasurement is set.
        /// </summary>
        private void ChartCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(_chartCanvas);

            _chartCanvasMovementStartingLeft = e.GetPosition(_chartClippingCanvas).X;
            _chartCanvasMovementStartingTop = e.GetPosition(_chartClippingCanvas).Y;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (_scale <= 1)
                {
                    return;
                }

                _chartCanvasLeftMouseButtonPressed = true;
            }

            if (e.RightButton == MouseButtonState.Pressed && Properties.EnableMeasurement)
            {
                _chartCanvasRightMouseButtonPressed = true;

                _chartCanvas.Children.Remove(_measureRectangle);
                _chartCanvas.Children.Remove(_measureValuesLabel);
            }
        }

        /// <summary>
        /// Marking the event handled keeps OuterCanvas_MouseMove from clearing the crosshair just
        /// drawn. Panning takes priority, then measuring, then the crosshair.
        /// </summary>
        private void ChartCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            e.Handled = true;

            double leftPos = e.GetPosition(_chartClippingCanvas).X;
            double topPos = e.GetPosition(_chartClippingCanvas).Y;

            if (_chartCanvasLeftMouseButtonPressed)
            {
                // Dragging left gives a positive distance and raises _xMin; dragging up raises
                // verticalDistance and lowers _mainYAxisMin. Either way the content follows the
                // pointer.
                double horizontalDistance = _chartCanvasMovementStartingLeft - leftPos;
                double valueRange = horizontalDistance * _xRange / _chartWidth;

                _xMin += valueRange;
                if (_xMin < Properties.XMin)
                {
                    _xMin = Properties.XMin;
                }

                double verticalDistance = _chartCanvasMovementStartingTop - topPos;
                double mainAxisValueRange = verticalDistance * _mainYAxisRange / _chartHeight;

                _mainYAxisMin -= mainAxisValueRange;
                if (_mainYAxisMin < Properties.MainYAxis.Min)
                {
                    _mainYAxisMin = Properties.MainYAxis.Min;
                }

                _chartCanvasMovementStartingLeft = leftPos;
                _chartCanvasMovementStartingTop = topPos;

                RedrawChart();

                // Only horizontal movement is reported, as a pixel distance that matches
                // MoveHorizontally's parameter.
                if (horizontalDistance != 0)
                {
                    HorizontalPositionChanged?.Invoke(horizontalDistance);
                    XValuesChanged?.Invoke(_xMin, _xRange);
                }

                return;
            }

            if (_chartCanvasRightMouseButtonPressed)
            {
                _chartCanvas.Children.Remove(_measureRectangle);
                _chartCanvas.Children.Remove(_measureValuesLabel);

                // Sizes come from absolute offsets, and the top-left corner depends on the drag
                // direction. A press at (100,50) dragged to (60,80) gives left 60, width 40, top
                // 50 and height 30.
                double yChange = topPos - _chartCanvasMovementStartingTop;
                double xChange = leftPos - _chartCanvasMovementStartingLeft;

                double measureRectangleHeight = Math.Abs(yChange);
                double measureRectangleWidth = Math.Abs(xChange);

                _measureRectangle = new()
                {
                    Height = measureRectangleHeight,
                    Width = measureRectangleWidth,
                    Fill = new SolidColorBrush(Colors.DeepSkyBlue),
                    Opacity = 0.3
                };

                Canvas.SetLeft(_measureRectangle, xChange > 0 ? _chartCanvasMovementStartingLeft : _chartCanvasMovementStartingLeft - measureRectangleWidth);
                Canvas.SetTop(_measureRectangle, yChange > 0 ? _chartCanvasMovementStartingTop : _chartCanvasMovementStartingTop - measureRectangleHeight);

                _chartCanvas.Children.Add(_measureRectangle);

                // Because GetY falls as the pixel value grows, dragging upward gives a positive y
                // difference.
                double x1 = GetX((int)_chartCanvasMovementStartingLeft);
                double y1 = GetY((int)_chartCanvasMovementStartingTop);
                double x2 = GetX((int)leftPos);
                double y2 = GetY((int)topPos);

                double measureX = x2 - x1;
                double measureY = y2 - y1;

                string labelText = string.Empty;

                if (Properties.ChartLines.Any(x => x.YAxisNumber != 1))
                {
                    // The right-hand value is read from axis number 2, which must be a key of
                    // _additionalYAxes.
                    var measureY1 = GetY(2, (int)_chartCanvasMovementStartingTop);
                    var measureY2 = GetY(2, (int)topPos);

                    var measureY12 = measureY2 - measureY1;

                    labelText = $"delta x: {measureX:F1}, y (left): {measureY:F1} y (right): {measureY12:F1}";
                }
                else
                {
                    labelText = $"delta x: {measureX:F1}, y: {measureY:F1}";
                }
                // Placed 20 px right and 10 px below the pointer, not centred, at font size 16.
                _measureValuesLabel = AddText(_chartCanvas, leftPos + 20, topPos + 10, labelText, false, this.Foreground, false, 16);

                return;
            }

            // Draws full-width and full-height lines through the pointer and a label with its
            // values rounded to whole numbers; the right-hand value again comes from axis 2.
            if (EnableCross)
            {
                _chartCanvas.Children.Remove(_crossVerticalLine);
                _chartCanvas.Children.Remove(_crossHorizontalLine);
                _chartCanvas.Children.Remove(_crossValuesLabel);

                _crossVerticalLine = DrawLine(_chartCanvas, (int)leftPos, 0, (int)leftPos, (int)_chartCanvas.Height, stroke: this.Foreground, strokeThickness: 1);
                _crossHorizontalLine = DrawLine(_chartCanvas, 0, (int)topPos, (int)_chartCanvas.Width, (int)topPos, stroke: this.Foreground, strokeThickness: 1);

                double xPos = GetX((int)leftPos);
                double yPos = GetY((int)topPos);

                string labelText = string.Empty;
                if (Properties.ChartLines.Any(x => x.YAxisNumber != 1))
                {
                    var yPos2 = GetY(2, (int)topPos);
                    labelText = $"x: {xPos:F0}, y (left): {yPos:F0} y (right): {yPos2:F0}";
                }
                else
                {
                    labelText = $"x: {xPos:F0}, y: {yPos:F0}";
                }

                _crossValuesLabel = AddText(_chartCanvas, leftPos + 20, topPos + 10, labelText, false, this.Foreground, false, 16);
            }
        }

        private double GetTextBlockWidth(TextBlock textBlock)
        {
            return GetTextBlockWidth(textBlock.Text, textBlock.FontWeight);
        }

        /// <summary>
        /// Measures a standalone TextBlock with unlimited space at its default font size; Arrange
        /// is called so ActualWidth has a value.
        /// </summary>
        private double GetTextBlockWidth(string text, FontWeight fontWeight)
        {
            var tb = new TextBlock
            {
                Text = text,
                FontWeight = fontWeight
            };
            tb.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            tb.Arrange(new Rect(tb.DesiredSize));
            return tb.ActualWidth;
        }

        private double GetTextBlockHeight(string text, FontWeight fontWeight)
        {
            var tb = new TextBlock
            {
                Text = text,
                FontWeight = fontWeight
            };
            tb.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            tb.Arrange(new Rect(tb.DesiredSize));
            return tb.ActualHeight;
        }

        /// <summary>
        /// Values over 99 become whole numbers, others keep one decimal.
        /// </summary>
        private double GetRoundedValue(double value)
        {
            if (value > 99)
            {
                return Math.Round(value);
            }

            return Math.Round(value, 1);
        }

        /// <summary>
        /// Any resize rebuilds from scratch, which resets zoom and pan to scale 1 and drops lines
        /// added outside Properties.ChartLines.
        /// </summary>
        private void outerCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (Properties != null)
            {
                DrawChartArea();
            }
        }

        /// <summary>
        /// Wraps an Action as an ICommand. CanExecute always returns true, CanExecuteChanged is
        /// never raised here, and Execute ignores its parameter.
        /// </summary>
        public class Command : ICommand
        {
            private Action _action;

            public Command(Action action)
            {
                _action = action;
            }

            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                _action();
            }
        }
    }
}
