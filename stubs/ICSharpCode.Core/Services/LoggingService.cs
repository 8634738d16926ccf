// Stand-in for ICSharpCode.Core's logging: ILoggingService, TextWriterLoggingService and the static LoggingService.
using System;
using System.IO;

namespace ICSharpCode.Core
{
    /// <summary>
    /// A log the program writes its messages to.
    /// </summary>
    public interface ILoggingService
    {
        void Info(object message);

        void Error(object message, Exception exception);
    }

    /// <summary>
    /// Writes each message as one line, with time and level, to a text writer.
    /// </summary>
    public class TextWriterLoggingService : ILoggingService
    {
        readonly TextWriter writer;

        public TextWriterLoggingService(TextWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");
            this.writer = writer;
        }

        public void Info(object message)
        {
            Write("INFO", message);
        }

        public void Error(object message, Exception exception)
        {
            Write("ERROR", message + Environment.NewLine + exception);
        }

        void Write(string level, object message)
        {
            lock (writer)
            {
                writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, level, message);
                writer.Flush();
            }
        }
    }

    /// <summary>
    /// Static access to the registered <see cref="ILoggingService"/>; without one, messages go to the console.
    /// </summary>
    public static class LoggingService
    {
        static readonly ILoggingService consoleLog = new TextWriterLoggingService(Console.Out);

        static ILoggingService Service
        {
            get { return ServiceSingleton.GetRequiredService<ILoggingService>(false) ?? consoleLog; }
        }

        public static void Info(object message)
        {
            Service.Info(message);
        }

        public static void Error(object message, Exception exception)
        {
            Service.Error(message, exception);
        }
    }
}
