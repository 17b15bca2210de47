/*
 * Lets the pointer drag an element on a Canvas: pressing the left button records the pointer
 * position in the parent and the element's Canvas.Left and Top, captures the mouse and hooks
 * MouseMove and MouseUp; each move sets Left and Top to the start values plus the pointer's
 * offset, and release unhooks the move handler. The CanDragMove attached property, true by
 * default, is checked on the press and on every move.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Utils
{
    public class DragMoveHelper : DependencyObject
    {
        public static DependencyProperty CanDragMoveProperty = DependencyProperty.RegisterAttached("CanDragMove", typeof(bool), typeof(FrameworkElement), new PropertyMetadata(true));
        Point _dragStartPoint;
        double _startLeft;
        double _startTop;

        public DragMoveHelper(FrameworkElement element)
        {
            this.Element = element;
            element.MouseLeftButtonDown += Element_MouseLeftButtonDown;
        }

        public static void SetCanDragMove(FrameworkElement element, bool value)
        {
            element.SetCurrentValue(CanDragMoveProperty, value);
        }

        public static bool GetCanDragMove(FrameworkElement element)
        {
            return (bool)element.GetValue(CanDragMoveProperty);
        }

        /// <summary>
        /// 拖动目标元素
        /// </summary>
        public FrameworkElement Element { get; private set; }

        private void Element_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!GetCanDragMove(Element))
            {
                return;
            }

            _dragStartPoint = e.GetPosition((Element.Parent as UIElement));

            // An unset Canvas.Left or Top reads as NaN, which is treated as 0 so the offset
            // arithmetic stays defined.
            _startLeft = Canvas.GetLeft(Element);

            if (double.IsNaN(_startLeft))
            {
                _startLeft = 0;
            }

            _startTop = Canvas.GetTop(Element);

            if (double.IsNaN(_startTop))
            {
                _startTop = 0;
            }

            // Capture keeps move events arriving while the pointer is outside the element.
            e.MouseDevice.Capture(Element);
            // Removing before adding keeps one subscription per handler across repeated presses.
            Element.MouseMove -= Element_MouseMove;
            Element.MouseMove += Element_MouseMove;
            Element.MouseUp -= Element_MouseUp;
            Element.MouseUp += Element_MouseUp;
        }

        private void Element_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Element.ReleaseMouseCapture();
            Element.MouseMove -= Element_MouseMove;
        }

        private void Element_MouseMove(object sender, MouseEventArgs e)
        {
            if (!GetCanDragMove(Element))
            {
                return;
            }

            Point point = e.GetPosition((Element.Parent as UIElement));

            Vector v = point - _dragStartPoint;

            // Example: Left was 10 when the pointer was pressed at (100, 50); with the pointer at
            // (130, 40) Left becomes 40 and Top drops by 10.
            double x = _startLeft + v.X;
            double y = _startTop + v.Y;

            Element.SetCurrentValue(Canvas.LeftProperty, x);
            Element.SetCurrentValue(Canvas.TopProperty, y);
        }

    }
}
