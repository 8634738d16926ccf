/*
 * Deletes two XML files from the configuration directory, then the log, temp and work directories
 * with their contents, and finally passes the path of StartupApp.exe in the application base
 * directory to Win32API.GetProcess. Each phase swallows its own exceptions, so a failed cleanup
 * still reaches the second call.
 */
using System.IO;


using EngineBase;

namespace StartupApp_Diagnostic
{
    class Program
    {
        static void Main(string[] args)
        {
            EngineBase.IConfigService configService = (EngineBase.IConfigService)new EngineBase.ConfigServiceWrapper();
            // All directory properties are read only after this product name is set.
            EngineBase.ConfigService.CurrentProductName = "DZDC";

            // The first exception ends cleanup at that point and skips the later deletions, but
            // the second try still runs.
            try
            {
                string configureSettingPath = configService.ConfigureDirectory + "\\TelsavelConfigureInfo.xml";
                string configureToolBarPath = configService.ConfigureDirectory + "\\TelsavelSystemToolbarInfo.xml";
                string logDirectory = configService.LogDirectory;
                string tempDirectory = configService.TempDirectory;
                string workDirectory = configService.WorkDirectory;

                if (File.Exists(configureSettingPath))
                    File.Delete(configureSettingPath);

                if (File.Exists(configureToolBarPath))
                    File.Delete(configureToolBarPath);

                // Directory.Delete throws on a missing directory, so this check keeps an absent
                // directory from skipping the rest.
                if (Directory.Exists(logDirectory))
                    Directory.Delete(logDirectory, true);

                if (Directory.Exists(tempDirectory))
                    Directory.Delete(tempDirectory, true);

                if (Directory.Exists(workDirectory))
                    Directory.Delete(workDirectory, true); //删除历史路径
            }
            catch { }


            try
            {
                // Path.Combine supplies the separator, unlike the concatenation above.
                string startupFilePath = System.IO.Path.Combine(configService.AppBaseDirectory, @"StartupApp.exe");

                // Any failure here is swallowed, so Main returns normally either way.
                EngineBase.Services.Win32API.GetProcess(startupFilePath, "");

            }
            catch { }
        }
    }
}
