/*
 * Lets the signed-in user pick production or development/test server licensing for the selected
 * web product. It then activates or installs that license in the background and downloads and
 * installs a zip of unmanaged dependencies. The Ok handler logs in if needed, finds a matching
 * purchased server license, and starts a delegate BeginInvoke call on the file license installer;
 * the completion handler posts the ActionResponse back through the SynchronizationContext captured
 * at construction. On success the form downloads the zip through the progress bar, extracts it
 * into the temp cache folder on a worker task, copies files not yet present into the 32-bit system
 * folder, and marshals the result message back with Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using DalreNia.MapSuite.ProductCenter.AccountServices;
using System.Globalization;
using DalreNia.MapSuite.ProductCenter.Properties;
using System.Threading.Tasks;

namespace DalreNia.MapSuite.ProductCenter
{
    internal partial class ServerLicenseInstallationType : Form
    {
        private ProductRelatedSetupDepolymentSubPart productionServerSubpart;
        private string unmanagedDependencyZipName;
        /// <summary>
        /// Captured once when the form is constructed, so it is the constructing thread's context;
        /// the completion handlers compare against it to decide whether to Post the callback or
        /// call it directly.
        /// </summary>
        private readonly SynchronizationContext synchronizationContext = SynchronizationContext.Current;

        public ServerLicenseInstallationType()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it replaces the fonts that
            // InitializeComponent has just assigned.
            ConvertFormFonts();

        }

        /// <summary>
        /// Supplies the download URL through its ActionButton, so it must be set before any path
        /// reaches DownloadUnmanagedDependencyAsync.
        /// </summary>
        internal ProductRelatedSetupDepolymentSubPart ProductionServerSubpart
        {
            get
            {
                return productionServerSubpart;
            }
            set
            {
                productionServerSubpart = value;
            }
        }

        /// <summary>
        /// Builds the name lazily on first read and returns the same value afterwards, so the
        /// download target, the progress bar Tag and CopyFilesToSystemFolder all point at one zip;
        /// the GUID formatted with "N" is 32 hex digits without dashes, giving
        /// MapSuiteUnmanagedDependency, those digits, then .zip.
        /// </summary>
        public string UnmanagedDependencyZipName
        {
            get
            {
                if (string.IsNullOrEmpty(unmanagedDependencyZipName))
                {
                    unmanagedDependencyZipName = string.Format(System.Globalization.CultureInfo.InvariantCulture, "MapSuiteUnmanagedDependency{0}.zip", Guid.NewGuid().ToString("N"));
                }

                return unmanagedDependencyZipName;
            }
        }

        /// <summary>
        /// RefreshComponent has an empty body, so loading leaves the designer state as is, with
        /// Production Server preselected.
        /// </summary>
        private void ServerLicenseInstallationType_Load(object sender, EventArgs e)
        {
            RefreshComponent();
        }

        private void RefreshComponent()
        {
        }

        /// <summary>
        /// Drives the whole install from the Ok button. If not logged in, it asks the main form to
        /// log in through a messenger callback and stops when that returns false; with no matching
        /// purchased server license it does nothing at all.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (!GlobalSettings.Instance.IsLogin)
            {
                bool isLogin = Messenger.Default.SendMessageWithCallback<string, bool>("MainFormDoLogin", "DoLoginCommand");
                if (!isLogin)
                {
                    return;
                }
            }

            // The same purchased-product filter appears in each install and uninstall method: Web
            // platform only, server licenses only, and a developer product id that is either
            // absent or one of the known product factor ids; FirstOrDefault takes the first match,
            // so the order of PurchasedProducts decides when several qualify.
            Guid[] productIds = InternalHelper.GetProductFactors().Select(p => p.Id).ToArray();
            var product = GlobalSettings.Instance.User.PurchasedProducts.FirstOrDefault(p =>
            {
                if (GlobalSettings.Instance.SelectedProduct.Platform == ProductPlatforms.Web)
                {
                    if (p.Product.IsServerLicense.GetValueOrDefault())
                    {
                        return productIds.Contains(p.Product.DeveloperProductId.GetValueOrDefault()) || (!p.Product.DeveloperProductId.HasValue);
                    }
                }
                
                return false;
            });

            if (product != null)
            {
                // Production branch: if the license file does not already report Activated,
                // activate it and download dependencies on success; if it is already Activated,
                // skip activation and download directly, except on Mono where it returns.
                if (rdbProductionServer.Checked)
                {
                    if (GetProductionServerStatusFromLicenseFile() != ProductStatus.Activated)
                    {
                        InstallProductServerAsync(response =>
                        {
                            MsMessageBox messageBox = new MsMessageBox();
                            if (response.Succeeded)
                            {
                                if (InternalHelper.IsRunningOnMono())
                                {
                                    messageBox.Show(response.Message, string.Empty, MsMessageBoxButtons.OK, MsMessageBoxIcons.Information, GlobalSettings.Instance.MainForm);
                                }
                                else
                                {
                                    // Invoke runs the download start on the form's UI thread,
                                    // where the progress bar is created and updated.
                                    this.Invoke(new Action(() =>
                                    {
                                        DownloadUnmanagedDependencyAsync();
                                    }));
                                }
                            }
                            else
                            {
                                // Drops everything up to and including the first colon: for
                                // "Error: license taken" IndexOf gives 5, splitIndex is 6 and "
                                // license taken" is shown; with no colon IndexOf gives -1,
                                // splitIndex 0, and the whole message is shown.
                                int splitIndex = response.Message.IndexOf(":", StringComparison.Ordinal) + 1;
                                DialogResult = messageBox.Show(response.Message.Substring(Math.Max(0, splitIndex)), string.Empty, MsMessageBoxButtons.OK, MsMessageBoxIcons.Error, GlobalSettings.Instance.MainForm);
                                // Re-enables Ok so the user can retry after the failure.
                                FreezeButtons(false);
                            }
                        });
                    }
                    else
                    {
                        if (InternalHelper.IsRunningOnMono())
                        {
                            return;
                        }
                        else
                        {
                            DownloadUnmanagedDependencyAsync();
                        }
                    }
                }
                else
                {
                    // Test-server branch: the deployment/test license is installed only when the
                    // production status is Installed, EvaluationExpired or SubscriptionExpired;
                    // for any other status it goes straight to the download.
                    ProductStatus status = GetProductionServerStatusFromLicenseFile();
                    if (status == ProductStatus.Installed || status == ProductStatus.EvaluationExpired || status == ProductStatus.SubscriptionExpired)
                    {
                        MsMessageBox message = new MsMessageBox();
                        InstallDeploymentTestServerAsync(response =>
                        {
                            
                            if (response.Succeeded)
                            {
                                if (InternalHelper.IsRunningOnMono())
                                {
                                    message.Show(response.Message, string.Empty, MsMessageBoxButtons.OK, MsMessageBoxIcons.Information, GlobalSettings.Instance.MainForm);
                                }
                                else
                                {
                                    this.Invoke(new Action(() =>
                                    {
                                        DownloadUnmanagedDependencyAsync();
                                    }));
                                }
                            }
                            else
                            {
                                int splitIndex = response.Message.IndexOf(":", StringComparison.Ordinal) + 1;
                                DialogResult = message.Show(response.Message.Substring(Math.Max(0, splitIndex)), string.Empty, MsMessageBoxButtons.OK, MsMessageBoxIcons.Error, GlobalSettings.Instance.MainForm);
                                FreezeButtons(false);
                            }
                        });
                    }
                    else
                    {
                        if (InternalHelper.IsRunningOnMono())
                        {
                            return;
                        }
                        else
                        {
                            DownloadUnmanagedDependencyAsync();
                        }
                    }
                }

                // Disables Ok once the work has been started; the failure paths and the download
                // completion re-enable it.
                FreezeButtons(true);
            }
        }

        /// <summary>
        /// Starts production-server activation on a thread-pool thread via delegate BeginInvoke,
        /// packing the delegate and the caller's callback into the async state for
        /// OnActivatedProductionServerCompleted. If the status is already Activated it downloads
        /// dependencies instead and the callback is not called.
        /// </summary>
        internal void InstallProductServerAsync(Action<ActionResponse> callback)
        {
            if (GetProductionServerStatusFromLicenseFile() != ProductStatus.Activated)
            {
                Guid[] productIds = InternalHelper.GetProductFactors().Select(p => p.Id).ToArray();
                var product = GlobalSettings.Instance.User.PurchasedProducts.FirstOrDefault(p =>
                {
                    if (GlobalSettings.Instance.SelectedProduct.Platform == ProductPlatforms.Web)
                    {
                        if (p.Product.IsServerLicense.GetValueOrDefault())
                        {
                            return productIds.Contains(p.Product.DeveloperProductId.GetValueOrDefault()) || (!p.Product.DeveloperProductId.HasValue);
                        }
                    }
                    return false;
                });

                if (product != null)
                {
                    // The delegate travels in the state array because EndInvoke has to be called
                    // on the same delegate instance that began the call.
                    Func<UserAccount, Guid, string, ActionResponse> task = MapSuiteFileLicenseActivator.Installer.ActivatedProductionServer;
                    task.BeginInvoke(GlobalSettings.Instance.User, product.Product.ProductId, GlobalSettings.Instance.SelectedProduct.Version, OnActivatedProductionServerCompleted, new object[] { task, callback });
                }
            }
            else
            {
                if (InternalHelper.IsRunningOnMono())
                {
                    return;
                }
                else
                {
                    DownloadUnmanagedDependencyAsync();
                }
            }
        }

        /// <summary>
        /// Deactivates the production server license for the first matching purchased product
        /// without checking the current status first; when no product matches, the callback is
        /// never called.
        /// </summary>
        internal void UninstallProductServerAsync(Action<ActionResponse> callback)
        {
            Guid[] productIds = InternalHelper.GetProductFactors().Select(p => p.Id).ToArray();
            var product = GlobalSettings.Instance.User.PurchasedProducts.FirstOrDefault(p =>
            {
                if (GlobalSettings.Instance.SelectedProduct.Platform == ProductPlatforms.Web)
                {
                    if (p.Product.IsServerLicense.GetValueOrDefault())
                    {
                        return productIds.Contains(p.Product.DeveloperProductId.GetValueOrDefault()) || (!p.Product.DeveloperProductId.HasValue);
                    }
                }
                return false;
            });

            if (product != null)
            {
                Func<UserAccount, Guid, string, ActionResponse> task = MapSuiteFileLicenseActivator.Installer.DeactivatedProductionServer;
                task.BeginInvoke(GlobalSettings.Instance.User, product.Product.ProductId, GlobalSettings.Instance.SelectedProduct.Version, OnDeactivatedProductionServerCompleted, new object[] { task, callback });
            }
        }

        /// <summary>
        /// Runs on the thread that finished the BeginInvoke call; EndInvoke returns the installer's
        /// response and rethrows any exception the installer raised.
        /// </summary>
        private void OnDeactivatedProductionServerCompleted(IAsyncResult state)
        {
            object[] args = (object[])state.AsyncState;
            Func<UserAccount, Guid, string, ActionResponse> func = (Func<UserAccount, Guid, string, ActionResponse>)args[0];
            Action<ActionResponse> action = (Action<ActionResponse>)args[1];
            var response = func.EndInvoke(state);

            // Off the captured context, Post queues the callback there with the response as its
            // state, so it runs later on that thread; on the same context the callback runs
            // inline.
            if (synchronizationContext != SynchronizationContext.Current)
            {
                synchronizationContext.Post(m =>
                {
                    if (action != null)
                    {
                        action((ActionResponse)m);
                    }
                }, response);
            }
            else
            {
                if (action != null)
                {
                    action(response);
                }
            }
        }

        /// <summary>
        /// Same unpacking and marshalling as the deactivation handler, applied to the activation
        /// result.
        /// </summary>
        private void OnActivatedProductionServerCompleted(IAsyncResult state)
        {
            object[] args = (object[])state.AsyncState;
            Func<UserAccount, Guid, string, ActionResponse> func = (Func<UserAccount, Guid, string, ActionResponse>)args[0];
            Action<ActionResponse> action = (Action<ActionResponse>)args[1];
            var t = func.EndInvoke(state);

            if (synchronizationContext != SynchronizationContext.Current)
            {
                synchronizationContext.Post(m =>
                {
                    if (action != null)
                    {
                        action((ActionResponse)m);
                    }
                }, t);
            }
            else
            {
                if (action != null)
                {
                    action(t);
                }
            }
        }

        /// <summary>
        /// Mirrors InstallProductServerAsync but calls the installer's deployment/test license
        /// install; the Activated check and the fallback download are identical.
        /// </summary>
        internal void InstallDeploymentTestServerAsync(Action<ActionResponse> callback)
        {
            if (GetProductionServerStatusFromLicenseFile() != ProductStatus.Activated)
            {
                Guid[] productIds = InternalHelper.GetProductFactors().Select(p => p.Id).ToArray();
                var product = GlobalSettings.Instance.User.PurchasedProducts.FirstOrDefault(p =>
                {
                    if (GlobalSettings.Instance.SelectedProduct.Platform == ProductPlatforms.Web)
                    {
                        if (p.Product.IsServerLicense.GetValueOrDefault())
                        {
                            return productIds.Contains(p.Product.DeveloperProductId.GetValueOrDefault()) || (!p.Product.DeveloperProductId.HasValue);
                        }
                    }
                    
                    return false;
                });

                if (product != null)
                {
                    Func<UserAccount, Guid, string, ActionResponse> task = MapSuiteFileLicenseActivator.Installer.InstallDeploymentTestServerLicense;
                    task.BeginInvoke(GlobalSettings.Instance.User, product.Product.ProductId, GlobalSettings.Instance.SelectedProduct.Version, OnInstallDeploymentTestServerCompleted, new object[] { task, callback });
                }
            }
            else
            {
                if (InternalHelper.IsRunningOnMono())
                {
                    return;
                }
                else
                {
                    DownloadUnmanagedDependencyAsync();
                }
            }
        }

        /// <summary>
        /// Same unpacking and marshalling as the other completion handlers, for the test-server
        /// install result.
        /// </summary>
        private void OnInstallDeploymentTestServerCompleted(IAsyncResult state)
        {
            object[] args = (object[])state.AsyncState;
            Func<UserAccount, Guid, string, ActionResponse> func = (Func<UserAccount, Guid, string, ActionResponse>)args[0];
            Action<ActionResponse> action = (Action<ActionResponse>)args[1];
            var response = func.EndInvoke(state);

            if (synchronizationContext != SynchronizationContext.Current)
            {
                synchronizationContext.Post(m =>
                {
                    if (action != null)
                    {
                        action((ActionResponse)m);
                    }
                }, response);
            }
            else
            {
                if (action != null)
                {
                    action(response);
                }
            }
        }

        /// <summary>
        /// Runs synchronously on the caller's thread, unlike the other install methods; it acts
        /// only when the status reads DeploymentTestServer and a matching product exists, otherwise
        /// the callback is not called.
        /// </summary>
        internal void UninstallDeploymentTestServer(Action<ActionResponse> callback)
        {
            if (GetProductionServerStatusFromLicenseFile() == ProductStatus.DeploymentTestServer)
            {
                Guid[] productIds = InternalHelper.GetProductFactors().Select(p => p.Id).ToArray();
                var product = GlobalSettings.Instance.User.PurchasedProducts.FirstOrDefault(p =>
                {
                    if (GlobalSettings.Instance.SelectedProduct.Platform == ProductPlatforms.Web)
                    {
                        if (p.Product.IsServerLicense.GetValueOrDefault())
                        {
                            return productIds.Contains(p.Product.DeveloperProductId.GetValueOrDefault()) || (!p.Product.DeveloperProductId.HasValue);
                        }
                    }

                    return false;
                });

                if (product != null)
                {
                    ActionResponse response = MapSuiteFileLicenseActivator.Installer.UninstallDeploymentTestServerLicense(GlobalSettings.Instance.User, product.Product.ProductId, GlobalSettings.Instance.SelectedProduct.Version);
                    callback(response);
                }
            }
        }

        /// <summary>
        /// Resets and shows the progress bar, stores the target path in its Tag for the completion
        /// handler, and starts the download; DownLoadFileAsync reports the outcome to
        /// DownloadProgressbar_DownloadFileCompleted.
        /// </summary>
        private void DownloadUnmanagedDependencyAsync()
        {
            string localFile = Path.Combine(GlobalSettings.Instance.ProductCenterForm.TempFilesCacheFolder, UnmanagedDependencyZipName);

            downloadProgressbar.Enabled = true;
            downloadProgressbar.Visible = true;
            downloadProgressbar.BarValue = 0;
            downloadProgressbar.Tag = localFile;
            downloadProgressbar.DownLoadFileAsync(ProductionServerSubpart.ActionButton.DownloadUrl, localFile, DownloadProgressbar_DownloadFileCompleted);
        }

        /// <summary>
        /// Returns at once when the form's handle is no longer created, for example after the form
        /// was closed while the download ran, so no dialog or control update is attempted.
        /// </summary>
        private void DownloadProgressbar_DownloadFileCompleted(bool successful)
        {
            if (!this.Created) return;
            if (!successful)
            {
                ShowProgress(false);
                FreezeButtons(false);
                MsMessageBox messageBox = new MsMessageBox();
                DialogResult = messageBox.Show("Failed to install Unmanaged Dependencies. Please check your Network and have a try again.", string.Empty, MsMessageBoxButtons.OK, MsMessageBoxIcons.Error, GlobalSettings.Instance.MainForm);

                return;
            }

            // Tag holds the path set in DownloadUnmanagedDependencyAsync; if that file is missing,
            // Ok is re-enabled and no message is shown.
            string downloadLocalPath = downloadProgressbar.Tag.ToString();
            if (!File.Exists(downloadLocalPath))
            {
                FreezeButtons(false);
                return;
            }

            // Extraction and copying run on a worker task so the UI thread stays free; the zip is
            // deleted after extraction, and only the final control updates go back through Invoke.
            Task.Factory.StartNew(() =>
            {
                InternalHelper.Decompress(downloadLocalPath, GlobalSettings.Instance.ProductCenterForm.TempFilesCacheFolder, false);
                File.Delete(downloadLocalPath);

                bool successInstall = CopyFilesToSystemFolder();

                this.Invoke(new Action(() =>
                {
                    FreezeButtons(false);
                    ShowProgress(false);
                    // The success message depends on the radio button checked at completion time;
                    // when copying failed, no message is shown and only the buttons and progress
                    // bar are reset.
                    if (rdbProductionServer.Checked)
                    {
                        if (successInstall)
                        {
                            MsMessageBox messageBox = new MsMessageBox();
                            DialogResult = messageBox.Show(Resources.InstallationDeploymentServerSuccessfully, string.Empty, MsMessageBoxButtons.OK, MsMessageBoxIcons.Information, GlobalSettings.Instance.MainForm);
                        }
                    }
                    else
                    {
                        if (successInstall)
                        {
                            MsMessageBox messageBox = new MsMessageBox();
                            DialogResult = messageBox.Show(Resources.InstallationDeploymentTestServerSuccessfully, string.Empty, MsMessageBoxButtons.OK, MsMessageBoxIcons.Information, GlobalSettings.Instance.MainForm);
                        }
                    }
                }));
            });
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        private void ShowProgress(bool visible)
        {
            downloadProgressbar.Visible = visible;
        }

        /// <summary>
        /// Only Ok is toggled; Cancel stays enabled throughout, so the form can be closed during a
        /// download.
        /// </summary>
        private void FreezeButtons(bool freezen)
        {
            btnOk.Enabled = !freezen;
        }

        /// <summary>
        /// Finds the selected product's factor by id, then the factor whose ValidateProductName is
        /// that name plus "Server" (a name X gives XServer), and asks the installer for that server
        /// product's status for the signed-in user and selected version. First throws
        /// InvalidOperationException when either lookup finds nothing.
        /// </summary>
        private ProductStatus GetProductionServerStatusFromLicenseFile()
        {
            MapSuiteRegistryEncryptor registryProduct = InternalHelper.GetProductFactors().First(p => p.Id == GlobalSettings.Instance.SelectedProduct.Id);
            MapSuiteRegistryEncryptor registryProductionServer = InternalHelper.GetProductFactors().First(p => p.ValidateProductName.Equals(string.Format(CultureInfo.InvariantCulture, "{0}Server", registryProduct.ValidateProductName)));

            return MapSuiteFileLicenseActivator.Installer.GetProductInstallationStatus(GlobalSettings.Instance.User, registryProductionServer.Id, GlobalSettings.Instance.SelectedProduct.Version).Status;
        }

        /// <summary>
        /// Replaces each standard font with its MsFonts counterpart; the TextFont values set on
        /// lbDescription and downloadProgressbar in the designer are left as they are.
        /// </summary>
        private void ConvertFormFonts()
        {
            this.Font = MsFonts.ConvertToMsFont(this.Font);
            lbDescriptionTitle.Font = MsFonts.ConvertToMsFont(lbDescriptionTitle.Font);
            lbDescription.Font = MsFonts.ConvertToMsFont(lbDescription.Font);
            rdbProductionServer.Font = MsFonts.ConvertToMsFont(rdbProductionServer.Font);
            rdbDevelopmentServer.Font = MsFonts.ConvertToMsFont(rdbDevelopmentServer.Font);
            downloadProgressbar.Font = MsFonts.ConvertToMsFont(downloadProgressbar.Font);
        }

        /// <summary>
        /// Copies extracted files into the folder from GetSpecialFolderForCurrentSystem, reading
        /// them from a subfolder of the temp cache named after that folder's last part: a system
        /// folder ending in SysWOW64 means files are read from TempFilesCacheFolder\SysWOW64. Files
        /// already at the destination are skipped and count as success.
        /// </summary>
        private bool CopyFilesToSystemFolder()
        {
            string zipName = Path.Combine(GlobalSettings.Instance.ProductCenterForm.TempFilesCacheFolder, UnmanagedDependencyZipName);
            string originalFolderName = Path.GetFileName(GetSpecialFolderForCurrentSystem());
            string targetFolder = Path.Combine(Path.GetDirectoryName(zipName), originalFolderName);
            string[] originalSubFilePaths = Directory.GetFiles(targetFolder);

            bool success = originalSubFilePaths.Aggregate(true, (current, file) =>
            {
                string newFileName = Path.Combine(GetSpecialFolderForCurrentSystem(), Path.GetFileName(file));
                if (!File.Exists(newFileName))
                {
                    // The && short-circuits, so after the first failed copy no later missing file
                    // is copied and the result stays false.
                    current = current && MapSuiteExtensionManager.Instance.CopyFile(file, newFileName, true);
                }

                return current;
            });

            // Close is called once after the loop, whatever the copy results were.
            MapSuiteExtensionManager.Instance.Close();

            return success;
        }

        /// <summary>
        /// SystemX86 is the folder for 32-bit system files: SysWOW64 on 64-bit Windows and System32
        /// on 32-bit Windows.
        /// </summary>
        private static string GetSpecialFolderForCurrentSystem()
        {
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.SystemX86);
        }
    }
}
