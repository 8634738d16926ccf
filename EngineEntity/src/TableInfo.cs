/*
 * Plain holder for a table name, primary key, auto-increment flag and sequence name.
 */
namespace EngineEntity
{
    public class TableInfo
    {
        public string TableName { get; set; }
        public string PrimaryKey { get; set; }
        public bool AutoIncrement { get; set; }
        public string SequenceName { get; set; }
    }
}
