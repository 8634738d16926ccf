/*
 * Keeps a list of open Database objects, each identified by a SQLite connection string built from
 * a file path, so that a path is opened once and then reused. Add looks for an existing entry
 * before it creates, opens and stores a new one, and Remove disposes an entry only after taking it
 * out of the list.
 */
using System.Collections.Generic;
using EngineEntity;

namespace EngineBase
{
    public class DatabasePetaPocoService : IDatabaseServiceContainer
    {
        const string _dbSourStr = "data source=";

        public Database Add(string fullDbPath, string providName = "System.Data.SQLite")
        {
            Database db;
            // A null or empty path gets no database, so callers must handle null.
            if (fullDbPath == null || fullDbPath == "") return null;
            db = GetDatabaseByConnectString(fullDbPath);
            if (db == null)
            {
                db = new Database(_dbSourStr + fullDbPath, providName);
                db.OpenSharedConnection();
                this.DbCollection.Add(db);
            }
            return db;
        }

        public bool Remove(string deleteDbFullPath)
        {
            bool deleted = false;
            Database d = this.GetDatabaseByConnectString(deleteDbFullPath);
            if (d != null) deleted = this.DbCollection.Remove(d);
            if (deleted) d.Dispose();
            return deleted;
        }

        public Database GetDatabaseByConnectString(string QueryDbFullPath)
        {
            // The match is an exact string comparison, so two spellings of the same file, for
            // example with different case or separators, count as different databases.
            string ConStr = _dbSourStr + QueryDbFullPath;
            foreach (Database item in this.DbCollection)
                if (item.Connection != null && item.Connection.ConnectionString == ConStr)
                    return item;
            return null;
        }

        readonly List<Database> _dbCollection=new List<Database>();

        public List<Database> DbCollection
        {
            get { return _dbCollection; }
        }
    }
}
