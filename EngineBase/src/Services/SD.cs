/*
 * Gives engine code a logging service and a test set-up for the service container. Log looks the
 * logger up on every read instead of caching it, so a logger registered after start-up replaces
 * the console fallback from then on.
 */
using System;
using System.ComponentModel.Design;
using ICSharpCode.Core;

namespace EngineBase.Services
{
    /// <summary>
    /// 引擎服务的静态入口：日志与服务容器的初始化
    /// </summary>
    public static class SD
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every read of Log whose lookup
        /// finds no registered logger.
        /// </summary>
        private static readonly ILoggingService _consoleLog = new TextWriterLoggingService(Console.Out);

        /// <summary>
        /// 已注册的日志服务，未注册时写到控制台
        /// </summary>
        public static ILoggingService Log
        {
            get { return ServiceSingleton.GetRequiredService<ILoggingService>(false) ?? _consoleLog; }
        }

        /// <summary>
        /// 保证 ServiceSingleton.ServiceProvider 是可添加服务的容器（IServiceContainer）；
        /// 已有的提供者作为其上级保留，之前注册的服务仍可取得。
        /// </summary>
        public static void InitializeForUnitTests()
        {
            // The wrap happens only once: a second call finds a container already in place and
            // leaves it, so services added to it are kept.
            if (!(ServiceSingleton.ServiceProvider is IServiceContainer))
                ServiceSingleton.ServiceProvider = new ServiceContainer(ServiceSingleton.ServiceProvider);
        }
    }
}
