/*
 * Draws a circular dial gauge on a canvas and turns one or two needles to match bound values.
 * DrawGauge must run first: it derives the centre, radii and angle step from Properties and
 * outerCanvas.Width, paints the static ring, ticks and labels on outerCanvas, then builds an inner
 * canvas with the needles, knob and value text and applies the current values to them. The Value,
 * Needle2Value and EnableNeedle2 callbacks reach SetValue, SetNeelde2Value and
 * SetNeedle2Visibility, and skip the update until DrawGauge has created the needles. Positions use
 * maths angles (counter-clockwise from the right, with screen Y flipped), while the needles turn
 * by a clockwise RotateTransform, and GetNeedleAngle converts between the two. The settings button
 * appears on hover and runs OpenSettingsCommand with Number.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Wpf.Controls
{
    /// <summary>
    /// Interaction logic for Gauge.xaml
    /// </summary>
    public partial class Gauge : UserControl
    {
        /// <summary>
        /// Read by DrawGauge and again on each needle update, but the geometry fields below are
        /// refreshed only when DrawGauge runs, so scale changes need a redraw. It is a plain
        /// property with no change notification.
        /// </summary>
        public GaugeProperties Properties { get; set; } = new GaugeProperties();

        /// <summary>
        /// Only loads the XAML; nothing is drawn until DrawGauge is called, and the needle
        /// callbacks stay inactive until then.
        /// </summary>
        public Gauge()
        {
            InitializeComponent();
        }

        #region Dependency Properties

        /// <summary>
        /// Has no change callback: it is drawn only when DrawGauge runs with ShowNumber set, and it
        /// is the parameter passed to OpenSettingsCommand.
        /// </summary>
        public int Number
        {
            get => (int)GetValue(NumberProperty);
            set => SetValue(NumberProperty, value);
        }

        public static readonly DependencyProperty NumberProperty =
            DependencyProperty.Register(nameof(Number), typeof(int), typeof(Gauge), new PropertyMetadata(0));


        public bool ShowNumber
        {
            get => (bool)GetValue(ShowNumberProperty);
            set => SetValue(ShowNumberProperty, value);
        }

        public static readonly DependencyProperty ShowNumberProperty =
            DependencyProperty.Register(nameof(ShowNumber), typeof(bool), typeof(Gauge), new PropertyMetadata(false));


        /// <summary>
        /// Gates only the hover handlers; when false they leave setupButton's visibility as it
        /// already is.
        /// </summary>
        public bool EnableSettingsButton
        {
            get => (bool)GetValue(EnableSettingsButtonProperty);
            set => SetValue(EnableSettingsButtonProperty, value);
        }

        public static readonly DependencyProperty EnableSettingsButtonProperty =
            DependencyProperty.Register(nameof(EnableSettingsButton), typeof(bool), typeof(Gauge), new PropertyMetadata(true));

        /// <summary>
        /// Shown as an integer, because SetValue truncates toward zero: 12.7 and 12.2 both show 12
        /// and point the needle at 12. A value outside the int range makes that cast throw
        /// OverflowException.
        /// </summary>
        public decimal Value
        {
            get => (decimal)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(decimal), typeof(Gauge), new PropertyMetadata(decimal.Zero, OnValueChanged));

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var gauge = d as Gauge;
            // The needle and value text are created by DrawGauge, which applies a Value set
            // before it.
            if (gauge._needle != null)
            {
                gauge.SetValue((decimal)e.NewValue);
            }
        }


        public bool EnableNeedle2
        {
            get => (bool)GetValue(EnableNeedle2Property);
            set => SetValue(EnableNeedle2Property, value);
        }

        public static readonly DependencyProperty EnableNeedle2Property =
            DependencyProperty.Register(nameof(EnableNeedle2), typeof(bool), typeof(Gauge), new PropertyMetadata(false, OnEnableNeedle2Changed));

        private static void OnEnableNeedle2Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var gauge = d as Gauge;
            // _needle2 exists only after DrawGauge, which applies EnableNeedle2 then. Hidden keeps
            // the needle in the layout but not drawn.
            if (gauge._needle2 == null)
            {
                return;
            }
            gauge.SetNeedle2Visibility((bool)e.NewValue);
            // A Needle2Value set while the needle was disabled is applied now.
            if ((bool)e.NewValue)
            {
                gauge.SetNeelde2Value(gauge.Needle2Value);
            }
        }

        /// <summary>
        /// Requires DrawGauge to have run, since _needle2 is created there.
        /// </summary>
        public void SetNeedle2Visibility(bool isVisible)
        {
            _needle2.Visibility = isVisible ? Visibility.Visible : Visibility.Hidden;
        }
        #endregion

        #region Needle2

        /// <summary>
        /// Clamped to MinValue..MaxValue and truncated to int before it moves needle 2; unlike
        /// Value, it has no text display.
        /// </summary>
        public decimal Needle2Value
        {
            get => (decimal)GetValue(Needle2ValueProperty);
            set => SetValue(Needle2ValueProperty, value);
        }

        public static readonly DependencyProperty Needle2ValueProperty =
            DependencyProperty.Register(nameof(Needle2Value), typeof(decimal), typeof(Gauge), new PropertyMetadata(decimal.Zero, OnNeedle2ValueChanged));

        private static void OnNeedle2ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var gauge = d as Gauge;
            // A change made while needle 2 is disabled, or before DrawGauge, is applied when the
            // needle is enabled or drawn.
            if (gauge.EnableNeedle2 && gauge._needle2 != null)
            {
                gauge.SetNeelde2Value((decimal)e.NewValue);
            }
        }
        #endregion

        /// <summary>
        /// Has no default value, so it is null until set or bound, and setupButton_Click then does
        /// nothing.
        /// </summary>
        public ICommand OpenSettingsCommand
        {
            get => (ICommand)GetValue(OpenSettingsCommandProperty);
            set => SetValue(OpenSettingsCommandProperty, value);
        }

        public static readonly DependencyProperty OpenSettingsCommandProperty =
            DependencyProperty.Register(nameof(OpenSettingsCommand), typeof(ICommand), typeof(Gauge));


        /// <summary>
        /// Scale geometry computed by DrawGauge and reused by the draw and update methods; lengths
        /// are canvas pixels and angles are degrees.
        /// </summary>
        private double _outerRingDiameter;
        private double _majorTicksRadius;
        private double _minorTicksRadius;
        private double _centerX;
        private double _centerY;
        private double _majorTicksLabelsRadius;
        /// <summary>
        /// Degrees between neighbouring major ticks; also the span that the minor ticks subdivide.
        /// </summary>
        private double _majorTicksAngleInterval;
        /// <summary>
        /// Maths-convention angle of MinValue; ticks and labels step clockwise from it by
        /// decreasing the angle.
        /// </summary>
        private int _majorTicksStartAngle;
        /// <summary>
        /// MaxValue - MinValue; GetNeedleAngle divides by it.
        /// </summary>
        private int _scaleRange;

        /// <summary>
        /// Holds the moving parts (needles, knob, value text) above the static scale on
        /// outerCanvas; each DrawGauge creates a new one.
        /// </summary>
        Canvas _innerCanvas;

        private double _needleKnobDiameter;
        private TextBlock _valueTextBlock;

        #region Needle
        /// <summary>
        /// Shared by both needles: DrawNeedle2 and DrawNeedle both set it, and the non-animated
        /// updates use it for the rotation pivot.
        /// </summary>
        private float _needleWidth;

        /// <summary>
        /// The transform the main needle's animations act on; its pivot is (0, _needleWidth / 2),
        /// the middle of the needle's base.
        /// </summary>
        private RotateTransform _needleRotateTransform;
        private Path _needle;
        /// <summary>
        /// Last target angle of the main needle, in the clockwise RotateTransform convention.
        /// </summary>
        private double _previousNeedleAngle;
        private Duration _needleAnimationDuration;
        #endregion

        #region Needle 2

        private RotateTransform _needle2RotateTransform;
        Path _needle2;
        /// <summary>
        /// Used as the From of each needle 2 animation, so an interrupted animation restarts from
        /// the last target rather than from where the needle had got to.
        /// </summary>
        private double _previousNeedle2Angle;
        private Duration _needle2AnimationDuration;
        #endregion

        /// <summary>
        /// Rebuilds the whole gauge: Clear drops the old scale, inner canvas and needles, so it can
        /// be called again after Properties change. Sizes come from outerCanvas.Width, not
        /// ActualWidth, so the canvas needs an explicit Width; Height is read by the value text and
        /// DrawCross.
        /// </summary>
        public void DrawGauge()
        {
            outerCanvas.Children.Clear();
            outerCanvas.Background = new SolidColorBrush(Properties.BackgroundColor);
            // Leaves a 10-pixel margin on each side; a 300-wide canvas gives a 280 ring diameter,
            // a 140 radius, ticks ending at radius 130 and a 14-pixel knob.
            _outerRingDiameter = outerCanvas.Width - 20;

            var outerRingRadius = _outerRingDiameter / 2;
            _majorTicksRadius = outerRingRadius - 10;
            _minorTicksRadius = _majorTicksRadius;
            _needleKnobDiameter = _outerRingDiameter * 0.05;
            _centerX = outerCanvas.Width / 2;
            // Both centre coordinates come from Width, so the dial is centred in a Width-by-Width
            // square at the top of the canvas.
            _centerY = outerCanvas.Width / 2;
            // The double cast keeps the fraction: a 270 sweep with 9 major ticks gives 270 / 8 =
            // 33.75 degrees, since N ticks leave N - 1 gaps.
            _majorTicksAngleInterval = (double)Properties.SweepAngle / (Properties.NumberOfMajorTicks - 1);
            // Centres the unused gap at the bottom: with SweepAngle 270 the start is 270 - 45 =
            // 225 (lower left) and the end 225 - 270 = -45 (lower right). The division is integer,
            // so an odd gap loses half a degree.
            _majorTicksStartAngle = 270 - ((360 - Properties.SweepAngle) / 2);
            _scaleRange = Properties.MaxValue - Properties.MinValue;

            // The static scale goes on outerCanvas first; the inner canvas added after it is drawn
            // on top.
            DrawOuterRing();

            DrawMajorTicks();
            DrawMinorTicks();
            DrawMajorLabels();
            DrawMainLabel();
            DrawUnits();

            _innerCanvas = new Canvas { Width = outerCanvas.Width, Height = outerCanvas.Height };
            outerCanvas.Children.Add(_innerCanvas);

            // Needle 2 is added first so the main needle, then its knob, then the value text are
            // drawn over it.
            DrawNeedle2();
            DrawNeedle();
            // Creates the text block showing 0; the real value is applied just below.
            DrawValue(0);

            // The new needles start at MinValue, so the current values are applied again.
            SetValue(Value);
            // Needle 2 is created Hidden, so it is shown here only when enabled and otherwise
            // stays hidden.
            if (EnableNeedle2)
            {
                SetNeedle2Visibility(true);
                SetNeelde2Value(Needle2Value);
            }

            if (ShowNumber)
            {
                // Drawn on outerCanvas in the default font, 8 pixels from the top-left corner.
                DrawText(Number.ToString(), 8, 8);
            }


        }

        /// <summary>
        /// Shares its name with DependencyObject.SetValue but takes one argument; it moves the
        /// needle and text without changing the Value property. Both get the truncated int, but
        /// only the needle is clamped, so with MaxValue 100 a value of 150 pins the needle at 100
        /// while the text shows 150.
        /// </summary>
        public void SetValue(decimal value)
        {
            
            UpdateNeedle((int)value);
            UpdateValue((int)value);
            
        }

        /// <summary>
        /// Truncates to int and turns needle 2 without touching its visibility, so a hidden needle
        /// turns but stays unseen.
        /// </summary>
        public void SetNeelde2Value(decimal value)
        {
            UpdateNeedle2((int)value);
        }


        private void UpdateValue(int value)
        {
            _valueTextBlock.Text = value.ToString();
        }

        /// <summary>
        /// Sizes the value text for the widest expected number: a hidden bold block holding
        /// MaxValue is measured, and the visible block gets that width with right alignment, so the
        /// digits stay anchored on the right as the value changes while the block stays centred.
        /// Its vertical centre is ValuePosition times the canvas Height.
        /// </summary>
        private void DrawValue(int value)
        {
            int valueFontSize = Properties.ValueFontSize;

            // Create hidden Textblock with MaxValue to calculate its width
            var tempTextblock = new TextBlock
            {
                Text = Properties.MaxValue.ToString(),
                FontSize = valueFontSize,
                FontWeight = FontWeights.Bold
            };
            // Measure with unlimited space followed by Arrange fills ActualWidth and ActualHeight
            // on a block that is never added to the visual tree.
            tempTextblock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            tempTextblock.Arrange(new Rect(tempTextblock.DesiredSize));


            _valueTextBlock = new TextBlock
            {
                Text = value.ToString(),
                Width = tempTextblock.ActualWidth,
                FontSize = valueFontSize,
                FontWeight = FontWeights.Bold,
                Foreground = new SolidColorBrush(Properties.ScaleColor),
                TextAlignment = TextAlignment.Right
            };

            Canvas.SetTop(_valueTextBlock, outerCanvas.Height * Properties.ValuePosition - tempTextblock.ActualHeight / 2);
            Canvas.SetLeft(_valueTextBlock, _centerX - tempTextblock.ActualWidth / 2);

            _innerCanvas.Children.Add(_valueTextBlock);

        }

        /// <summary>
        /// Centres MainLabel horizontally on the dial; its vertical centre is MainLabelPosition
        /// times the ring diameter, unlike the value text, which uses the canvas Height. The first
        /// block is only measured; the second, in the scale colour, is the one shown.
        /// </summary>
        private void DrawMainLabel()
        {
            //// Create hidden Textblock to calculate its width

            int mainLabelFontSize = Properties.MainLabelFontSize;

            TextBlock mainLabel = new()
            {
                Text = Properties.MainLabel,
                FontSize = mainLabelFontSize,
                FontWeight = FontWeights.Bold,
            };
            mainLabel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            mainLabel.Arrange(new Rect(mainLabel.DesiredSize));

            var mainLabelTextBlock = new TextBlock
            {
                Text = Properties.MainLabel,
                FontSize = mainLabelFontSize,
                FontWeight = FontWeights.Bold,
                Foreground = new SolidColorBrush(Properties.ScaleColor)
            };


            Canvas.SetTop(mainLabelTextBlock, _outerRingDiameter * Properties.MainLabelPosition - mainLabel.ActualHeight / 2);
            Canvas.SetLeft(mainLabelTextBlock, _centerX - mainLabel.ActualWidth / 2);

            outerCanvas.Children.Add(mainLabelTextBlock);

        }

        /// <summary>
        /// Measures and centres the units text the same way as DrawMainLabel, at UnitsPosition
        /// times the ring diameter.
        /// </summary>
        private void DrawUnits()
        {
            //// Create hidden Textblock to calculate its width

            int unitsFontSize = Properties.UnitsFontSize;

            // With a divider above 1 the scale labels are divided down, so the units say so: units
            // rpm with divider 1000 give "rpm x 1000".
            string units =
                Properties.ScaleValueDevider > 1 ?
                    $"{Properties.Units} x {Properties.ScaleValueDevider}" : Properties.Units;

            TextBlock tempTextblock = new()
            {
                Text = units,
                FontSize = unitsFontSize,
                FontWeight = FontWeights.Bold,
            };
            tempTextblock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            tempTextblock.Arrange(new Rect(tempTextblock.DesiredSize));

            var unitsTextBlock = new TextBlock
            {
                Text = units,
                FontSize = unitsFontSize,
                FontWeight = FontWeights.Bold,
                Foreground = new SolidColorBrush(Properties.ScaleColor)
            };


            Canvas.SetTop(unitsTextBlock, _outerRingDiameter * Properties.UnitsPosition - tempTextblock.ActualHeight / 2);
            Canvas.SetLeft(unitsTextBlock, _centerX - tempTextblock.ActualWidth / 2);

            outerCanvas.Children.Add(unitsTextBlock);

        }

        /// <summary>
        /// Builds the main needle pointing along +X from its pivot and rotates it to the MinValue
        /// angle; DrawGauge then moves it to the current Value.
        /// </summary>
        private void DrawNeedle()
        {
            _needleWidth = Properties.NeedleWidth;
            // 98 percent of the tick radius keeps the tip just inside the outer ends of the ticks.
            double needleLength = _majorTicksRadius * 0.98;
            double angle = GetNeedleAngle(Properties.MinValue);
            _previousNeedleAngle = angle;
            // Pivot (0, _needleWidth / 2) is the middle of the needle's base; the SetTop and
            // SetLeft below put that point on the gauge centre.
            _needleRotateTransform = new RotateTransform(angle, 0, _needleWidth / 2);
            _needleAnimationDuration = new Duration(TimeSpan.FromMilliseconds(Properties.NeedleAnimationDuration));
            // ציור מחט בצורת משולש
            _needle = new Path
            {

                Data = new PathGeometry
                {
                    Figures = new PathFigureCollection
                    {
                        new PathFigure
                        {
                            // Outline: full width for the first 40 percent of the length, then
                            // narrowing to a flat tip spanning 35 to 65 percent of the width.
                            StartPoint = new Point(0,0),
                            Segments = new PathSegmentCollection
                            {
                                new LineSegment(new Point(needleLength * 0.40, 0), true),
                                new LineSegment(new Point(needleLength, _needleWidth * 0.35), true),
                                new LineSegment(new Point(needleLength, _needleWidth*0.65), true),
                                new LineSegment(new Point(needleLength * 0.40, _needleWidth), true),
                                new LineSegment(new Point(0, _needleWidth), true),
                                new LineSegment(new Point(0,0), true)
                            }
                        }
                    }
                },
                Fill = new SolidColorBrush(Properties.NeedleColor),
                Stroke = new SolidColorBrush(Properties.NeedleColor),
                StrokeThickness = 2,
                RenderTransform = _needleRotateTransform
            };

            Canvas.SetTop(_needle, _centerY - (_needleWidth / 2));
            Canvas.SetLeft(_needle, _centerX);

            _innerCanvas.Children.Add(_needle);

            // Added after the needle and filled with the background colour, so it covers the
            // needle's pivot end; its diameter is 5 percent of the ring diameter.
            var needleKnob = new Ellipse { Width = _needleKnobDiameter, Height = _needleKnobDiameter};
            needleKnob.Fill = new SolidColorBrush(Properties.BackgroundColor);
            needleKnob.Stroke = new SolidColorBrush(Properties.TicksColor);
            needleKnob.StrokeThickness = 2;

            Canvas.SetTop(needleKnob, _centerY - _needleKnobDiameter / 2);
            Canvas.SetLeft(needleKnob, _centerX - _needleKnobDiameter / 2);

            _innerCanvas.Children.Add(needleKnob);
        }

        /// <summary>
        /// Same shape, pivot and start angle as the main needle, in Needle2Color and created
        /// Hidden; it has no knob of its own and sits under the main needle's knob.
        /// </summary>
        private void DrawNeedle2()
        {
            // Sets the shared width as well, so both needles use the same NeedleWidth.
            _needleWidth = Properties.NeedleWidth;
            double needle2Length = _majorTicksRadius * 0.98;
            double angle = GetNeedleAngle(Properties.MinValue);
            _previousNeedle2Angle = angle;
            _needle2AnimationDuration = new Duration(TimeSpan.FromMilliseconds(Properties.NeedleAnimationDuration));
            _needle2RotateTransform = new RotateTransform(angle, 0, _needleWidth / 2);
            // ציור needle2 בצורת משולש
            _needle2 = new Path
            {
                Visibility = Visibility.Hidden,
                Data = new PathGeometry
                {
                    Figures = new PathFigureCollection
                    {
                        new PathFigure
                        {
                            StartPoint = new Point(0,0),
                            Segments = new PathSegmentCollection
                            {
                                new LineSegment(new Point(needle2Length * 0.40,0), true),
                                new LineSegment(new Point(needle2Length, _needleWidth*0.35), true),
                                new LineSegment(new Point(needle2Length, _needleWidth*0.65) , true),
                                new LineSegment(new Point(needle2Length * 0.40, _needleWidth), true),
                                new LineSegment(new Point(0, _needleWidth), true),
                                new LineSegment(new Point(0,0), true)
                            }
                        }
                    }
                },
                Fill = new SolidColorBrush(Properties.Needle2Color),
                Stroke = new SolidColorBrush(Properties.Needle2Color),
                StrokeThickness = 2,
                RenderTransform = _needle2RotateTransform
            };

            Canvas.SetTop(_needle2, _centerY - (_needleWidth / 2));
            Canvas.SetLeft(_needle2, _centerX);

            _innerCanvas.Children.Add(_needle2);
        }

        /// <summary>
        /// Clamps to MaxValue, then to MinValue, before converting to an angle, so out-of-range
        /// values pin the needle at either end of the sweep.
        /// </summary>
        private void UpdateNeedle(decimal value)
        {
            
            value = decimal.Min(value, Properties.MaxValue);

            double angle = GetNeedleAngle(double.Max((double)value, Properties.MinValue));
            if (Properties.UseNeedleAnimation)
            {
                // No From is given, so each animation starts at the current animated angle;
                // SnapshotAndReplace takes over a running animation from where it is, keeping
                // quick successive updates smooth.
                var animation = new DoubleAnimation(angle, _needleAnimationDuration);
                _needleRotateTransform.BeginAnimation(RotateTransform.AngleProperty, animation, HandoffBehavior.SnapshotAndReplace);
            }
            else
            {
                // Without animation, a new transform with the same pivot takes the needle straight
                // to the angle.
                _needle.RenderTransform = new RotateTransform(angle, 0, _needleWidth / 2);
            }
            _previousNeedleAngle = angle;

        }

        /// <summary>
        /// Clamps to MinValue..MaxValue in double arithmetic, then converts to an angle like the
        /// main needle.
        /// </summary>
        private void UpdateNeedle2(double value)
        {
            value = double.Max(double.Min(value, Properties.MaxValue), Properties.MinValue);
            double angle = GetNeedleAngle(value);

            if (Properties.UseNeedleAnimation)
            {
                var animation = new DoubleAnimation(_previousNeedle2Angle, angle, _needle2AnimationDuration);
                // After the animation ends, the default HoldEnd fill keeps the transform at the
                // target angle.
                _needle2RotateTransform.BeginAnimation(RotateTransform.AngleProperty, animation);
                
            }
            else
            {
                // The field is replaced too, so a later animation runs on the transform that is
                // actually attached to the needle.
                _needle2RotateTransform = new RotateTransform(angle, 0, _needleWidth / 2);
                _needle2.RenderTransform = _needle2RotateTransform;
            }
            _previousNeedle2Angle = angle;
        }

        /// <summary>
        /// Converts a scale value to a clockwise RotateTransform angle for a needle drawn along +X.
        /// MinValue maps to 360 - start, the clockwise form of the maths start angle, and each unit
        /// adds SweepAngle / _scaleRange degrees. With start 225, sweep 270 and a 0..100 scale, 0
        /// gives 135 (lower left), 50 gives 270 (straight up) and 100 gives 405, the same as 45
        /// (lower right).
        /// </summary>
        private double GetNeedleAngle(double value)
        {
            return 360 - _majorTicksStartAngle + ((value - Properties.MinValue) * Properties.SweepAngle / _scaleRange);
        }

        /// <summary>
        /// Draws grey horizontal and vertical lines through the middle of outerCanvas, using its
        /// Height for the horizontal one, which shows the canvas centre against the dial centre.
        /// </summary>
        private void DrawCross()
        {
            var hLineOnCenter = new Line
            {
                X1 = 0,
                X2 = outerCanvas.Width,
                Y1 = outerCanvas.Height / 2,
                Y2 = outerCanvas.Height / 2,
                Stroke = new SolidColorBrush(System.Windows.Media.Colors.Gray),
                StrokeThickness = 1
            };
            Canvas.SetTop(hLineOnCenter, 0);
            Canvas.SetLeft(hLineOnCenter, 0);

            outerCanvas.Children.Add(hLineOnCenter);

            var vLineOnCenter = new Line
            {
                X1 = outerCanvas.Width / 2,
                X2 = outerCanvas.Width / 2,
                Y1 = 0,
                Y2 = outerCanvas.Height,
                Stroke = new SolidColorBrush(System.Windows.Media.Colors.Gray),
                StrokeThickness = 1
            };
            Canvas.SetTop(vLineOnCenter, 0);
            Canvas.SetLeft(vLineOnCenter, 0);

            outerCanvas.Children.Add(vLineOnCenter);
        }

        /// <summary>
        /// Traces the ring as one arc on the ring radius from the MinValue end to the MaxValue end.
        /// Decreasing the maths angle moves clockwise on screen, hence the Clockwise sweep;
        /// IsLargeArc picks the longer of the two possible arcs once the sweep reaches 180 degrees,
        /// as with 270.
        /// </summary>
        private void DrawOuterRing()
        {
            // חישוב נקודות ההתחלה והסוף על היקף המעגל
            double outerRingRadius = _outerRingDiameter / 2;
            double startX = GetTranslateX(_majorTicksStartAngle, outerRingRadius) + _centerX;
            double startY = GetTranslateY(_majorTicksStartAngle, outerRingRadius) + _centerY;
            double endX = GetTranslateX(_majorTicksStartAngle - Properties.SweepAngle, outerRingRadius) + _centerX;
            double endY = GetTranslateY(_majorTicksStartAngle - Properties.SweepAngle, outerRingRadius) + _centerY;

            var path = new Path
            {
                Data = new PathGeometry
                {
                    Figures = new PathFigureCollection
                    {
                        new PathFigure
                        {
                            StartPoint =new Point(startX, startY),
                            Segments = new PathSegmentCollection
                            {
                                new ArcSegment
                                {
                                    Point = new Point(endX, endY),
                                    Size = new Size(outerRingRadius, outerRingRadius),
                                    SweepDirection = SweepDirection.Clockwise,
                                    IsLargeArc = Properties.SweepAngle >= 180
                                }
                            }
                        }
                    }

                },
                Stroke = new SolidColorBrush(Properties.TicksColor),
                StrokeThickness = 4
            };



            // הוספת המסלול לקנבס
            outerCanvas.Children.Add(path);
        }


        /// <summary>
        /// Places one label per major tick at ScalePosition times the tick radius, with values from
        /// MinValue to MaxValue divided by ScaleValueDevider; 0..8000 with divider 1000 and 9 ticks
        /// gives a step of 1 and labels 0 to 8.
        /// </summary>
        private void DrawMajorLabels()
        {
            _majorTicksLabelsRadius = _majorTicksRadius * Properties.ScalePosition;

            double majorTick = (double)_scaleRange / Properties.ScaleValueDevider / (Properties.NumberOfMajorTicks - 1);
            double currentNumber = (double)Properties.MinValue / Properties.ScaleValueDevider;
            for (int i = 0; i < Properties.NumberOfMajorTicks; i++)
            {
                double angle = _majorTicksStartAngle - (i * _majorTicksAngleInterval);
                // F0 rounds to whole numbers, so a fractional step shows rounded labels.
                var text = (currentNumber + i * majorTick).ToString("F0");

                int fontSize = Properties.ScaleFontSize;

                // Create hidden Textblock to calculate its width and height
                var tempTextblock = new TextBlock
                {
                    Text = text,
                    FontSize = fontSize,
                    FontWeight = FontWeights.Bold
                };
                tempTextblock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                tempTextblock.Arrange(new Rect(tempTextblock.DesiredSize));

                var label = new Label
                {
                    Content = text,
                    FontSize = fontSize,
                    FontWeight = FontWeights.Bold,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    Foreground = new SolidColorBrush(Properties.ScaleColor)
                };

                label.RenderTransform = new TranslateTransform(
                        GetTranslateX(angle, _majorTicksLabelsRadius),
                        GetTranslateY(angle, _majorTicksLabelsRadius));

                // Each label is first centred on the gauge centre using its measured size, then
                // its TranslateTransform moves it out along the tick's angle.
                Canvas.SetTop(label, _centerY - tempTextblock.ActualHeight / 2);
                Canvas.SetLeft(label, _centerX - tempTextblock.ActualWidth / 2);

                outerCanvas.Children.Add(label);

            }
        }

        /// <summary>
        /// Draws a grey circle at the label radius; it reads _majorTicksLabelsRadius, so
        /// DrawMajorLabels must have run first.
        /// </summary>
        private void DrawLabelsCenterCircle()
        {
            var circle = new Ellipse
            {
                Width = _majorTicksLabelsRadius * 2,
                Height = _majorTicksLabelsRadius * 2,
                Stroke = new SolidColorBrush(System.Windows.Media.Colors.Gray),
                StrokeThickness = 2
            };
            Canvas.SetTop(circle, _centerY - _majorTicksLabelsRadius);
            Canvas.SetLeft(circle, _centerX - _majorTicksLabelsRadius);

            outerCanvas.Children.Add(circle);
        }

        /// <summary>
        /// Tick i sits at start - i * interval, so the first is at the MinValue end and the last at
        /// start - SweepAngle.
        /// </summary>
        private void DrawMajorTicks()
        {
            for (int i = 0; i < Properties.NumberOfMajorTicks; i++)
            {
                double angle = _majorTicksStartAngle - (i * _majorTicksAngleInterval);
                DrawTick(angle, Properties.MajorTicksLength, Properties.MajorTicksWidth, _majorTicksRadius);
            }

        }

        /// <summary>
        /// Splits each major gap into NumberOfMinorTicks + 1 equal parts and draws a tick at each
        /// inner division, none on the major ticks. With a 33.75 interval and 4 minor ticks the
        /// spacing is 6.75, so from a 225 start the first gap gets ticks at 218.25, 211.5, 204.75
        /// and 198. Zero minor ticks draws nothing.
        /// </summary>
        private void DrawMinorTicks()
        {
            double minorTickAngle = _majorTicksAngleInterval / (Properties.NumberOfMinorTicks + 1);

            double firstMinorTickAngle = _majorTicksStartAngle - minorTickAngle;

            for (int i = 0; i < Properties.NumberOfMajorTicks - 1; i++)
            {
                for (int j = 0; j < Properties.NumberOfMinorTicks; j++)
                {
                    double angle = firstMinorTickAngle - (_majorTicksAngleInterval * i) - (minorTickAngle * j);
                    DrawTick(angle, Properties.MinorTicksLength, Properties.MinorTicksWidth, _minorTicksRadius);
                }
            }
        }

        /// <summary>
        /// Draws a bar whose outer end lies on outerRadius and which points inward toward the
        /// centre.
        /// </summary>
        private void DrawTick(double angle, double tickLength, double tickWidth, double outerRadius)
        {
            // The bar is laid along X, its length as Width and its thickness as Height, before
            // rotation.
            var tick = new Rectangle
            {
                Height = tickWidth,
                Width = tickLength
            };

            tick.Fill = new SolidColorBrush(Properties.TicksColor);
            // Turning by 180 - angle clockwise points the bar opposite to the outward direction,
            // and the translation moves its pivot out to the radius; with angle 0 the bar runs
            // leftward and ends at (outerRadius, 0) from the centre.
            tick.RenderTransform = new TransformGroup
            {
                Children = new TransformCollection
                {
                     new RotateTransform(180-angle, 0, tickWidth / 2),
                     new TranslateTransform(GetTranslateX(angle, outerRadius),GetTranslateY(angle, outerRadius))
                }
            };

            // Top is offset by half the thickness so the rotation pivot (0, tickWidth/2) lands on
            // the gauge centre.
            Canvas.SetTop(tick, _centerY - tickWidth / 2);
            Canvas.SetLeft(tick, _centerX);

            outerCanvas.Children.Add(tick);
        }

        /// <summary>
        /// Uses the default font; DrawGauge uses it for the Number in the corner.
        /// </summary>
        private void DrawText(string text, int top, int left)
        {
            var t = new TextBlock
            {
                Text = text,
                Foreground = new SolidColorBrush(Properties.ScaleColor)
            };
            Canvas.SetTop(t, top);
            Canvas.SetLeft(t, left);

            outerCanvas.Children.Add(t);
        }

        /// <summary>
        /// X offset of a maths-convention angle on a circle of the given radius.
        /// </summary>
        private double GetTranslateX(double angle, double radius)
        {
            return Math.Cos(AngleToRadians(angle)) * radius;

        }
        /// <summary>
        /// Y is negated because screen Y grows downward, so positive angles go up; 90 degrees at
        /// radius 100 gives (0, -100), above the centre.
        /// </summary>
        private double GetTranslateY(double angle, double radius)
        {
            return Math.Sin(AngleToRadians(angle)) * radius * -1;
        }

        private double AngleToRadians(double angle)
        {
            return Math.PI * angle / 180.0;
        }

        /// <summary>
        /// On pointer entry shows setupButton; the leave handler below collapses it, which also
        /// removes it from layout.
        /// </summary>
        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!EnableSettingsButton)
                return;

            setupButton.Visibility = Visibility.Visible;
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!EnableSettingsButton)
                return;

            setupButton.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Passes Number as the command parameter; CanExecute is not consulted, and a null command
        /// does nothing.
        /// </summary>
        private void setupButton_Click(object sender, RoutedEventArgs e)
        {
            OpenSettingsCommand?.Execute(Number);
        }
    }
}
