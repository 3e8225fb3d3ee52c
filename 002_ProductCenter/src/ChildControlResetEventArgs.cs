/*
 * Carries a control together with a location and size to reset it to; the control is fixed at
 * construction, while the location and size can still be replaced after the arguments are created.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ChildControlResetEventArgs
    {
        private Control control;
        private Point resetLocation;
        private Size resetSize;

        public Control Control { get { return control; } }

        public Point ResetLocation
        {
            get { return resetLocation; }
            set { resetLocation = value; }
        }

        public Size ResetSize
        {
            get { return resetSize; }
            set { resetSize = value; }
        }

        public ChildControlResetEventArgs(Control control, Point resetLocation, Size resetSize)
        {
            this.control = control;
            this.resetLocation = resetLocation;
            this.resetSize = resetSize;
        }
    }
}
