using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using EngineEntity;
using EngineEntity.Model;
using Xunit;

namespace Program.Tests.EngineEntity
{
    public class DatabaseTests
    {
        [Fact]
        public void InsertedBaseInfoModelIsReadBackByANewDatabase()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            SQLiteConnection.CreateFile(file);
            using (Database db = new Database("data source=" + file, "System.Data.SQLite"))
            {
                db.OpenSharedConnection();
                using (IDbCommand cmd = db.Connection.CreateCommand())
                {
                    cmd.CommandText = "CREATE TABLE DefTabTELSAVEL (项目名称 TEXT, 流域名称 TEXT, 调查单位 TEXT, 项目负责人 TEXT, 图幅名称 TEXT, 图幅编号 TEXT, " +
                        "图幅范围左上经度 REAL, 图幅范围左上纬度 REAL, 图幅范围右下经度 REAL, 图幅范围右下纬度 REAL)";
                    cmd.ExecuteNonQuery();
                }
                using (Transaction tran = db.GetTransaction())
                {
                    db.Insert(new BaseInfoModel { ProjectName = "项目", MapSheetName = "I50E001001", LeftLongtitude = 116.5, RightLatitude = 39.25 });
                    tran.Complete();
                }
            }
            using (Database db = new Database("data source=" + file, "System.Data.SQLite"))
            {
                BaseInfoModel read = db.Query<BaseInfoModel>(Sql.Builder.Select("*").From("DefTabTELSAVEL")).Single();
                Assert.Equal("项目", read.ProjectName);
                Assert.Equal("I50E001001", read.MapSheetName);
                Assert.Equal(116.5, read.LeftLongtitude);
                Assert.Equal(39.25, read.RightLatitude);
            }
            File.Delete(file);
        }
    }
}
