// Stands in for GongSolutions.Wpf.DragDrop's IDropTarget and IDropInfo: what a drop handler is told and answers.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace GongSolutions.Wpf.DragDrop
{
  public interface IDropTarget
  {
    void DragOver(IDropInfo dropInfo);

    void Drop(IDropInfo dropInfo);
  }

  public interface IDropInfo
  {
    object Data { get; }

    IEnumerable TargetCollection { get; }

    int InsertIndex { get; }

    Type DropTargetAdorner { get; set; }

    DragDropEffects Effects { get; set; }
  }

  internal class DropInfo : IDropInfo
  {
    public DropInfo(ItemsControl itemsControl, DragEventArgs e)
    {
      // A drag from outside, such as dropped files, gives null Data in this stub, where
      // GongSolutions hands over the raw IDataObject.
      Data = e.Data.GetDataPresent(DragDrop.DataFormat) ? e.Data.GetData(DragDrop.DataFormat) : null;
      TargetCollection = itemsControl.ItemsSource;
      InsertIndex = itemsControl.Items.Count;
      Container = ItemsControl.ContainerFromElement(itemsControl, (DependencyObject) e.OriginalSource) as FrameworkElement;
      if (Container == null)
        return;
      Panel panel = System.Windows.Media.VisualTreeHelper.GetParent(Container) as Panel;
      Orientation flow = panel is WrapPanel wrapPanel ? wrapPanel.Orientation : (Orientation) (panel?.GetValue(StackPanel.OrientationProperty) ?? Orientation.Vertical);
      Horizontal = flow == Orientation.Horizontal;
      Point position = e.GetPosition(Container);
      After = Horizontal ? position.X > Container.ActualWidth / 2 : position.Y > Container.ActualHeight / 2;
      InsertIndex = itemsControl.ItemContainerGenerator.IndexFromContainer(Container) + (After ? 1 : 0);
    }

    public object Data { get; }

    public IEnumerable TargetCollection { get; }

    public int InsertIndex { get; }

    public Type DropTargetAdorner { get; set; }

    public DragDropEffects Effects { get; set; }

    internal FrameworkElement Container { get; }

    internal bool Horizontal { get; }

    internal bool After { get; }
  }
}
