/*
 * Caches a user's login on disk and signs in with it automatically. SaveTheAccount builds one line
 * of four semicolon-separated fields: the DES-encrypted password, the user name, the machine name
 * and the save time as an OLE Automation date. It passes the UTF-8 bytes of that line through
 * ProtectForCurrentUser and writes the text to the path held by GlobalSettings.
 * LoadLocalUserInformation reverses those steps and fills UserName and Password only when the
 * cache was written on this machine. LoginWithCredential then sends those values to the account
 * service and stores the returned account on the shared settings.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using TGProductSettings = global::DalreNia.MapSuite.ProductCenter.GlobalSettings;
using AccountServices = global::DalreNia.MapSuite.ProductCenter.AccountServices;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class LocalCredentailManager
    {
        private string password;
        private string userName;

        public LocalCredentailManager()
            : this(string.Empty, string.Empty)
        { 
        }

        public LocalCredentailManager(string username, string password)
        {
            this.UserName = username;
            this.Password = password;
        }

        public string Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        public string UserName
        {
            get { return this.userName; }
            set { this.userName = value; }
        }

        /// <summary>
        /// Returns true only when the cache file exists, is non-empty, splits into exactly four
        /// fields and has a third field that matches Environment.MachineName, ignoring case; in
        /// every other case the properties keep their values and the result is false.
        /// </summary>
        public bool LoadLocalUserInformation()
        {
            bool result = false;
            string filePath = this.GetDefaultCredentialCacheFilePath();
            if (File.Exists(filePath))
            {
                using (StreamReader sr = new StreamReader(filePath))
                {
                    string content = sr.ReadToEnd();
                    if (!string.IsNullOrEmpty(content))
                    {
                        byte[] desBytes = EncryptionHelper.UnprotectForCurrentUser(content);
                        string desResult = Encoding.UTF8.GetString(desBytes);
                        // Split gives exactly four parts only when no field contains ';'; a user
                        // name such as "a;b" produces five parts, so such a cache is ignored.
                        string[] desResults = desResult.Split(';');
                        if (desResults.Length == 4)
                        {
                            // check whether the cache file is created on this machine.
                            if (Environment.MachineName.Equals(desResults[2], StringComparison.InvariantCultureIgnoreCase))
                            {
                                this.UserName = desResults[1];
                                // The first field holds the password in the DES-encrypted form
                                // written by SaveTheAccount, so it is decrypted back to plain text
                                // here.
                                this.Password = EncryptionHelper.DesDecrypt(desResults[0]);
                                result = true;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Signs in with the current UserName and Password; Succeed is set to true only when the
        /// service returns an account, and a null account leaves the default failure message in
        /// place.
        /// </summary>
        public LoginValidation LoginWithCredential()
        {
            Logger.Info("Start Automatic Login");
            LoginValidation validationResult = new LoginValidation { Message = "Login failed. Remember, passwords are case-sensitive." };

            try
            {
                // The service receives the DES-encrypted password rather than plain text, and the
                // same encrypted form is later kept on the settings' User.
                string dbEncryptPwd = EncryptionHelper.DesEncrypt(password);
                using (AccountServices.AccountServiceClient client = AccountServices.AccountServiceClient.Create())
                {
                    AccountServices.UserAccount userAccount = client.Login(this.userName, dbEncryptPwd, TGProductSettings.Instance.DefaultVersion, TGProductSettings.Instance.MachineInformation);
                    if (userAccount != null)
                    {
                        // The account is shared through the GlobalSettings singleton, so other
                        // code sees the signed-in user once this returns.
                        TGProductSettings.Instance.User = userAccount;
                        if (TGProductSettings.Instance.User != null)
                        {
                            TGProductSettings.Instance.User.Password = dbEncryptPwd;
                        }

                        validationResult.Succeed = true;
                        validationResult.Message = string.Empty;
                    }
                }
            }
            catch (EndpointNotFoundException ex)
            {
                // EndpointNotFoundException means the service address could not be reached, so the
                // message is replaced with a connectivity hint; this handler must stay ahead of
                // the general Exception handler to be reached.
                Logger.Error(ex);
                validationResult.Message = "Unable to reach DalreNia. Check your Internet connection.";
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // just leave the validation result as default
            }

            Logger.Info("End Automatic Login");

            return validationResult;
        }

        /// <summary>
        /// Overwrites any earlier cache; attributes are reset to Normal first so a read-only file
        /// can be opened for writing, and the parent folder is created when missing.
        /// </summary>
        internal void SaveTheAccount()
        {
            string filePath = GetDefaultCredentialCacheFilePath();
            if (File.Exists(filePath))
            {
                File.SetAttributes(filePath, FileAttributes.Normal);
            }

            if (!Directory.Exists(Path.GetDirectoryName(filePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            }

            using (StreamWriter sw = new StreamWriter(filePath))
            {
                // Field order must match the indexes read in LoadLocalUserInformation: 0 password,
                // 1 user name, 2 machine name, 3 time. The OADate is formatted with the invariant
                // culture so its decimal separator does not depend on the user's locale.
                byte[] utf8Bytes = Encoding.UTF8.GetBytes(string.Format("{0};{1};{2};{3}", EncryptionHelper.DesEncrypt(password), userName, Environment.MachineName, DateTime.Now.ToOADate().ToString(CultureInfo.InvariantCulture)));
                string waitToEncyrpt = EncryptionHelper.ProtectForCurrentUser(utf8Bytes);
                sw.Write(waitToEncyrpt);
            }
        }

        internal string GetDefaultCredentialCacheFilePath()
        {
            return TGProductSettings.Instance.DefaultCredentialCacheFilePath;
        }

        /// <summary>
        /// Static so it can clear the cache without an instance; any failure from resetting
        /// attributes or deleting is swallowed, so callers get no signal that the file remains.
        /// </summary>
        internal static void RemoveCachedLocalUserInformation()
        {
            if (File.Exists(TGProductSettings.Instance.DefaultCredentialCacheFilePath))
            {
                try
                {
                    File.SetAttributes(TGProductSettings.Instance.DefaultCredentialCacheFilePath, FileAttributes.Normal);
                    File.Delete(TGProductSettings.Instance.DefaultCredentialCacheFilePath);
                }
                catch { }
            }
        }
    }
}
