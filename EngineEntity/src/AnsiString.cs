using System;

namespace EngineEntity
{
    // Wrap a parameter value to force DbType.AnsiString instead of DbType.String
    public class AnsiString
    {
        public AnsiString(string str)
        {
            Value = str;
        }

        /// <summary>
        /// Fixed at construction and never reassigned from outside the class.
        /// </summary>
        public string Value { get; private set; }
    }
}
