/*
 * Form for editing a project's base information, bound to the shared ProjectCatalog.baseInfoModel.
 * When loaded, it points its DataContext at that model and the degree panel at the
 * RationDegreeModel singleton. The confirm button requires both names to be filled in. It then
 * builds a path under the configured base project folder and inserts the model into BaseInfo.db
 * inside one transaction. Finally it reports success or failure in a message box.
 */
using EngineBase.Services;
using System.Windows;
using System.Windows.Controls;
using DbPath = EngineBase.Services.DbPath;
namespace RasterTransAddin.View
{
    /// <summary>
    /// EditProjectView.xaml 的交互逻辑
    /// </summary>
    public partial class EditProjectView : UserControl
    {
        public EditProjectView()
        {
            InitializeComponent();
            but_sure.Click += new RoutedEventHandler(but_sure_Click);
            // The base folder is read once, at construction. Later configuration changes do not
            // reach an open form.
            foldPath = DbPath.Config.BaseProjectPath;
            this.Loaded += NewProject_Loaded;
        }
        string foldPath = "";
        string baseinfopath = "";
        private void but_sure_Click(object sender, RoutedEventArgs e)
        {
            // Only empty text is rejected; whitespace-only names pass.
            if (ProjectName.Text == "" || SheetName.Text == "")
            {
                MessageBox.Show("请填写必填信息【图幅名称，项目名称】！", "提示");
                return;
            }
            // The sheet name goes into the path unchanged. For example, sheet "A1" gives
            // <root>\新建数据\A1\BaseInfo.db.
            baseinfopath = foldPath + "\\新建数据\\" + SheetName.Text + "\\BaseInfo.db";
            var petaDb = SamplePlotsHandle.CreateDbIfGetNull(baseinfopath);
            // Becomes true only after Complete. Any exception in the block is swallowed and turns
            // into the failure message below.
            bool saved = false;
            using (var tran = petaDb.GetTransaction())
            {
                try
                {
                    //1、基础信息
                    new System.Collections.Generic.List<EngineEntity.Model.BaseInfoModel>() { RasterTransAddin.Model.ProjectCatalog.baseInfoModel }
                    .ForEach(pIt =>
                    {
                        petaDb.Insert(pIt);
                    });
                    tran.Complete();
                    saved = true;
                }
                catch
                {
                }
            }
            // The database is disposed after the transaction scope ends, whether or not the insert
            // succeeded.
            petaDb.Dispose();
            if (!saved)
            {
                MessageBox.Show("基础信息保存失败！", "提示");
                return;
            }
            MessageBox.Show("基础信息已修改完成!", "提示");
        }

        void NewProject_Loaded(object sender, RoutedEventArgs e)
        {
            // The form edits the same static object that the confirm button inserts, so changes
            // made in the form are what gets saved.
            this.DataContext = RasterTransAddin.Model.ProjectCatalog.baseInfoModel;
            // CreateInstance runs before Instance is read on the next line.
            EngineEntity.Model.RationDegreeModel.CreateInstance();
            DegreePanle.DataContext = EngineEntity.Model.RationDegreeModel.Instance;
        }
    }
}
