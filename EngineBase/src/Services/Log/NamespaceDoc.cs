namespace EngineBase.Services.Log
{
    /// <summary>
    /// 日志服务的命名空间（调用方只引用此命名空间）
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
