/*
 * Event data that carries one changed object of type T. With the parameterless constructor, the
 * object can be filled in later through ChangedObject.
 */
namespace EngineBase.Collections
{
    using System;

    /// <summary>
    /// 通用EventArgs
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CommonNotifyChangedEventArgs<T> : EventArgs
    {
        private T _changedObject;

        public CommonNotifyChangedEventArgs()
        {
        }

        public CommonNotifyChangedEventArgs(T changedObject)
            : this()
        {
            ChangedObject = changedObject;
        }

        public T ChangedObject
        {
            get { return _changedObject; }
            set { _changedObject = value; }
        }

        public override string ToString()
        {
            // The text comes from the carried object's own ToString, so ChangedObject must be
            // non-null when this is called.
            return ChangedObject.ToString();
        }
    }

}
