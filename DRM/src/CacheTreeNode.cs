/*
 * Holds in-memory models for database connection settings and for users with roles and privileges.
 * ConnectObjService keeps plain structs of SDE and Oracle connection fields, and
 * OracleLinkItemDescription wraps an Oracle struct to derive a display name and a connection text
 * from it. UserModelService maps role and privilege enums to Chinese display labels and joins them
 * in UserModel, whose role setter rewrites the privilege list so that a SUPERUSER carries a single
 * ALL entry. The ObservableCollection subclasses add no members and serve as change-notifying
 * lists of these models.
 */
using System;
using System.Collections.Generic;

namespace DRM
{
    public class ConnectObjService
    {
        public enum ConnectUserPrivilege
        {
            sysdba
        }
        public enum OracleLinkStatus
        {
            open,
            close
        }
        /// <summary>
        /// A value type, so assigning it to another variable copies every field, and edits to the
        /// copy do not reach the original.
        /// </summary>
        public struct SDEConnectObj
        {
            public string name;//名字
            public string Server;//服务器名字SDE数据库服务
            public string Instance;//实例 SDE数据库服务
            public string User;//用户名
            public string Password;//密码
            public string Database;//OracleExpress服务名
            public string version;//版本
            //缓存数据
            public string RecentUser;//最近使用的用户
        }

        public struct OracleConnectObj
        {
            public string Name;//名字
            public string Server;//服务器名字SDE数据库服务
            public string User;//用户名
            public string Password;//密码
            public string HostORIP;//虚拟机方式
            public string Port;//端口号
            public string SID;//OracleExpress实例
        }

        public class OracleLinkItemDescription
        {
            /// <summary>
            /// Because the struct is a value type, the ConnectDedail getter hands back a copy; to
            /// change one field, read the whole struct, edit it and assign it back through the
            /// setter.
            /// </summary>
            OracleConnectObj _oraConnObj;
            public string LinkName
            {
                get
                {
                    return this.ConnectDedail.Name;
                }
            }

            public string LinkDetail
            {
                get
                {
                    if (String.IsNullOrEmpty(this.ConnectDedail.SID))
                    {
                        return this.ConnectDedail.User + "/" + this.ConnectDedail.Password + "//@"
                            + this.ConnectDedail.HostORIP + ":" + this.ConnectDedail.Port + "/" + this.ConnectDedail.Server;
                    }
                    else
                    {
                        return this.ConnectDedail.User + "/" + this.ConnectDedail.Password + "//@"
                            + this.ConnectDedail.HostORIP + ":" + this.ConnectDedail.Port + "/" + this.ConnectDedail.SID;
                    }


                }
            }

            public OracleConnectObj ConnectDedail
            {
                get
                {
                    return _oraConnObj;
                }
                set
                {
                    _oraConnObj = value;
                }
            }
        }

        /// <summary>
        /// Adds no members; WPF bindings use it to get add and remove notifications for the link
        /// list.
        /// </summary>
        public class OracleLinkItemCollections : System.Collections.ObjectModel.ObservableCollection<OracleLinkItemDescription>
        {

        }

    }

    public class UserModelService
    {
        #region User Model
        public enum UserRoles
        {
            SUPERUSER,//最高管理员
            USER,//普通用户
            GUEST//访客
        }

        public enum UserPrivileges
        {
            SELECT,
            INSERT,
            REMOVE,
            UPDATE,
            ALL

        }



        public class UserRoleModel
        {
            /// <summary>
            /// 角色名
            /// </summary>
            public string RoleName
            {
                // Any role value outside the three handled cases falls to default and yields an
                // empty string.
                get
                {
                    string n = "";
                    switch (this.role)
                    {
                        case UserRoles.SUPERUSER:
                            n = "管理员";
                            break;
                        case UserRoles.GUEST:
                            n = "访客";
                            break;
                        case UserRoles.USER:
                            n = "普通用户";
                            break;
                        default:
                            break;
                    }

                    return n;
                }
            }

