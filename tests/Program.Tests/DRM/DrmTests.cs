/*
 * Tests of the DRM user store and database helper. Store builds a UserClass over two users: a
 * superuser whose password is kept as its SHA-1 text and a plain user whose password is kept as
 * typed. The tests check sign-in through ValidateUser, which sets IsUserPassValidate and
 * IsSuperUserPrivilege; that edits to the store's user list take effect once handed back to
 * Models; and that a user's privilege list follows its role. The last test runs a parameterised
 * query through the static DatabaseHelper on a new SQLite file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DRM;
using DRM.Core;
using Xunit;
using static DRM.UserModelService;

namespace Program.Tests.DRM
{
    public class DrmTests
    {
        /// <summary>
        /// Each call returns a new store, so tests share no users. The order matters: "admin" is
        /// index 0 and "tom" index 1, which UsersChangedInTheStoreReachSignIn relies on.
        /// </summary>
        static UserClass Store()
        {
            UserModels models = new UserModels();
            models.Add(new UserModel { userName = "admin", passWord = SecurityService.SHA1_Encrypt("root"),
                userRole = new UserRoleModel { role = UserRoles.SUPERUSER, IsHasthisRole = true } });
            models.Add(new UserModel { userName = "tom", passWord = "cat" });
            return new UserClass(models);
        }

        [Fact]
        public void UserClassValidatesPlainAndSha1Passwords()
        {
            UserClass users = Store();
            users.ValidateUser(new KeyValuePair<string, string>("admin", "root"));
            Assert.True(users.IsUserPassValidate);
            // Typing the stored hash itself must fail: a SHA-1-stored password is matched against
            // the hash of what is typed, not against the typed text.
            users.ValidateUser(new KeyValuePair<string, string>("admin", SecurityService.SHA1_Encrypt("root")));
            Assert.False(users.IsUserPassValidate);
            users.ValidateUser(new KeyValuePair<string, string>("tom", "cat"));
            Assert.True(users.IsUserPassValidate);
            users.ValidateUser(new KeyValuePair<string, string>("tom", "dog"));
            Assert.False(users.IsUserPassValidate);
        }

        // AddModel/RemoveModel/UpdateModel act only when IsSuperUserPrivilege is set (their messages are
        // WPF message boxes, which Mono cannot load, so the gate is checked here).
        [Fact]
        public void OnlyTheSuperuserGetsThePrivilegeToEditUsers()
        {
            UserClass users = Store();
            users.ValidateUser(new KeyValuePair<string, string>("admin", "root"));
            Assert.True(users.IsSuperUserPrivilege);
            Assert.Equal(UserRoles.SUPERUSER, users.GetRole.role);
            users.ValidateUser(new KeyValuePair<string, string>("tom", "cat"));
            Assert.False(users.IsSuperUserPrivilege);
        }

        // AddModel/UpdateModel/RemoveModel change the store's own list and hand it back to Models;
        // their messages are WPF (Mono cannot load them), so the test takes the same two steps.
        [Fact]
        public void UsersChangedInTheStoreReachSignIn()
        {
            UserClass users = Store();
            users.AllUsers.Add(new UserModel { userName = "ann", passWord = "owl" });
            // Index 1 is "tom", so this replaces his password. The old password "cat" then fails
            // once the list is assigned back to Models.
            users.AllUsers[1] = new UserModel { userName = "tom", passWord = "dog" };
            users.Models = users.AllUsers;
            users.ValidateUser(new KeyValuePair<string, string>("ann", "owl"));
            Assert.True(users.IsUserPassValidate);
            users.ValidateUser(new KeyValuePair<string, string>("tom", "cat"));
            Assert.False(users.IsUserPassValidate);
            // After "ann" was appended at index 2, index 1 is still "tom", so this removes him and
            // even his new password stops working.
            users.AllUsers.RemoveAt(1);
            users.Models = users.AllUsers;
            users.ValidateUser(new KeyValuePair<string, string>("tom", "dog"));
            Assert.False(users.IsUserPassValidate);
        }

        [Fact]
        public void ADemotedSuperuserLosesTheAllPrivilege()
        {
            UserModel model = new UserModel { userName = "ann", passWord = "owl",
                userRole = new UserRoleModel { role = UserRoles.SUPERUSER, IsHasthisRole = true } };
            Assert.Contains(model.userPrivilegeList, p => p.privilege == UserPrivileges.ALL);
            // Assigning a new role object, rather than changing the old one, is what the privilege
            // list is expected to follow.
            model.userRole = new UserRoleModel { role = UserRoles.USER, IsHasthisRole = true };
            Assert.DoesNotContain(model.userPrivilegeList, p => p.privilege == UserPrivileges.ALL);
        }

        [Fact]
        public void DatabaseHelperRunsAParameterisedQueryOnASQLiteFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            DataProvider provider = DatabaseHelper.GetDataProviderBySource(file);
            DatabaseHelper.InitialDBOperator(provider, DatabaseHelper.GetConnectionString(provider, file));
            IDBOperator db = DatabaseHelper.DBOperator;
            db.ExecuteNonQuery(CommandType.Text, "CREATE TABLE users (name TEXT, role TEXT)");
            db.ExecuteNonQuery(CommandType.Text, "INSERT INTO users VALUES ('admin', 'SUPERUSER'), ('tom', 'USER')");
            // The parameter slots are static helper state: CreateParameters(1) makes one slot,
            // AddParameters fills slot 0, and the next ExecuteDataSet binds "@name" from it.
            DatabaseHelper.CreateParameters(1);
            DatabaseHelper.AddParameters(0, "@name", "tom");
            DataSet ds = db.ExecuteDataSet(CommandType.Text, "SELECT role FROM users WHERE name = @name");
            // The helper is closed before the file is deleted, since an open connection may still
            // hold the file.
            DatabaseHelper.Close();
            File.Delete(file);
            Assert.Equal("USER", Assert.Single(ds.Tables[0].Rows.Cast<DataRow>())[0]);
        }
    }
}
