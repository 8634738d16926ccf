using System;

namespace EngineEntity
{
    /// <summary>
    /// Class-level marker. It carries no data, so only its presence matters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ExplicitColumnsAttribute : Attribute
    {
    }

    // For tagging a property as an Ignored column
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreAttribute : Attribute
    {
    }

    // For tagging a property with a different column name
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        /// <summary>
        /// Left null when the parameterless constructor is used.
        /// </summary>
        public string Name { get; set; }

        public ColumnAttribute()
        {
        }

        public ColumnAttribute(string name)
        {
            Name = name;
        }
    }

    // For tagging a property as a result column
    [AttributeUsage(AttributeTargets.Property)]
    public class ResultColumnAttribute : ColumnAttribute
    {
        /// <summary>
        /// Derives from ColumnAttribute, so a lookup by ColumnAttribute also matches this type.
        /// </summary>
        public ResultColumnAttribute()
        {
        }

        public ResultColumnAttribute(string name)
            : base(name)
        {
        }
    }

    // Specify the table name of a poco class
    [AttributeUsage(AttributeTargets.Class)]
    public class TableNameAttribute : Attribute
    {
        public TableNameAttribute(string tableName)
        {
            Value = tableName;
        }

        public string Value { get; private set; }
    }

    // Specify the name of the primary key column on a poco class
    [AttributeUsage(AttributeTargets.Class)]
    public class PrimaryKeyAttribute : Attribute
    {
        public PrimaryKeyAttribute(string primaryKey)
        {
            Value = primaryKey;
            // Every key starts as auto-increment. A caller turns it off by setting autoIncrement =
            // false in the attribute usage.
            autoIncrement = true;
        }
        public string Value { get; private set; }
        /// <summary>
        /// Stays null unless set through the named property.
        /// </summary>
        public string sequenceName { get; set; }

        public bool autoIncrement { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AutoJoinAttribute : Attribute
    {
        public AutoJoinAttribute()
        {
        }
    }
}
