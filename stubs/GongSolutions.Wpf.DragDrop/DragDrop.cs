// Stands in for GongSolutions.Wpf.DragDrop.DragDrop: attached properties that let an ItemsControl drag its items and hand drops to an IDropTarget.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace GongSolutions.Wpf.DragDrop
{
  public static class DragDrop
  {
    internal const string DataFormat = "GongSolutions.Wpf.DragDrop";

    private static object dragItem;
    private static Point dragStart;
    private static Adorner adorner;

    public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached("IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDragSourceChanged));

    public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached("IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDropTargetChanged));

    public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached("DropHandler", typeof(IDropTarget), typeof(DragDrop));

    public static bool GetIsDragSource(UIElement target) => (bool) target.GetValue(IsDragSourceProperty);

    public static void SetIsDragSource(UIElement target, bool value) => target.SetValue(IsDragSourceProperty, value);

    public static bool GetIsDropTarget(UIElement target) => (bool) target.GetValue(IsDropTargetProperty);

    public static void SetIsDropTarget(UIElement target, bool value) => target.SetValue(IsDropTargetProperty, value);

    public static IDropTarget GetDropHandler(UIElement target) => (IDropTarget) target.GetValue(DropHandlerProperty);

    public static void SetDropHandler(UIElement target, IDropTarget value) => target.SetValue(DropHandlerProperty, value);

    private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // The stub casts to ItemsControl, so setting IsDragSource on any other element throws here,
      // while GongSolutions accepts any UIElement as a drag source.
      ItemsControl itemsControl = (ItemsControl) d;
      itemsControl.PreviewMouseLeftButtonDown -= OnMouseDown;
      itemsControl.PreviewMouseMove -= OnMouseMove;
      if (!(bool) e.NewValue)
        return;
      itemsControl.PreviewMouseLeftButtonDown += OnMouseDown;
      itemsControl.PreviewMouseMove += OnMouseMove;
    }

    private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ItemsControl itemsControl = (ItemsControl) d;
      itemsControl.AllowDrop = (bool) e.NewValue;
      itemsControl.PreviewDragOver -= OnDragOver;
      itemsControl.DragLeave -= OnDragLeave;
      itemsControl.PreviewDrop -= OnDrop;
      if (!(bool) e.NewValue)
        return;
      itemsControl.PreviewDragOver += OnDragOver;
      itemsControl.DragLeave += OnDragLeave;
      itemsControl.PreviewDrop += OnDrop;
    }

    private static void OnMouseDown(object sender, MouseButtonEventArgs e)
    {
      ItemsControl itemsControl = (ItemsControl) sender;
      DependencyObject container = ItemsControl.ContainerFromElement(itemsControl, (DependencyObject) e.OriginalSource);
      dragItem = container == null ? null : itemsControl.ItemContainerGenerator.ItemFromContainer(container);
      dragStart = e.GetPosition(itemsControl);
    }

    private static void OnMouseMove(object sender, MouseEventArgs e)
    {
      if (e.LeftButton != MouseButtonState.Pressed)
        dragItem = null;
      if (dragItem == null)
        return;
      Vector moved = e.GetPosition((IInputElement) sender) - dragStart;
      if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
        return;
      object item = dragItem;
      dragItem = null;
      // Only Move is offered in this stub, with no drag handler involved, unlike GongSolutions,
      // whose default drag handler offers Copy and Move.
      System.Windows.DragDrop.DoDragDrop((DependencyObject) sender, new DataObject(DataFormat, item), DragDropEffects.Move);
    }

    private static void OnDragOver(object sender, DragEventArgs e)
    {
      ItemsControl itemsControl = (ItemsControl) sender;
      DropInfo dropInfo = new DropInfo(itemsControl, e);
      // With no DropHandler set, this stub leaves the drop unhandled, unlike GongSolutions, which
      // falls back to its default drop handler.
      GetDropHandler(itemsControl)?.DragOver(dropInfo);
      RemoveAdorner();
      if (dropInfo.DropTargetAdorner != null)
      {
        adorner = (Adorner) Activator.CreateInstance(dropInfo.DropTargetAdorner, itemsControl, dropInfo);
        AdornerLayer.GetAdornerLayer(itemsControl)?.Add(adorner);
      }
      e.Effects = dropInfo.Effects;
      e.Handled = true;
    }

    private static void OnDragLeave(object sender, DragEventArgs e)
    {
      RemoveAdorner();
    }

    private static void OnDrop(object sender, DragEventArgs e)
    {
      RemoveAdorner();
      ItemsControl itemsControl = (ItemsControl) sender;
      DropInfo dropInfo = new DropInfo(itemsControl, e);
      GetDropHandler(itemsControl)?.Drop(dropInfo);
      e.Effects = dropInfo.Effects;
      e.Handled = true;
    }

    private static void RemoveAdorner()
    {
      if (adorner == null)
        return;
      AdornerLayer.GetAdornerLayer(adorner.AdornedElement)?.Remove(adorner);
      adorner = null;
    }
  }
}
