/*
 * Shows a message with an empty caption, an OK button and the given icon, owned by the main form.
 */
namespace DalreNia.MapSuite.ProductCenter
{
    internal class ActivationForm : MsMessageBox
    {
        public void Show(string message, MsMessageBoxIcons icon)
        {
            Show(message, string.Empty, MsMessageBoxButtons.OK, icon, GlobalSettings.Instance.MainForm);
        }
    }
}