            /// <summary>
            /// 是否含有此角色
            /// </summary>
            public bool IsHasthisRole
            {
                get;
                set;
            }

            public UserRoles role
            {
                get;
                set;

            }
        }

        /// <summary>
        /// Adds no members; it serves as a bindable, change-notifying list of role entries.
        /// </summary>
        public class UserRoleModels : System.Collections.ObjectModel.ObservableCollection<UserRoleModel>
        {

        }
        /// <summary>
        /// 用户权限
        /// </summary>
        public class UserPrivilegeModel
        {
            /// <summary>
            /// 用户权限名
            /// </summary>
            public string privilegeName
            {
                // Any privilege value outside the five handled cases yields an empty string.
                get
                {
                    string n = "";
                    switch (this.privilege)
                    {
                        case UserPrivileges.ALL:
                            n = "全部";
                            break;
                        case UserPrivileges.INSERT:
                            n = "插入";
                            break;
                        case UserPrivileges.REMOVE:
                            n = "删除";
                            break;
                        case UserPrivileges.SELECT:
                            n = "选择";
                            break;
                        case UserPrivileges.UPDATE:
                            n = "更新";
                            break;
                        default:
                            break;
                    }

                    return n;
                }
            }

            /// <summary>
            /// 是否含有此权限
            /// </summary>
            public bool IsHasthisPrivilege
            {
                get;
                set;
            }

            public UserPrivileges privilege//角色(权限)
            {
                get;
                set;

            }

        }

        public class UserPrivilegeModels : System.Collections.ObjectModel.ObservableCollection<UserPrivilegeModel>
        {
        }

        public class UserModel
        {
            /// <summary>
            /// A new user starts as an ordinary USER with the role flag set and an empty privilege
            /// list, so both backing fields are non-null before either setter runs.
            /// </summary>
            public UserModel()
            {
                _userRole = new UserRoleModel() 
                { 
                    role = UserRoles.USER, 
                    IsHasthisRole=true
                };
                _userPrivilege = new List<UserPrivilegeModel>();

            }
            public string userName
            {
                get;
                set;
            }

            public string passWord
            {
                get;
                set;
            }

            /// <summary>
            /// 用户角色
            /// </summary>
            public UserRoleModel userRole
            {
                get
                {
                    return _userRole;
                }
                set
                {
                    // The value must not be null, because its role is read before anything else.
                    // Promoting to SUPERUSER empties the current list object in place and leaves
                    // ALL as its only entry.
                    if (value.role == UserRoles.SUPERUSER)
                    {
                        this._userPrivilege.Clear();
                        this._userPrivilege.Add(new UserPrivilegeModel() 
                        { 
                            privilege = UserPrivileges.ALL,
                            IsHasthisPrivilege=true
                        });

                    }
                    else
                    {
                        // Any other entries stay in place. A list built by the SUPERUSER branch
                        // above held only ALL, so a demoted superuser ends with an empty list.
                        this._userPrivilege.RemoveAll(p => p.privilege == UserPrivileges.ALL);
                    }
                    // The role is stored only after the list is adjusted, so userPrivilegeList's
                    // setter still sees the old role until this line runs.
                    _userRole = value;
                }
            }

            /// <summary>
            /// 如果此角色为SUPERUSER,则userPrivilegeList只有一个值UserPrivileges.ALL,否则不为此项
            /// </summary>
            public List<UserPrivilegeModel> userPrivilegeList
            {
                get
                {
                    return _userPrivilege;
                }
                set
                {
                    // While the user is a SUPERUSER, the assignment is silently ignored, so the
                    // ALL-only list stays. Otherwise the caller's list reference is stored, not
                    // copied, and a later promotion to SUPERUSER clears that same list.
                    if (_userRole.role != UserRoles.SUPERUSER)
                        _userPrivilege = value;
                }
            }

            private UserRoleModel _userRole;

            private List<UserPrivilegeModel> _userPrivilege ;

        }


        public class UserModels : System.Collections.ObjectModel.ObservableCollection<UserModel>
        {

        }
        #endregion

    }
}
