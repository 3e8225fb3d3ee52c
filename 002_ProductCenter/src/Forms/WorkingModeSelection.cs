/*
 * Fixed-size dialog reporting that the service cannot be reached. It offers three choices, each
 * returned as a DialogResult: Yes for Try Again, No for Activate Offline and Cancel for Quit. The
 * caller reads the result returned by ShowDialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class WorkingModeSelection : Form
    {
        public WorkingModeSelection()
        {
            this.Text = "DalreNia Map Suite Product Center";
            this.Icon = Properties.Resources.MapSuite;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.BackColor = Color.White;
            this.ClientSize = new Size(460, 150);

            var message = new Label();
            message.Text = "The Product Center cannot reach DalreNia. Check your Internet connection and try again, or activate a license file offline.";
            message.Font = MsFonts.Font10;
            message.Location = new Point(20, 20);
            message.Size = new Size(420, 60);
            this.Controls.Add(message);

            // With x at 20, 170 and 320 and a width of 120, the buttons sit 30 pixels apart.
            this.Controls.Add(CreateButton("Try Again", DialogResult.Yes, 20));
            this.Controls.Add(CreateButton("Activate Offline", DialogResult.No, 170));
            this.Controls.Add(CreateButton("Quit", DialogResult.Cancel, 320));
        }

        private static Button CreateButton(string text, DialogResult result, int x)
        {
            // A button with a DialogResult closes the modal form with that value when clicked.
            // Name becomes "btn" plus the enum name, such as btnYes, btnNo or btnCancel.
            return new Button() { Text = text, DialogResult = result, Location = new Point(x, 100), Size = new Size(120, 30), Name = "btn" + result };
        }
    }
}
