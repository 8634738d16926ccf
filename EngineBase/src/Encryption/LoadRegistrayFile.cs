/*
 * Loads the license file into a shared static RegistryUser. The file text is XML-deserialized to a
 * string, DES-decrypted, then XML-deserialized to a RegistryUser. When another path is given, that
 * file is copied over the default license and the old and new users are merged. The result is
 * saved to the default path and checked against the drive serial. GetGuestUser writes a 30-day
 * guest license when none exists and then loads it. Any exception while loading leaves CurrentUser
 * null.
 */
using System;
using System.Text;
using System.IO;

using EngineBase.Services;

namespace EngineBase.Encryption
{
    /// <summary>
    /// 加载注册文件(如Guest,Student,Firm——如3ds、Cinema4D等等)
    /// </summary>
    public class LoadRegistrayFile
    {
        #region Global variables
        private static RegistryUser _currentUser = null;

        private static int _flag = 0;
        #endregion

        #region Methods for returning requisite data
        /// <summary>
        /// 自动加载注册文件内容方法
        /// </summary>
        /// <param name="path">注册文件所在路径</param>
        public static RegistryUser LoadLicFile(string path = "")
        {
            // The default license path under the configuration directory; every user loaded here
            // is saved back to this path.
            string oriPath = ConfigService.ConfigureDirectory + @"\TELSAVEL.lic";
            if (string.IsNullOrEmpty(path)) path = oriPath;
            try
            {
                if (File.Exists(path))
                {
                    // Reads oriPath, not path, so with a custom path the existing default file is
                    // parsed first as tmpUser. If the default file is missing, this throws and the
                    // catch sets the user to null.
                    string regStr = File.ReadAllText(oriPath,Encoding.UTF8);
                    StringEncryptionDecryption regMsg = new StringEncryptionDecryption();
                    regStr = XmlHelper.XmlDeserialize<string>(regStr, Encoding.UTF8);
                    string regDecStr = regMsg.DESDecrypt(regStr);
                    RegistryUser tmpUser = XmlHelper.XmlDeserialize<RegistryUser>(regDecStr,Encoding.UTF8);

                    if (path != oriPath)
                    {
                        // The new file overwrites the default one before it is parsed, so the
                        // default file changes even when the merge below keeps the old user.
                        File.Copy(path, oriPath, true);
                        regStr = File.ReadAllText(path, Encoding.UTF8);
                        regMsg = new StringEncryptionDecryption();
                        regStr = XmlHelper.XmlDeserialize<string>(regStr, Encoding.UTF8);
                        regDecStr = regMsg.DESDecrypt(regStr);
                        _currentUser = XmlHelper.XmlDeserialize<RegistryUser>(regDecStr, Encoding.UTF8);
                        // Each flag is true only when that user is active and its code passes the
                        // native drive check; the check is skipped for inactive users. When the
                        // old user passes, it wins.
                        bool isExceptionOriIn = tmpUser.IsActive && GetRegistUserCodeClass.CheckDriveSerialNumCodeAccess(tmpUser.RegistryCode.Trim());
                        bool isExceptionTmpIn = (_currentUser.IsActive && GetRegistUserCodeClass.CheckDriveSerialNumCodeAccess(_currentUser.RegistryCode.Trim()));

                        if (isExceptionOriIn)
                        {
                            _currentUser = tmpUser;
                        }
                        else
                        {
                            if (!isExceptionTmpIn)
                            {
                                // When neither user passes and both have the same trial type, the
                                // new user takes over the old user's identity, code and counters
                                // and becomes an inactive trial. When the trial types differ, the
                                // new user is kept as it was read.
                                if (_currentUser.RegistrationTrialType == tmpUser.RegistrationTrialType)
                                {
                                    _currentUser.IsTrial = true;
                                    _currentUser.Comany = tmpUser.Comany;
                                    _currentUser.CurrentTime = tmpUser.CurrentTime;
                                    _currentUser.ID = tmpUser.ID;
                                    _currentUser.IsActive = false;
                                    _currentUser.RegistryCode = tmpUser.RegistryCode;
                                    _currentUser.RegistryDateTime = tmpUser.RegistryDateTime;
                                    _currentUser.TrialCount = tmpUser.TrialCount;
                                    _currentUser.UserName = tmpUser.UserName;
                                    _currentUser.HardDiskId = tmpUser.HardDiskId;
                                    _currentUser.RegistryFileContent = tmpUser.RegistryFileContent;
                                }
                            }
                        }
                    }
                    else
                    {
                        _currentUser = tmpUser;
                    }
                    _currentUser.SavePath = oriPath;
                    // Saved before the drive check below, so marking the user as a trial there
                    // does not reach the file.
                    _currentUser.Save();
                    if (_currentUser.IsActive)
                    {
                        if (!GetRegistUserCodeClass.CheckDriveSerialNumCodeAccess(_currentUser.RegistryCode.Trim()))
                        {
                            // An active license whose code fails the drive check stays active but
                            // is also flagged as a trial.
                            _currentUser.IsTrial = true;
                        }
                    }
                }
                else _currentUser = null;
            }
            catch
            {
                _currentUser = null;
            }
            // With Flag equal to 999, any loaded user is marked active in memory after the save,
            // so the file keeps its stored value.
            if (_currentUser != null && _flag == 999)
            {
                _currentUser.IsActive = true;
            }
            return _currentUser;
        }

        /// <summary>
        /// 当前注册文件信息
        /// </summary>
        public static RegistryUser CurrentUser
        {
            get { return _currentUser; }
        }

        #region User selection functions
        public static RegistryUser GetGuestUser()
        {
            string path = ConfigService.ConfigureDirectory + @"\TELSAVEL.lic";
            // An existing file is loaded as it is.
            if (File.Exists(path))
                return LoadLicFile(path);
            else
            {
                // Builds a 30-day trial guest and saves it to the default path, then reloads it
                // through LoadLicFile, so the result is null if the saved file cannot be loaded.
                _currentUser = new RegistryUser
                {
                    IsActive = false,
                    IsTrial = true,
                    IsPreview = false,
                    UserName = "Guest",
                    SavePath = path,
                    RegistrationTrialType = RegistryTrialType.ByDay,
                    TrialCount = "30"
                };
                _currentUser.Save();
                return LoadLicFile(path);
            }
        }

        /// <summary>
        /// A shared static value that LoadLicFile compares with 999.
        /// </summary>
        public static int Flag
        {
            get { return _flag; }
            set { _flag = value; }
        }
        #endregion
        #endregion
    }
}
