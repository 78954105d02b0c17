/*
 * Sets up a demo window for the chart, gauge, slider, indicators and pagination controls once
 * components are loaded. The gauge's look is set before DrawGauge is called, and its second needle
 * is set after. The slider handler pushes one rounded value to the gauge and both indicators. The
 * pagination's command writes the requested page back to CurrentPage.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Wpf.Controls.Example;

public partial class MainWindow : Window
{
    public MainWindow()
    {
        // This must run first, because it creates the named elements that the lines below use.
        InitializeComponent();

        // The chart draws itself on its first layout, once Properties is set.
        chart.Properties = new ChartProperties
        {
            Title = "Engine test",
            XAxisLegend = "Time [s]",
            XMin = 0,
            XMax = 100,
            YAxes = [new(1, 0, 100), new(2, 0, 10)],
            ChartLines =
            [
                new() { Name = "Torque", Color = Colors.SteelBlue, ChartPoints = new([new(0d, 20d), new(25d, 45d), new(50d, 35d), new(75d, 70d), new(100d, 60d)]) },
                new() { Name = "Limit", Color = Colors.Gray, LineDashPattern = [4, 2], ChartPoints = new([new(0d, 80d), new(100d, 80d)]) },
                new() { Name = "Pressure", Color = Colors.OrangeRed, YAxisNumber = 2, ChartPoints = new([new(0d, 2d), new(50d, 6d), new(100d, 4d)]) }
            ],
            Markers = [new() { Point = new(50d, 35d), Color = Colors.Green }],
            EnableMeasurement = true
        };

        // Value, EnableNeedle2 and Needle2Value may be set before or after DrawGauge.
        gauge.Properties.BackgroundColor = Colors.Black;
        gauge.Properties.TicksColor = Colors.White;
        gauge.Properties.ScaleColor = Colors.White;
        gauge.Properties.NeedleColor = Colors.Red;
        gauge.Properties.Needle2Color = Colors.Yellow;
        gauge.Properties.MainLabel = "RPM";
        gauge.Properties.Units = "1/min";
        gauge.Properties.ScaleValueDevider = 1000;
        gauge.DrawGauge();
        gauge.Needle2Value = 6000;
        gauge.EnableNeedle2 = true;
        // The slider sets Value on the gauge and both indicators.
        slider.Value = 2500;

        // The pagination only moves when its command sets CurrentPage.
        pagination.PageCommand = new PageCommand(page => pagination.CurrentPage = page);
    }

    private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        // Math.Round uses banker's rounding, so 2500.6 becomes 2501 and 2500.5 becomes 2500, and
        // all three controls get the same whole number.
        decimal value = (decimal)Math.Round(e.NewValue);
        gauge.Value = value;
        valueBarIndicator.Value = value;
        valueIndicator.Value = value;
    }

    /// <summary>
    /// Always executable, so CanExecuteChanged never needs to fire and its handlers are ignored.
    /// The parameter must be a boxed int, or the cast in Execute throws.
    /// </summary>
    private class PageCommand(Action<int> action) : ICommand
    {
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => action((int)parameter);
    }
}
