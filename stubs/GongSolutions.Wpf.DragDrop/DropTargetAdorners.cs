// Stands in for GongSolutions.Wpf.DragDrop's DropTargetAdorners: the insertion line shown while dragging.
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
  public static class DropTargetAdorners
  {
    public static Type Insert => typeof(DropTargetInsertionAdorner);
  }

  internal class DropTargetInsertionAdorner : Adorner
  {
    private readonly DropInfo dropInfo;

    public DropTargetInsertionAdorner(UIElement adornedElement, DropInfo dropInfo) : base(adornedElement)
    {
      this.dropInfo = dropInfo;
      IsHitTestVisible = false;
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
      FrameworkElement container = dropInfo.Container;
      if (container == null)
        return;
      double x = dropInfo.Horizontal && dropInfo.After ? container.ActualWidth : 0;
      double y = !dropInfo.Horizontal && dropInfo.After ? container.ActualHeight : 0;
      Point end = dropInfo.Horizontal ? new Point(x, container.ActualHeight) : new Point(container.ActualWidth, y);
      drawingContext.DrawLine(new Pen(Brushes.Gray, 2), container.TranslatePoint(new Point(x, y), AdornedElement), container.TranslatePoint(end, AdornedElement));
    }
  }
}
