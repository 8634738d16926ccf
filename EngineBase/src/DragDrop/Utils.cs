/*
 * An extension method that walks up the WPF visual tree from a node and returns the first object
 * of type T, counting the node itself. It returns null once the root is passed without a match.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace EngineBase.DragDrop
{
    public static class Utils
    {
        public static T FindVisualParent<T>( this DependencyObject obj )
                                    where T : class
        {
            while ( obj != null )
            {
                if ( obj is T )
                    return obj as T;

                obj = VisualTreeHelper.GetParent( obj );
            }

            return null;
        }
    }
}
