/*
 * Persists one user's details to a binary-serialized file in the application data folder and
 * caches them in memory after the first load or save. The user id arguments are ignored, so every
 * caller shares the same file and cached object. When the file is missing or cannot be read, a
 * default UserDetailsViewModel is created and written out. Write failures are swallowed.
 * AcceptTerms and DeleteUserData do nothing.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using SelectConfiguration;

namespace DataManager.Concrete
{
    public class DesktopUserRepository : IUserRepository
    {
        /// <summary>
        /// The configured folder is joined to the base folder and file name with no separators
        /// added, so the setting has to supply its own.
        /// </summary>
        private string _filename = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                                   Config.GetSetting("UserDetailsPath") + "userdetails.dat";

        private UserDetailsViewModel _currentUser;

        public UserDetailsViewModel LoadUserDetails()
        {
            UserDetailsViewModel data = null;
            if (File.Exists(_filename))
            {
                using (Stream stream = File.Open(_filename, FileMode.Open, FileAccess.Read,FileShare.None))
                {
                    // A failed deserialization leaves data null, which falls through to creating
                    // and saving defaults below.
                    try
                    {
                        var bin = new BinaryFormatter();
                        stream.Position = 0;
                        data = (UserDetailsViewModel) bin.Deserialize(stream);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            if (data == null)
            {
                data = new UserDetailsViewModel();
                // Saving also sets _currentUser, so the defaults become the cached user even if
                // the write fails.
                SaveUserDetails(data, data.UserId);
            }

            return data;
        }

        public UserDetailsViewModel GetUserDetails(Guid userId)
        {
            if (_currentUser == null)
            {
                _currentUser = LoadUserDetails();
            }

            return _currentUser;
        }

        public void SaveUserDetails(UserDetailsViewModel userDetails, Guid userId)
        {
            // The cache is updated before writing, so callers see these details in memory even
            // when the file write throws and is ignored.
            _currentUser = userDetails;

            try
            {
                // Creates the folder on first run, because opening with FileMode.Create does not
                // create missing directories.
                Directory.CreateDirectory(Path.GetDirectoryName(_filename));
                using (Stream stream = File.Open(_filename, FileMode.Create, FileAccess.Write,FileShare.None))
                {
                    var bin = new BinaryFormatter();
                    bin.Serialize(stream, userDetails);
                }
            }
            catch (Exception)
            {
            }
        }

        public void CreateUserDetails(UserDetailsViewModel userDetails, Guid userId)
        {
            SaveUserDetails(userDetails, userId);
        }

        public void AcceptTerms(Guid userId) { }

        public void DeleteUserData(Guid userId) { }
    }
}
