using System;

namespace EngineEntity
{
    /// <summary>
    /// A transaction on the database's shared connection. Disposing it without Complete rolls
    /// the work back.
    /// </summary>
    public class Transaction : IDisposable
    {
        private Database _db;

        public Transaction(Database db)
        {
            _db = db;
            _db.BeginTransaction();
        }

        public void Complete()
        {
            _db.CompleteTransaction();
            _db = null;
        }

        public void Dispose()
        {
            if (_db != null)
                _db.AbortTransaction();
        }
    }
}
