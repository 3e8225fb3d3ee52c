/*
 * Attaches to a form to give it two behaviours: the form can be dragged by pressing the left
 * button anywhere on its surface, and it stays open for a minimum time before it closes.
 * ShowFormDelegate starts a one-shot timer. A CloseFormDelegate call that arrives while the timer
 * runs only records the requested result, and the timer's tick then performs the postponed close.
 * Setting ParentForm or MoveFormAnywhere rebinds the mouse handlers, so drag support follows
 * whichever form is current.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    [ToolboxItem(false)]
    internal class MsController2 : Component
    {
        private Point mouseDownLocation;
        private Timer formDisplayTimer;
        private DialogResult closedFormResult;
        private bool closedForm;

        private Form parentForm;
        private bool moveFormAnywhere;
        /// <summary>
        /// Milliseconds the form must stay open after ShowFormDelegate; zero or less disables the
        /// delay.
        /// </summary>
        private int closeFormMinDelayInerval;

        public MsController2()
        {
            mouseDownLocation = new Point();
            closedFormResult = DialogResult.Abort;
            closedForm = false;

            formDisplayTimer = new Timer();
            formDisplayTimer.Tick += FormDisplayTimer_Tick;

            parentForm = null;
            moveFormAnywhere = false;
            closeFormMinDelayInerval = 3000;
        }

        public Form ParentForm
        {
            get { return parentForm; }
            set
            {
                // Handlers come off the previous form first, so that form stops being draggable
                // once it is no longer the parent.
                UnbindForm(parentForm);
                parentForm = value;
                UpdateFormBinding(parentForm);
            }
        }

        public bool MoveFormAnywhere
        {
            get { return moveFormAnywhere; }
            set
            {
                moveFormAnywhere = value;
                UpdateFormBinding(parentForm);
            }
        }

        public int CloseFormMinDelayInerval
        {
            get { return closeFormMinDelayInerval; }
            set { closeFormMinDelayInerval = value; }
        }

        public void ShowFormDelegate()
        {
            // With a non-positive interval the timer never starts, so a later CloseFormDelegate
            // closes the form at once.
            if (closeFormMinDelayInerval > 0)
            {
                formDisplayTimer.Interval = closeFormMinDelayInerval;
                formDisplayTimer.Start();
            }
        }

        public void CloseFormDelegate(DialogResult closedFormResult)
        {
            // While the minimum display time is still running, the close is only remembered.
            // FormDisplayTimer_Tick calls back here once the timer is off, and that call takes the
            // else branch.
            if (formDisplayTimer.Enabled)
            {
                this.closedFormResult = closedFormResult;
                closedForm = true;
            }
            else
            {
                ParentForm.DialogResult = closedFormResult;
                ParentForm.Close();
            }
        }

        private void ParentForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Keeps the pressed point under the cursor: a press at (10, 20) with the cursor at
                // screen (500, 300) moves the form to (490, 280).
                Point mouseLocation = Control.MousePosition;
                mouseLocation.Offset(-mouseDownLocation.X, -mouseDownLocation.Y);
                parentForm.Location = mouseLocation;
            }
        }

        private void ParentForm_MouseDown(object sender, MouseEventArgs e)
        {
            mouseDownLocation.X = e.X;
            mouseDownLocation.Y = e.Y;
        }

        private void FormDisplayTimer_Tick(object sender, EventArgs e)
        {
            // Disabling the timer first makes it fire once, and lets the re-entrant
            // CloseFormDelegate call close the form instead of postponing again.
            formDisplayTimer.Enabled = false;

            if (closedForm)
            {
                CloseFormDelegate(closedFormResult);
            }
        }

        private void UpdateFormBinding(Form form)
        {
            if (form != null)
            {
                if (moveFormAnywhere)
                {
                    form.MouseDown += ParentForm_MouseDown;
                    form.MouseMove += ParentForm_MouseMove;
                }
                else
                {
                    // Turning MoveFormAnywhere off detaches the drag handlers from the current
                    // form.
                    form.MouseDown -= ParentForm_MouseDown;
                    form.MouseMove -= ParentForm_MouseMove;
                }
            }
        }

        private void UnbindForm(Form form)
        {
            if (form != null)
            {
                form.MouseDown -= ParentForm_MouseDown;
                form.MouseMove -= ParentForm_MouseMove;
            }
        }
    }
}
