/*
 * Restores a window's saved placement from PropertyService when it opens and stores it again when
 * it closes. Restored Windows Forms positions are clamped so the window stays reachable on a
 * screen. For Windows Forms, resizable forms persist their full bounds and fixed-size ones only
 * their location. The default for both is a spot centred on the owner, or on the screen under the
 * mouse. The ribbon overload only switches to manual placement and saves values on closing,
 * without reading anything back.
 */
using System.Windows.Forms;
using ICSharpCode.Core;
using System.Drawing;

namespace EngineBase
{
    public static class FormLocationHelper
    {
        public static void Apply(Form form, string propertyName, bool isResizable)
        {
            form.StartPosition = FormStartPosition.Manual;
            if (isResizable)
            {
                // The default is computed first and returned by Get when nothing is stored under
                // propertyName.
                form.Bounds = Validate(PropertyService.Get(propertyName, GetDefaultBounds(form)));
            }
            else
            {
                form.Location = Validate(PropertyService.Get(propertyName, GetDefaultLocation(form)), form.Size);
            }
            form.Closing += delegate
            {
                if (isResizable)
                {
                    PropertyService.Set(propertyName, form.Bounds);
                }
                else
                {
                    PropertyService.Set(propertyName, form.Location);
                }
            };
        }

        public static void Apply(Fluent.RibbonWindow form, string propertyName, bool isResizable)
        {

            form.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            form.Closing += delegate
            {
                if (isResizable)
                {
                    PropertyService.Set(propertyName, form.Margin);
                }
                else
                {
                    PropertyService.Set(propertyName, form.WindowStartupLocation);
                }
            };
        }

        public static Rectangle Validate(Rectangle bounds)
        {
            Rectangle s1=Screen.FromPoint(new System.Drawing.Point(bounds.X,bounds.Y)).WorkingArea;
            Rectangle s2 = Screen.FromPoint(new System.Drawing.Point(bounds.X + bounds.Width, bounds.Y)).WorkingArea;
            // The top edge may sit at most 5 pixels above the working area of the screens under
            // both the left and right top corners; otherwise it is pulled down to 5 above the left
            // one's top.
            if (bounds.Y < s1.Y - 5 && bounds.Y < s2.Y - 5) bounds.Y = s1.Y - 5;
            // At least half the width must stay on screen. With width 400 and a screen starting at
            // X 0, X is raised to no less than -200, and it is capped at the right screen's Right
            // minus 200.
            if (bounds.X < s1.X - bounds.Width / 2) bounds.X = s1.X - bounds.Width / 2;
            else if (bounds.X > s2.Right - bounds.Width / 2)
                bounds.X = s2.Right - bounds.Width / 2;
            return bounds;
        }

        static Point Validate(Point location, Size size)
        {
            return Validate(new Rectangle(location, size)).Location;
        }

        static Rectangle GetDefaultBounds(Form form)
        {
            return new Rectangle(GetDefaultLocation(form), form.Size);
        }

        static Point GetDefaultLocation(Form form)
        {
            Rectangle displayRectangle = form.Owner != null ? form.Owner.Bounds : Screen.FromPoint(Control.MousePosition).WorkingArea;
            Size dialogSize = form.Size;
            return new Point(displayRectangle.Left + (displayRectangle.Width - dialogSize.Width) / 2,
                             displayRectangle.Top + (displayRectangle.Height - dialogSize.Height) / 2);
        }
    }
}
