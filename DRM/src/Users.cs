/*
 * Keeps a collection of user records, plus three lookup dictionaries keyed by user name (password,
 * role, privilege list) that the abstract base rebuilds from scratch every time Models is
 * assigned. UserClass checks a name and password against those dictionaries and records the
 * matching role, privileges and current user. It then allows edits to the collection only when
 * that login had the SUPERUSER role. Each edit changes the shared collection in place, reassigns
 * Models so the dictionaries follow it, and raises the dirty flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using EngineBase;
using static DRM.UserModelService;

namespace DRM
{
    public abstract class Users
    {
        /// <summary>
        /// Until Models is assigned, the three dictionaries stay empty even though this collection
        /// exists.
        /// </summary>
        private UserModels _userModels = new UserModels();

        public Dictionary<string, string> UserPasswordDic { get { return _userPasswordDic; } }
        private Dictionary<string, string> _userPasswordDic = new Dictionary<string, string>();

        public Dictionary<string, UserRoleModel> UserRoleDic { get { return _userRoleDic; } }
        private Dictionary<string, UserRoleModel> _userRoleDic = new Dictionary<string, UserRoleModel>();

        public Dictionary<string, List<UserPrivilegeModel>> UserPrivilegeDic { get { return _userPrivilegeDic; } }
        private Dictionary<string, List<UserPrivilegeModel>> _userPrivilegeDic = new Dictionary<string, List<UserPrivilegeModel>>();

        public UserModels Models 
        {
            get
            {
                return _userModels;
            }
            set
            { 
                _userModels = value;
                OnUserModelsChangeEvent();
            }
        }
        
        /// <summary>
        /// Rebuilds all three dictionaries by walking the collection in order, so each user name
        /// maps to the fields of its record.
        /// </summary>
        void OnUserModelsChangeEvent()
        {
            _userPasswordDic.Clear();
            _userRoleDic.Clear();
            _userPrivilegeDic.Clear();
            foreach (UserModel model in _userModels)
            {
                // Dictionary.Add throws on a duplicate or null user name, which stops the rebuild
                // and leaves the dictionaries only partly filled.
                _userPasswordDic.Add(model.userName, model.passWord);
                _userRoleDic.Add(model.userName, model.userRole);
                _userPrivilegeDic.Add(model.userName, model.userPrivilegeList);
            }
        }
    }

    public class UserClass:Users, IUsers
    {
        bool _IsUserPassValidate = false;
        /// <summary>
        /// This is the starting role until a login succeeds. ValidateUser changes this same
        /// instance rather than replacing it, so a reference obtained earlier from GetRole or
        /// CurrentUser sees later role changes.
        /// </summary>
        UserRoleModel _role = new UserRoleModel(){role=UserRoles.USER,IsHasthisRole=true};
        List<UserPrivilegeModel> _privilede = new List<UserPrivilegeModel>();
        bool _IsSuperUserPrivilege = false;
        /// <summary>
        /// This is the same object handed to Models in the constructor, so an in-place edit
        /// followed by reassigning Models triggers the rebuild.
        /// </summary>
        UserModels m_models;

        /// <summary>
        /// Each edit method clears this list and then puts in only the model it just touched.
        /// </summary>
        List<UserModel> temModelsList = new List<UserModel>();
        bool _isDirty = false;//判断自上次保存，用户数据是否发生变化

        UserModel _currentUser = new UserModel();//当前用户
        public UserClass(UserModels _models)
        {
            Models = _models;
            m_models = _models;
        }

        /// <summary>
        /// 角色验证
        /// </summary>
        /// <param name="userPassWord"></param>
        public void ValidateUser(KeyValuePair<string, string> userPassWord)
        {
            if (UserPasswordDic == null)
            {
                _IsUserPassValidate = false;
                return;
            }
            string passWord;
            // A name that is not present leaves passWord null, which takes the invalid branch
            // below.
            UserPasswordDic.TryGetValue(userPassWord.Key, out passWord);

            if (String.IsNullOrEmpty(passWord))
            {
                _IsUserPassValidate = false;
            }
            // A stored SHA-1 digest (40 hex digits) matches only the password it was made from.
            else if ((passWord == userPassWord.Value && !(passWord.Length == 40 && passWord.All(Uri.IsHexDigit))) || passWord == SecurityService.SHA1_Encrypt(userPassWord.Value))
            {
                // Reached when the stored text equals the typed text and does not look like a
                // 40-hex-digit digest, or when it equals the digest of the typed text. For
                // example, stored "abc" with typed "abc" passes the first test. A stored 40-hex
                // value passes only the digest test, so typing the stored value itself is refused.
                _IsUserPassValidate = true;
            }
            else
                _IsUserPassValidate = false;

            // On failure only the two flags are reset. Role, privileges and current user keep the
            // values from the last successful login.
            if (!_IsUserPassValidate)
            {
                _IsSuperUserPrivilege = false;
                return;
            }

            // The key is present here because the rebuild fills the role dictionary alongside the
            // password dictionary. The role is compared as its enum name text.
            string role = UserRoleDic[userPassWord.Key].role.ToString();
            if (!String.IsNullOrEmpty(role))
            {
                // A role name outside these three cases leaves _role and the super-user flag as
                // they were.
                switch (role.ToUpper())
                { 
                    case "SUPERUSER":
                        _role.role = UserRoles.SUPERUSER;
                        _IsSuperUserPrivilege = true;
                        break;
                    case "USER":
                        _role.role = UserRoles.USER;
                        _IsSuperUserPrivilege = false;
                        break;
                    case "GUEST":
                        _role.role = UserRoles.GUEST;
                        _IsSuperUserPrivilege = false;
                        break;
                }

                _privilede = UserPrivilegeDic[userPassWord.Key];
                // The current user holds the password as typed, not the stored text, which may be
                // a digest.
                _currentUser = new UserModel() { userName = userPassWord.Key, passWord = userPassWord.Value, userRole = _role, userPrivilegeList = _privilede };
            }
        }

        #region 数据编辑

        /// <summary>
        /// 添加数据模型
        /// </summary>
        /// <param name="model"></param>
        public void AddModel(UserModel model)
        {
            // Every edit method requires that the last validation succeeded with the SUPERUSER
            // role.
            if (_IsSuperUserPrivilege)
            {
                if (!UserPasswordDic.Keys.Contains(model.userName))
                {

                    temModelsList.Clear();
                    temModelsList.Add(model);
                    _isDirty = true;
                    m_models.Add(model);
                    // Reassigning the same collection is what rebuilds the dictionaries so that
                    // the new name can be found.
                    Models = m_models;
                    WpfMessageService.SafeThreadShowMessage("新用户" + model.userName + "创建成功！", "提示", false, null, false);
                }
                else
                    WpfMessageService.SafeThreadShowWarning("此用户已存在！", "警告", null);
            }
            else
                WpfMessageService.SafeThreadShowWarning("当前用登入用户不具有此权限！", "警告", null);
        }

        /// <summary>
        /// 删除数据模型
        /// </summary>
        /// <param name="model"></param>
        public void RemoveModel(UserModel model)
        {
            if (_IsSuperUserPrivilege)
            {

                // If the name is not present, nothing changes and no message is shown.
                if (UserPasswordDic.Keys.Contains(model.userName))
                {
                    temModelsList.Clear();
                    temModelsList.Add(model);
                    _isDirty = true;
                    // The index is the name's position among the dictionary keys, which the
                    // rebuild inserted in collection order.
                    m_models.RemoveAt(UserPasswordDic.Keys.ToList().IndexOf(model.userName));
                    Models = m_models;
                }
            }
            else
                WpfMessageService.SafeThreadShowWarning("当前用登入用户不具有此权限！", "警告", null);
        }

        /// <summary>
        /// 更新用户
        /// </summary>
        /// <param name="model"></param>
        public void UpdateModel(UserModel model)
        {
            if (_IsSuperUserPrivilege)
            {
                if (UserPasswordDic.Keys.Contains(model.userName))
                {
                    temModelsList.Clear();
                    temModelsList.Add(model);
                    _isDirty = true;
                    // This replaces the record in place at the index found the same way as in
                    // RemoveModel.
                    m_models[UserPasswordDic.Keys.ToList().IndexOf(model.userName)] = model;
                    Models = m_models;
                }
            }
            else
                WpfMessageService.SafeThreadShowWarning("当前用登入用户不具有此权限！", "警告", null);
        }

        /// <summary>
        /// 更新用户
        /// </summary>
        /// <param name="model"></param>
        public void UpdateModelAt(UserModel model, int index)
        {
             // There is no name check here. If the new model's name matches another entry, the
             // rebuild fails at Dictionary.Add.
             if (_IsSuperUserPrivilege)
            {
                temModelsList.Clear();
                temModelsList.Add(model);
                _isDirty = true;
                m_models[index] = model;
                Models = m_models;
            }
             else
                 WpfMessageService.SafeThreadShowWarning("当前用登入用户不具有此权限！", "警告", null);
        }
        #endregion

        #region 接口实现
        /// <summary>
        /// 密码验证
        /// </summary>
        public bool IsUserPassValidate { get { return _IsUserPassValidate; } }

        /// <summary>
        /// 获取当前用户角色
        /// </summary>
        public UserRoleModel GetRole { get { return _role; } }

        /// <summary>
        /// 获取当前用户权限
        /// </summary>
        public List<UserPrivilegeModel> GetPrivilede { get { return _privilede; } }

        /// <summary>
        /// 判断当前用户是否超级用户
        /// </summary>
        public bool IsSuperUserPrivilege { get { return _IsSuperUserPrivilege; } }

        /// <summary>
        /// 判断自上次保存，用户数据是否发生变化
        /// </summary>
        public bool IsDirty { get { return _isDirty; } set { _isDirty = value; } }

        /// <summary>
        /// 获取当前登入用户
        /// </summary>
        public UserModel CurrentUser { get { return _currentUser; } }

        /// <summary>
        /// 获取所有用户
        /// </summary>
        public UserModels AllUsers { get { return Models; } }
        #endregion
    }
}
