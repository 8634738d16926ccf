/*
 * Tests RasterTransAddin's view models for submitting projects to the central database and for
 * checking projects before a merge. All of them use SQLite files in temporary folders. Execute
 * runs SQL statements on a database file. Command builds a statement with one @name parameter for
 * any connection, local or central. SurveyProject builds a project folder with a field-survey
 * table. The submit test closes forms on a timer so that the submit call can return.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EngineBase.Services.DbPath;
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
            // System.Data.SQLite creates a missing file when the connection opens, so this also
            // makes the database file that SurveyProject names.
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + dbFile))
            {
                conn.Open();
                foreach (string sql in sqls)
                    new SQLiteCommand(sql, conn).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The value travels as a parameter, not spliced into the SQL. The same helper serves the
        /// project's own connection and Config.Database.Connection.
        /// </summary>
        static IDbCommand Command(IDbConnection connection, string sql, string name)
        {
            IDbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@name";
            parameter.Value = name;
            command.Parameters.Add(parameter);
            return command;
        }

        /// <summary>
        /// 提交至中心库: a project folder (the template's BaseInfo.db with the project's row) is added
        /// under its project name, ticked and submitted into the table of the same name in the
        /// program's central DBFile\DBbase.db. The message box that reports it is answered.
        /// </summary>
        [Fact]
        public void SubmittedProjectLandsInTheCentralDatabase()
        {
            ProjectFilesTests.InOutputFolder(() =>
            {
                // The GUID project name is unique, so the submitted row can be found in, and later
                // deleted from, the shared central table.
                string name = Guid.NewGuid().ToString("N"), project = NewTempDir();
                File.Copy(Path.Combine(Config.DBRootPath, "Template", "BaseInfo.db"), Path.Combine(project, "BaseInfo.db"));
                using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(project, "BaseInfo.db")))
                {
                    conn.Open();
                    // The template's table gets one row with this name and sheet H49. The same
                    // sheet value is read back from the central database.
                    Command(conn, "INSERT INTO DefTabTELSAVEL (项目名称, 图幅名称) VALUES (@name, 'H49')", name).ExecuteNonQuery();
                }
                // The order matters: set the folder, add its project to the list, tick every
                // entry, then submit.
                SubmitToCenterDbModelView model = SubmitToCenterDbModelView.CreateInstance();
                model.ImportDataPath = project;
                model.AddtionalInfoToImportDataMethod();
                model.SelectedAllCommandMethod();
                // A WinForms timer ticks only while a message loop runs, such as that of a modal
                // form shown during the submit. Every 200 ms it then closes each open form, so
                // SubMitToCentralMethod can return.
                Timer timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(f => f.Close());
                timer.Start();
                try
                {
                    model.SubMitToCentralMethod();
                    // After the submit, the model lists exactly one central record, the one just
                    // sent.
                    Assert.Equal(name, Assert.Single(model.CurrentCenterDbData).ProjectName);
                    using (IDbCommand command = Command(Config.Database.Connection, "SELECT 图幅名称 FROM BaseInfo WHERE 项目名称 = @name", name))
                        Assert.Equal("H49", command.ExecuteScalar());
                }
                finally
                {
                    // Runs even when an assertion fails: stops the timer and deletes the test's
                    // row from the central BaseInfo table, so later runs start without it.
                    timer.Stop();
                    using (IDbCommand command = Command(Config.Database.Connection, "DELETE FROM BaseInfo WHERE 项目名称 = @name", name))
                        command.ExecuteNonQuery();
                }
            });
        }

        static string SurveyProject(string root, string name, string insertRows)
        {
            string dir = Path.Combine(root, name);
            Directory.CreateDirectory(dir);
            // The database is named after the table the check reports (TableName is asserted as
            // the file's base name). Its rows are numbered by rygid and carry a field number and a
            // disaster name.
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
            // HP001 is in both projects, with rygid 1 in the first and 7 in the second. HP002 and
            // HP003 each appear once, so they must not be reported.
            string first = SurveyProject(root, "prjA_A123", "INSERT INTO DefTabTELSAVEL VALUES (1, 'HP001', '山体滑坡'), (2, 'HP002', '甲')");
            string second = SurveyProject(root, "prjA_B456", "INSERT INTO DefTabTELSAVEL VALUES (7, 'HP001', '山体滑坡'), (8, 'HP003', '乙')");
            MergeProViewModel merge = new MergeProViewModel();
            merge.MergeProSrcColl.Add(new MergeProSourceM(merge.MergeProSrcColl, first));
            merge.MergeProSrcColl.Add(new MergeProSourceM(merge.MergeProSrcColl, second));

            List<RepeatCodeInfo> repeats = merge.VerificationRepeat();

            RepeatCodeInfo info = Assert.Single(repeats);
            Assert.Equal("滑坡点", info.TableName);
            // Each entry splits on '#' into number, name, project and rygid. The project part
            // (index 2) is dropped and the rest sorted, so "HP001#山体滑坡#…#7" compares as
            // "HP001#山体滑坡#7".
            Assert.Equal(new[] { "HP001#山体滑坡#1", "HP001#山体滑坡#7" },
                info.CodeValueList.Select(a => a.Split('#')).Select(a => a[0] + "#" + a[1] + "#" + a[3]).OrderBy(a => a));
            // Only the rygid from the second project is listed as a repeat.
            Assert.Equal(new[] { 7 }, info.RygidList);
        }

        /// <summary>
        /// Of three projects only the first and the third share HP001, and the first holds a record
        /// with no disaster name before it: the check compares every pair of projects, not only
        /// neighbours, and reads past the unnamed record.
        /// </summary>
        [Fact]
        public void MergeCheckComparesEveryPairOfProjects()
        {
            string root = NewTempDir();
            MergeProViewModel merge = new MergeProViewModel();
            // Only the first and third projects share HP001 (rygids 2 and 9), and the middle one
            // matches neither. The first project's row 1 has a NULL name ahead of HP001, so the
            // check must read past it.
            foreach (string project in new[] {
                SurveyProject(root, "prjA_A123", "INSERT INTO DefTabTELSAVEL VALUES (1, 'HP000', NULL), (2, 'HP001', '山体滑坡')"),
                SurveyProject(root, "prjA_B456", "INSERT INTO DefTabTELSAVEL VALUES (4, 'HP002', '甲')"),
                SurveyProject(root, "prjA_C789", "INSERT INTO DefTabTELSAVEL VALUES (9, 'HP001', '山体滑坡')") })
                merge.MergeProSrcColl.Add(new MergeProSourceM(merge.MergeProSrcColl, project));

            RepeatCodeInfo info = Assert.Single(merge.VerificationRepeat());
            Assert.Equal(new[] { "HP001#山体滑坡#2", "HP001#山体滑坡#9" },
                info.CodeValueList.Select(a => a.Split('#')).Select(a => a[0] + "#" + a[1] + "#" + a[3]).OrderBy(a => a));
        }
    }
}
