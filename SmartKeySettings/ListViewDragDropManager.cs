using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SmartKeySettings
{
    /// <summary>
    /// Lets the user reorder a ListView by dragging its rows. The list's ItemsSource must be an
    /// ObservableCollection of T; a dropped item is moved within it to the row it lands on, or to
    /// the end below the last row. While ShowDragAdorner is set, a copy of the dragged row follows
    /// the pointer at DragAdornerOpacity.
    /// </summary>
    class ListViewDragDropManager<T> where T : class
    {
        private ListView listview;
        private bool showdragadorner;
        private double dragadorneropacity;
        /// <summary>
        /// Index of the row the left button went down on, or -1 when no drag can start.
        /// </summary>
        private int dragstartindex = -1;
        private Point dragstartpoint;
        private DragAdorner dragadorner;

        public ListViewDragDropManager(ListView listView)
        {
            dragadorneropacity = 0.7;
            ListView = listView;
        }

        /// <summary>
        /// Setting it moves the drag handling from the previous list to this one.
        /// </summary>
        public ListView ListView
        {
            get { return listview; }
            set
            {
                if (listview != null)
                {
                    listview.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
                    listview.PreviewMouseMove -= OnPreviewMouseMove;
                    listview.DragOver -= OnDragOver;
                    listview.Drop -= OnDrop;
                }
                listview = value;
                if (listview != null)
                {
                    listview.AllowDrop = true;
                    listview.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
                    listview.PreviewMouseMove += OnPreviewMouseMove;
                    listview.DragOver += OnDragOver;
                    listview.Drop += OnDrop;
                }
            }
        }

        public bool ShowDragAdorner
        {
            get { return showdragadorner; }
            set { showdragadorner = value; }
        }

        public double DragAdornerOpacity
        {
            get { return dragadorneropacity; }
            set { dragadorneropacity = value; }
        }

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            dragstartindex = IndexUnderPointer(e.GetPosition);
            dragstartpoint = e.GetPosition(listview);
        }

        /// <summary>
        /// The drag starts once the pointer has moved the system's drag distance with the left
        /// button held, and DoDragDrop returns when the row is dropped or the drag is cancelled.
        /// </summary>
        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (dragstartindex < 0 || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            Vector moved = e.GetPosition(listview) - dragstartpoint;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            int index = dragstartindex;
            dragstartindex = -1;
            ListViewItem row = listview.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
            if (row == null)
            {
                return;
            }
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(listview);
            if (showdragadorner && layer != null)
            {
                Point pointerinrow = e.GetPosition(row);
                dragadorner = new DragAdorner(listview, row, dragadorneropacity, new Vector(pointerinrow.X, pointerinrow.Y));
                dragadorner.SetPosition(e.GetPosition(listview));
                layer.Add(dragadorner);
            }
            try
            {
                DragDrop.DoDragDrop(listview, listview.Items[index], DragDropEffects.Move);
            }
            finally
            {
                if (dragadorner != null)
                {
                    layer.Remove(dragadorner);
                    dragadorner = null;
                }
            }
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            e.Effects = e.Data.GetDataPresent(typeof(T)) ? DragDropEffects.Move : DragDropEffects.None;
            if (dragadorner != null)
            {
                dragadorner.SetPosition(e.GetPosition(listview));
            }
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            T item = e.Data.GetData(typeof(T)) as T;
            ObservableCollection<T> items = listview.ItemsSource as ObservableCollection<T>;
            if (item == null || items == null)
            {
                return;
            }
            int oldindex = items.IndexOf(item);
            int newindex = IndexUnderPointer(e.GetPosition);
            if (newindex < 0)
            {
                newindex = items.Count - 1;
            }
            if (oldindex >= 0 && oldindex != newindex)
            {
                items.Move(oldindex, newindex);
            }
            e.Effects = DragDropEffects.Move;
        }

        /// <summary>
        /// The index of the row under the pointer, or -1 where there is none.
        /// </summary>
        private int IndexUnderPointer(Func<IInputElement, Point> getposition)
        {
            for (int i = 0; i < listview.Items.Count; i++)
            {
                ListViewItem row = listview.ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem;
                if (row != null && new Rect(row.RenderSize).Contains(getposition(row)))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// A see-through copy of the dragged row, drawn over the list where the pointer is.
        /// </summary>
        private class DragAdorner : Adorner
        {
            private readonly Rectangle copy;
            /// <summary>
            /// Where the pointer took hold of the row, so the copy keeps that grip.
            /// </summary>
            private readonly Vector grip;
            private Point position;

            public DragAdorner(UIElement adornedElement, FrameworkElement row, double opacity, Vector grip) : base(adornedElement)
            {
                copy = new Rectangle();
                copy.Width = row.ActualWidth;
                copy.Height = row.ActualHeight;
                copy.Fill = new VisualBrush(row);
                copy.Opacity = opacity;
                this.grip = grip;
                IsHitTestVisible = false;
                AddVisualChild(copy);
            }

            public void SetPosition(Point pointer)
            {
                position = pointer - grip;
                AdornerLayer layer = Parent as AdornerLayer;
                if (layer != null)
                {
                    layer.Update(AdornedElement);
                }
            }

            protected override int VisualChildrenCount
            {
                get { return 1; }
            }

            protected override Visual GetVisualChild(int index)
            {
                return copy;
            }

            protected override Size MeasureOverride(Size constraint)
            {
                copy.Measure(constraint);
                return copy.DesiredSize;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                copy.Arrange(new Rect(copy.DesiredSize));
                return finalSize;
            }

            public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
            {
                GeneralTransformGroup group = new GeneralTransformGroup();
                group.Children.Add(base.GetDesiredTransform(transform));
                group.Children.Add(new TranslateTransform(position.X, position.Y));
                return group;
            }
        }
    }
}
