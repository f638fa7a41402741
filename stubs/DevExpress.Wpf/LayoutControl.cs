// Stand-in for DevExpress.Xpf.LayoutControl (DevExpress WPF, not served here): LayoutControl,
// LayoutGroup and LayoutItem as plain WPF panels, group boxes and labelled rows.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.LayoutControl
{
    public enum LayoutGroupView
    {
        Group,
        GroupBox
    }

    /// <summary>
    /// Lays its children out in a row of equal widths (Horizontal) or stacked (Vertical).
    /// </summary>
    public class LayoutControl : Panel
    {
        public Orientation Orientation { get; set; } = Orientation.Horizontal;

        protected override Size MeasureOverride(Size availableSize)
        {
            int count = Math.Max(1, InternalChildren.Count);
            double width = 0, height = 0;
            foreach (UIElement child in InternalChildren)
            {
                if (Orientation == Orientation.Horizontal)
                {
                    child.Measure(new Size(availableSize.Width / count, availableSize.Height));
                    width += child.DesiredSize.Width;
                    height = Math.Max(height, child.DesiredSize.Height);
                }
                else
                {
                    child.Measure(new Size(availableSize.Width, double.PositiveInfinity));
                    width = Math.Max(width, child.DesiredSize.Width);
                    height += child.DesiredSize.Height;
                }
            }
            return new Size(width, height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double offset = 0;
            double share = finalSize.Width / Math.Max(1, InternalChildren.Count);
            foreach (UIElement child in InternalChildren)
            {
                if (Orientation == Orientation.Horizontal)
                {
                    child.Arrange(new Rect(offset, 0, share, finalSize.Height));
                    offset += share;
                }
                else
                {
                    child.Arrange(new Rect(0, offset, finalSize.Width, child.DesiredSize.Height));
                    offset += child.DesiredSize.Height;
                }
            }
            return finalSize;
        }
    }

    /// <summary>A group box (View GroupBox) or a bare frame around a LayoutControl panel.</summary>
    [ContentProperty(nameof(Children))]
    public class LayoutGroup : GroupBox
    {
        private readonly LayoutControl panel = new LayoutControl();
        private LayoutGroupView view;

        public LayoutGroup()
        {
            Content = panel;
            View = LayoutGroupView.Group;
        }

        public UIElementCollection Children => panel.Children;

        public Orientation Orientation
        {
            get => panel.Orientation;
            set => panel.Orientation = value;
        }

        public LayoutGroupView View
        {
            get => view;
            set
            {
                view = value;
                BorderThickness = new Thickness(value == LayoutGroupView.GroupBox ? 1 : 0);
            }
        }
    }

    /// <summary>A row with its label on the left and its content on the right.</summary>
    [ContentProperty(nameof(Content))]
    public class LayoutItem : DockPanel
    {
        private readonly TextBlock label = new TextBlock { MinWidth = 110, Margin = new Thickness(0, 2, 6, 2) };
        private UIElement content;

        public LayoutItem()
        {
            SetDock(label, Dock.Left);
            Children.Add(label);
        }

        public object Label
        {
            get => label.Text;
            set => label.Text = value?.ToString();
        }

        public UIElement Content
        {
            get => content;
            set
            {
                if (content != null)
                {
                    Children.Remove(content);
                }
                content = value;
                if (value != null)
                {
                    Children.Add(value);
                }
            }
        }
    }
}
