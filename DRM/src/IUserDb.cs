/*
 * Declares the kinds of model change and the contract for a user store: the collection of users,
 * credential validation with a name and password pair, add, remove and update of models, and the
 * current user's role, privileges and state flags.
 */
using System.Collections.Generic;

namespace DRM
{
    public enum ModelOperateAction
    {
        add,
        remove,
        update
    }
    public interface IUsers
    {
        UserModelService.UserModels AllUsers { get; }

        void ValidateUser(KeyValuePair<string, string> userPassWord);

        void AddModel(UserModelService.UserModel model);

        void RemoveModel(UserModelService.UserModel model);

        void UpdateModel(UserModelService.UserModel model);
        /// <summary>
        /// Takes an explicit position in AllUsers, in addition to the model being written.
        /// </summary>
        void UpdateModelAt(UserModelService.UserModel model,int index);

        UserModelService.UserRoleModel GetRole { get; }

        List<UserModelService.UserPrivilegeModel> GetPrivilede { get; }

        UserModelService.UserModel CurrentUser { get; }

        bool IsSuperUserPrivilege { get; }

        bool IsUserPassValidate { get; }

        bool IsDirty { get; set; }
    }
}
