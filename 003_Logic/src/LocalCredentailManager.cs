using System;
using System.IO;
using System.Linq;
using System.Text;

namespace DalreNia.ProductCenter
{
    /// <summary>
    /// Provides members for managing the Credential Cache.
    /// </summary>
    internal class LocalCredentailManager
    {
        private string password;
        private string username;
        private string credentialFile;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalCredentailManager"/> class.
        /// </summary>
        public LocalCredentailManager()
            : this(string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the LocalCredentialManager class with the username and password as strings.
        /// </summary>
        /// <param name="username">A string containing the username which will be cached.</param>
        /// <param name="password">A string containing the password which will be cached.</param>
        public LocalCredentailManager(string username, string password)
        {
            this.username = username;
            this.password = password;
            credentialFile = GlobalSettings.CredentialCachePath;
        }

        /// <summary>
        /// Gets or sets the password as a string.
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Gets or sets the username as a string.
        /// </summary>
        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        /// <summary>
        /// Egages and reads the Local User Information cache file in a read only mode. Returns the validity of the cache file.
        /// </summary>
        /// <returns><see langword="true"/> if the cache file contains the necessary username and password. <see langword="false"/> if there is a problem.</returns>
        public bool LoadLocalUserInformation()
        {
            var isValidUser = false;
            if (File.Exists(credentialFile))
            {
                // An empty file gives false. A cache that cannot be unprotected or DES-decrypted
                // throws out of this method.
                using (var fileStream = new StreamReader(credentialFile))
                {
                    var credentialInfo = fileStream.ReadToEnd();
                    if (!string.IsNullOrEmpty(credentialInfo))
                    {
                        // The cache holds four ';'-separated fields: DES password, username,
                        // machine name, save time. DES output is Base64 and has no ';'. A username
                        // containing ';' gives more than four fields and is rejected. A cache from
                        // another machine is rejected. The save time is not checked.
                        var userInfoFromLocalFile = Encoding.UTF8.GetString(EncryptionHelper.UnprotectForCurrentUser(credentialInfo)).Split(';');
                        if (userInfoFromLocalFile.Length == 4 && Environment.MachineName.Equals(userInfoFromLocalFile[2], StringComparison.InvariantCultureIgnoreCase))
                        {
                            this.Username = userInfoFromLocalFile[1];
                            // The password is stored DES-encrypted inside the protected blob, so
                            // it needs its own decryption.
                            this.Password = EncryptionHelper.DesDecrypt(userInfoFromLocalFile[0]);
                            isValidUser = true;
                        }
                    }
                }
            }

            return isValidUser;
        }

        /// <summary>
        /// Validates the username and password from a local file.
        /// </summary>
        /// <returns>Validated <see cref="LoginValidation"/> object.</returns>
        public LoginValidation LoginWithCredential()
        {
            Logger.Info("Start Automatic Login");

            var loginValidation = new LoginValidation();
            // This failure message is cleared only on success, so an exception also returns it
            // with Succeed false.
            loginValidation.Message = "Login failed. Remember, passwords are case-sensitive.";

            try
            {
                // The machine info is DES-encrypted and then Base64-encoded again, so the service
                // receives Base64 of Base64 text.
                string machineInfo = InternalHelper.GetMachineInfo();
                machineInfo = EncryptionHelper.DesEncrypt(machineInfo);
                machineInfo = EncryptionHelper.GetBase64Encoding(machineInfo);

                using (var client = AccountServices.AccountServiceClient.Create())
                {
                    // The password is sent DES-encrypted. The same encrypted form, not the plain
                    // text, is kept on GlobalSettings.User.Password.
                    var tempPassword = EncryptionHelper.DesEncrypt(password);
                    var userAccount = client.Login(username, tempPassword, GlobalSettings.Version, machineInfo);
                    if (userAccount != null)
                    {
                        GlobalSettings.User = userAccount;
                        if (GlobalSettings.User != null)
                        {
                            GlobalSettings.User.Password = tempPassword;
                        }
                        loginValidation.Succeed = true;
                        loginValidation.Message = string.Empty;
                    }
                    else
                    {
                        loginValidation.Succeed = false;
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }

            Logger.Info("End Automatic Login");
            return loginValidation;
        }

        /// <summary>
        /// Attempts to remove any stored local User Information.
        /// </summary>
        internal static void RemoveCachedLocalUserInformation()
        {
            var credentialFile = GlobalSettings.CredentialCachePath;
            if (File.Exists(credentialFile))
            {
                // Any failure is ignored, so the cache file may still exist afterwards.
                try
                {
                    // If File.Delete was used exception can be prevented. 
                    File.SetAttributes(credentialFile, FileAttributes.Normal);
                    File.Delete(credentialFile);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Writes the Lcoal User Information to the cache file.
        /// </summary>
        internal void SaveAccount()
        {
            if (File.Exists(credentialFile))
            {
                // If File.Delete was used exception can be prevented. 
                File.SetAttributes(credentialFile, FileAttributes.Normal);
            }

            // The folder is created on the first save. StreamWriter then replaces any existing
            // content.
            if (!Directory.Exists(Path.GetDirectoryName(credentialFile)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(credentialFile));
            }

            using (var fileStream = new StreamWriter(credentialFile))
            {
                // Field order must match the indexes in LoadLocalUserInformation. The invariant
                // culture keeps '.' as the decimal separator of the OA date.
                var userInfo = EncryptionHelper.DesEncrypt(password) + ";" + username + ";" + Environment.MachineName + ";" + DateTime.Now.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture);
                // Protected for the current Windows user. Another user's read falls back to DES
                // and throws.
                var encoding = EncryptionHelper.ProtectForCurrentUser(Encoding.UTF8.GetBytes(userInfo));
                fileStream.Write(encoding);
            }
        }
    }
}
