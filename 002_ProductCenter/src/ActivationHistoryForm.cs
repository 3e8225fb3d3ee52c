/*
 * Shows the selected purchased product's name, serial key and license count, with a read-only grid
 * of its activation history fetched from the account service. Load applies fonts and fills the
 * header labels. Shown starts the history request, so the window appears before the request runs.
 * The request runs as an asynchronous delegate call, and its completion callback posts the result
 * back to the form's thread, where it either reports the error or builds a DataTable bound to the
 * grid.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DalreNia.MapSuite.ProductCenter.AccountServices;
using static DalreNia.MapSuite.ProductCenter.MapSuiteFileLicenseActivator;

namespace DalreNia.MapSuite.ProductCenter
{
    internal partial class ActivationHistoryForm : Form
    {
        #region Constructors

        public ActivationHistoryForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Private Function

        /// <summary>
        /// Fonts come from MsFonts here and replace the ones set in the designer, before the labels
        /// are filled.
        /// </summary>
        private void ActivationHistoryForm_Load(object sender, EventArgs e)
        {
            lbLicenseName.Font = MsFonts.Font10;
            lbLicense.Font = MsFonts.Font10;
            txtKey.Font = MsFonts.Font10;
            lbLicenses.Font = MsFonts.Font10;
            lbProductName.Font = MsFonts.Font10;
            lbProdunct.Font = MsFonts.Font10;
            btnOK.Font =MsFonts.Font975;
            dataGridViewHistory.Font = MsFonts.Font95;
            lbHistory.Font = MsFonts.Font10Bold;
            SetControls();
        }

        /// <summary>
        /// If the user owns no product with the selected id, the labels show an empty name, the
        /// text of Guid.Empty as the key, and zero licenses.
        /// </summary>
        private void SetControls()
        {
            var product = GlobalSettings.Instance.User.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == GlobalSettings.Instance.SelectedProduct.Id);
            if (product != null)
            {
                lbProductName.Text = product.Product.Name;
                txtKey.Text = product.SerialNumber;
                lbLicenseName.Text = product.Licenses.ToString();
            }
            else
            {
                lbProductName.Text = string.Empty;
                txtKey.Text = Guid.Empty.ToString();
                lbLicenseName.Text = "0";
            }
        }

        /// <summary>
        /// Matches the server's action text case-insensitively. "uninstall" must be tested first
        /// because it contains "install": "Uninstalled" gives Deactivation, "Install" gives
        /// Activation, and anything else, such as "Update", gives Other.
        /// </summary>
        private static string GetAction(string actionFromServer)
        {
            if (actionFromServer.ToLower().Contains("uninstall"))
            {
                return "Deactivation";
            }
            else if (actionFromServer.ToLower().Contains("install"))
            {
                return "Activation";
            }
            else
            {
                return "Other";
            }
        }

        private void LoadActivationHistories()
        {
            PurchasedProduct purchasedProduct = GlobalSettings.Instance.User.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == GlobalSettings.Instance.SelectedProduct.Id);
            if (purchasedProduct != null)
            {
                // The delegate is passed as the async state so OnLoaded can retrieve it and call
                // EndInvoke. No request is made when the product is not found.
                Func<UserAccount, Guid, ActionResponse<ActivationHistory[]>> antsyncMethod = Installer.GetActivationHistoryForProduct;
                antsyncMethod.BeginInvoke(GlobalSettings.Instance.User, purchasedProduct.Product.ProductId, OnLoaded, antsyncMethod);
            }
        }

        private void OnLoaded(IAsyncResult ar)
        {
            // The callback runs on a thread-pool thread, so the grid and message box work is
            // posted to the form's thread with BeginInvoke.
            var callback = ar.AsyncState as Func<UserAccount, Guid, ActionResponse<ActivationHistory[]>>;
            var response = callback.EndInvoke(ar);

            if (InvokeRequired)
            {
                BeginInvoke(new System.Action(() =>
                {
                    if (!response.Succeeded)
                    {
                        MsMessageBox message = new MsMessageBox();
                        message.Show(response.Message, string.Empty,
                            MsMessageBoxButtons.OK, MsMessageBoxIcons.Error, GlobalSettings.Instance.MainForm);
                        return;
                    }

                    DataTable historyTable = new DataTable();
                    historyTable.Columns.Add("Date");
                    historyTable.Columns.Add("Action");
                    historyTable.Columns.Add("Version");
                    historyTable.Columns.Add("User Name");
                    //Reverse the sequence of sorting.
                    historyTable.DefaultView.Sort = "Date DESC";
                    foreach (var item in response.Data)
                    {
                        DataRow dr = historyTable.NewRow();
                        // Zero-padded, year-first text sorts alphabetically in time order, so the
                        // Date DESC view lists the newest entry first.
                        dr[0] = item.ActivateDate.ToString("yyyy/MM/dd HH:mm CT");
                        dr[1] = GetAction(item.Action);
                        dr[2] = item.Version;
                        dr[3] = item.UserName ?? string.Empty;
                        historyTable.Rows.Add(dr);
                    }
                    // Binding the table shows its DefaultView. The designer columns pick their
                    // cells by DataPropertyName, which matches these column names, including "User
                    // Name".
                    dataGridViewHistory.DataSource = historyTable;
                }));
            }
        }


        #endregion

        #region Event

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ActivationHistoryForm_Shown(object sender, EventArgs e)
        {
            LoadActivationHistories();

        }
        #endregion
    }
}
