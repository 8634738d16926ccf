/*
 * Round-trips one BaseInfoModel through Database over a copy of the shipped BaseInfo.db template.
 * A first Database inserts the model in a transaction and completes it. A second Database on the
 * same file reads table DefTabTELSAVEL back and checks each field, so the row must be committed
 * and mapped both on writing and on reading.
 */
using System;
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
            // A project's BaseInfo.db is a copy of the shipped template.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBFile", "Template", "BaseInfo.db"), file);
            using (Database db = new Database("data source=" + file, "System.Data.SQLite"))
            {
                using (Transaction tran = db.GetTransaction())
                {
                    db.Insert(new BaseInfoModel { ProjectName = "项目", MapSheetName = "I50E001001", LeftLongtitude = 116.5, RightLatitude = 39.25 });
                    // Complete commits the insert. Single() below needs exactly one row, so the
                    // template's table must start empty.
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
