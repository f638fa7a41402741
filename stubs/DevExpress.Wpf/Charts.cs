// Stand-in for DevExpress.Xpf.Charts (DevExpress WPF, not served here): ChartControl with its
// diagram, series, points and legends as plain objects that the program fills; it draws no chart.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Charts
{
    /// <summary>Holds one diagram (its content) and the legends; there is no renderer.</summary>
    [ContentProperty(nameof(Diagram))]
    public class ChartControl : Control
    {
        public Diagram Diagram { get; set; }
        public Legend Legend { get; set; }
        public Collection<Legend> Legends { get; } = new Collection<Legend>();
    }

    [ContentProperty(nameof(Series))]
    public abstract class Diagram : DependencyObject
    {
        public Collection<Series> Series { get; } = new Collection<Series>();
    }

    public class XYDiagram2D : Diagram
    {
    }

    public class SimpleDiagram2D : Diagram
    {
    }

    [ContentProperty(nameof(Points))]
    public abstract class Series : DependencyObject
    {
        public string DisplayName { get; set; }
        public Collection<SeriesPoint> Points { get; } = new Collection<SeriesPoint>();
    }

    public class BarSideBySideSeries2D : Series
    {
    }

    public class LineStepSeries2D : Series
    {
    }

    public class PieSeries2D : Series
    {
    }

    public class SeriesPoint : DependencyObject
    {
        public SeriesPoint()
        {
        }

        public SeriesPoint(string argument, double value)
        {
            Argument = argument;
            Value = value;
        }

        public string Argument { get; set; }
        public double Value { get; set; }
        public Brush Brush { get; set; }
    }

    [ContentProperty(nameof(CustomItems))]
    public class Legend : DependencyObject
    {
        public Collection<CustomLegendItem> CustomItems { get; } = new Collection<CustomLegendItem>();
    }

    public class CustomLegendItem : DependencyObject
    {
        public string Text { get; set; }
        public Brush MarkerBrush { get; set; }
    }
}
