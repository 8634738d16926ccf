/*
 * Appends every project name from the current database's BaseInfo table to the shared
 * submit-to-center view model, numbering the rows from 1. It then shows SubmitToCenterDbDovView
 * docked vertically on the workbench.
 */
using System.Linq;
using System.Text;
using ICSharpCode.Core;
using System.Windows;
using EngineBase.GUI;
using RasterTransAddin.View;


namespace RasterTransAddin
{
    public class RasterOPTab_DataInsertTab : AbstractCommand
    {
        public override void Run()
        {
            // Rows are appended to CurrentCenterDbData without clearing it first.
            SubmitToCenterDbModelView model = SubmitToCenterDbModelView.CreateInstance();
            var database = EngineBase.Services.DbPath.Config.Database;
            using (var command = database.Connection.CreateCommand())
            {
                command.CommandText = "select 项目名称 from BaseInfo";
                using (var reader = command.ExecuteReader())
                {
                    // NumProject follows read order, so the third name read gets 3.
                    int i = 1;
                    while (reader.Read())
                    {
                        // GetString(0) reads the first, and only, selected column.
                        string projectName = reader.GetString(0);
                        CentralData data = new CentralData();
                        data.NumProject = i;
                        data.ProjectName = projectName;
                        model.CurrentCenterDbData.Add(data);
                        i++;
                    }
                }
            }

            // The view is shown only after every row has been read and the reader disposed.
            IWorkbench workbench = EngineBase.GUI.FluentWorkbench.Instance;
            SubmitToCenterDbDovView dovView = SubmitToCenterDbDovView.GetInstance;
            workbench.ShowView(dovView, System.Windows.Controls.Orientation.Vertical);
        }

    }
}
