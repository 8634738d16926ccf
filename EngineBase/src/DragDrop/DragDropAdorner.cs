/*
 * A WPF adorner that paints a copy of the element it adorns at the mouse position. On each render
 * it reads the screen cursor through Win32 and converts it to adorner coordinates. It then draws a
 * highlight rectangle and, on top, a VisualBrush of the element, both sized to the element's
 * actual width and height. The image moves only when a new render pass runs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace EngineBase.DragDrop
{
    public class DragDropAdorner : Adorner
    {
        #region Constructor

        public DragDropAdorner( UIElement parent )
            : base( parent )
        {
            // Not hit-testable, so mouse input during a drag reaches the elements underneath
            // instead of the adorner.
            this.IsHitTestVisible = false;
            // Null when the adorned element is not a FrameworkElement, in which case OnRender
            // draws nothing.
            mDraggedElement = parent as FrameworkElement;
        }

        #endregion

        #region Overriden Methods

        protected override void OnRender( DrawingContext drawingContext )
        {
            base.OnRender( drawingContext );

            if( mDraggedElement != null )
            {

                Win32.POINT MousePosition = new Win32.POINT();
                if( Win32.GetCursorPos( ref MousePosition ) == true )
                {
                    // The cursor's screen position becomes the top-left corner of the drawn
                    // rectangle in adorner space.
                    Point relativePoint = this.PointFromScreen( new Point( (double) MousePosition.X, (double) MousePosition.Y ) );

                    Rect rect = new Rect( relativePoint.X, relativePoint.Y, mDraggedElement.ActualWidth, mDraggedElement.ActualHeight );
                    drawingContext.PushOpacity( 1.0 );

                    Brush highlightBrush = mDraggedElement.TryFindResource( SystemColors.HighlightBrushKey ) as Brush;

                    if( highlightBrush != null )
                        drawingContext.DrawRectangle( highlightBrush, new Pen( Brushes.Transparent, 0.0 ), rect );

                    drawingContext.DrawRectangle( new VisualBrush( mDraggedElement ), new Pen( Brushes.Transparent, 0.0 ), rect );
                    // Removes the opacity pushed above.
                    drawingContext.Pop();
                }
            }
        }

        #endregion

        private FrameworkElement mDraggedElement = null;
    }
}
