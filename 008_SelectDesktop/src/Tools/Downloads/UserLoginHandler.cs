/*
 * Keeps one user's username and password in memory and persists them as a single encrypted text
 * file under the application data folder. The constructor loads the file, SetLoginDetails stores
 * new values and writes them, and ClearUser deletes the file and forgets the values.
 */
using System;
using SelectBusiness;
using SelectConfiguration;
using System.IO;

namespace SelectDesktop.Tools.Downloads
{
    public class UserLoginHandler
    {
        /// <summary>
        /// The same key is used for encrypting in SaveUserLogin and decrypting in LoadUserLogin.
        /// </summary>
        private const string AES_KEY = "AesKeyPlaceholdr";

        private string UserDataPath { get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("UserDetailsPath"); } }
        private string UserLoginPath { get { return UserDataPath + "login.dat"; } }

        public string Username { get; private set; }
        public string Password { get; private set; }

        /// <summary>
        /// True only when both values were loaded or set. SetLoginDetails can make it true with
        /// empty strings, even though those are not saved.
        /// </summary>
        public bool IsLoggedIn
        {
            get
            {
                return Username != null && Password != null;
            }
        }

        public UserLoginHandler()
        {
            LoadUserLogin();
        }

        /// <summary>
        /// Writes the username and password joined by a newline. Nothing is written when either is
        /// null or whitespace, so an existing file is left as it was.
        /// </summary>
        public void SaveUserLogin()
        {
            // if the path doesn't exist
            if (!Directory.Exists(UserDataPath))
                // make it
                Directory.CreateDirectory(UserDataPath);

            if (!String.IsNullOrWhiteSpace(Username) && !String.IsNullOrWhiteSpace(Password))
            {
                string encptdString = "";
                encptdString = Encryption.EncryptString(AES_KEY, Username + "\n" + Password);

                // encrypt the settings data and save
                File.WriteAllText(UserLoginPath, encptdString);
            }
        }

        /// <summary>
        /// Any failed check leaves both values null: no file, blank content, blank decrypted text,
        /// or not exactly two non-empty lines. For example, "user\npass" loads, while text with a
        /// third line does not.
        /// </summary>
        protected void LoadUserLogin()
        {
            if (File.Exists(UserLoginPath))
            {
                string content = File.ReadAllText(UserLoginPath);
                if (!String.IsNullOrWhiteSpace(content))
                {
                    string decptdString = Encryption.DecryptString(AES_KEY, content);

                    if (!String.IsNullOrWhiteSpace(decptdString))
                    {
                        string[] lines = decptdString.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

                        if (lines.Length == 2)
                        {
                            Username = lines[0];
                            Password = lines[1];
                            return;
                        }
                    }
                }
            }

            Username = null;
            Password = null;
        }

        public void SetLoginDetails(string userName, string password)
        {
            Username = userName;
            Password = password;

            SaveUserLogin();
        }

        public void ClearUser()
        {
            // Unlike setting null details, this also removes the saved file, so the next load
            // finds no login.
            if (File.Exists(UserLoginPath))
            {
                File.Delete(UserLoginPath);
            }

            Username = null;
            Password = null;
        }

    }
}
