using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using EngineEntity;
using RasterTransAddin.Model;
using RasterTransAddin.View;
using RasterTransAddin.ViewModel;
using Xunit;

namespace Program.Tests.RasterTransAddin
{
    public class DataExchangeTests
    {
        static string NewTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static void Execute(string dbFile, params string[] sqls)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + dbFile))
            {
                conn.Open();
                foreach (string sql in sqls)
                    new SQLiteCommand(sql, conn).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A folder is accepted for submitting only when every database in it has a table of its
        /// name in the central database.
        /// </summary>
        [Fact]
        public void SubmitAcceptsOnlyFoldersWhoseDatabasesTheCentralDatabaseHolds()
        {
            string central = Path.Combine(NewTempDir(), "DBbase.db");
            Execute(central, "CREATE TABLE BaseInfo (项目名称 TEXT)", "CREATE TABLE 滑坡点 (野外编号 TEXT)");
            string project = NewTempDir();
            Execute(Path.Combine(project, "BaseInfo.db"), "CREATE TABLE DefTabTELSAVEL (项目名称 TEXT)");
            Execute(Path.Combine(project, "滑坡点.db"), "CREATE TABLE DefTabTELSAVEL (野外编号 TEXT)");

            SubmitToCenterDbModelView model = new SubmitToCenterDbModelView();
            MethodInfo tables = typeof(SubmitToCenterDbModelView).GetMethod("GetAllTableNameInDB", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo check = typeof(SubmitToCenterDbModelView).GetMethod("CheckData", BindingFlags.NonPublic | BindingFlags.Instance);
            List<string> tableNames;
            using (Database db = new Database("data source=" + central, "System.Data.SQLite"))
            {
                db.OpenSharedConnection();
                tableNames = (List<string>)tables.Invoke(model, new object[] { db });
            }

            Assert.True((bool)check.Invoke(model, new object[] { project, tableNames }));
            Execute(Path.Combine(project, "崩塌点.db"), "CREATE TABLE DefTabTELSAVEL (野外编号 TEXT)");
            Assert.False((bool)check.Invoke(model, new object[] { project, tableNames }));
            Assert.False((bool)check.Invoke(model, new object[] { NewTempDir(), tableNames }));
        }

        static string SurveyProject(string root, string name, string insertRows)
        {
            string dir = Path.Combine(root, name);
            Directory.CreateDirectory(dir);
            Execute(Path.Combine(dir, "滑坡点.db"), "CREATE TABLE DefTabTELSAVEL (rygid INTEGER PRIMARY KEY, 野外编号 TEXT, 灾害名称 TEXT)", insertRows);
            return dir;
        }

        /// <summary>
        /// Two projects taken back from tablets share the field number HP001: the merge's check
        /// reports it from both, as number#name#project#rygid, and nothing else.
        /// </summary>
        [Fact]
        public void MergeCheckFindsFieldNumbersBothProjectsHold()
        {
            string root = NewTempDir();
            string first = SurveyProject(root, "prjA_A123", "INSERT INTO DefTabTELSAVEL VALUES (1, 'HP001', '山体滑坡'), (2, 'HP002', '甲')");
            string second = SurveyProject(root, "prjA_B456", "INSERT INTO DefTabTELSAVEL VALUES (7, 'HP001', '山体滑坡'), (8, 'HP003', '乙')");
            MergeProViewModel merge = new MergeProViewModel();
            merge.MergeProSrcColl.Add(new MergeProSourceM(merge.MergeProSrcColl, first));
            merge.MergeProSrcColl.Add(new MergeProSourceM(merge.MergeProSrcColl, second));

            List<RepeatCodeInfo> repeats = merge.VerificationRepeat();

            RepeatCodeInfo info = Assert.Single(repeats);
            Assert.Equal("滑坡点", info.TableName);
            Assert.Equal(new[] { "HP001#山体滑坡#1", "HP001#山体滑坡#7" },
                info.CodeValueList.Select(a => a.Split('#')).Select(a => a[0] + "#" + a[1] + "#" + a[3]).OrderBy(a => a));
            Assert.Equal(new[] { 7 }, info.RygidList);
        }
    }
}
