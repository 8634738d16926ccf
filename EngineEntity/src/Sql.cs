/*
 * Builds SQL text one clause at a time: Builder hands out a fresh empty instance, each clause
 * method appends through Append and returns that same instance so calls chain, and SQL reads the
 * text built so far.
 */
using System.Text;

namespace EngineEntity
{
    /// <summary>
    /// SQL text built clause by clause, e.g. Sql.Builder.Select("*").From("DefTabTELSAVEL").
    /// </summary>
    public class Sql
    {
        private readonly StringBuilder _sql = new StringBuilder();

        public static Sql Builder
        {
            get { return new Sql(); }
        }

        public string SQL
        {
            get { return _sql.ToString(); }
        }

        public Sql Select(params object[] columns)
        {
            return Append("SELECT " + string.Join(", ", columns));
        }

        public Sql From(params object[] tables)
        {
            return Append("FROM " + string.Join(", ", tables));
        }

        private Sql Append(string clause)
        {
            // Clauses after the first go on a new line, so Select("*").From("T") gives "SELECT
            // *\nFROM T".
            if (_sql.Length > 0)
                _sql.Append('\n');
            _sql.Append(clause);
            return this;
        }
    }
}
