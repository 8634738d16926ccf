namespace EngineEntity
{
    /// <summary>
    /// A record that knows whether it has been edited since it was loaded.
    /// </summary>
    public interface ICanDirty
    {
        bool IsDirty { get; }
    }
}
