/*
 * Binds the application's menu commands to the file-browser window and holds the connect and
 * disconnect logic that both the menu and the device monitor use. LinkAndroid and DisLinkAndroid
 * run their work through WorkbenchSingleton.SafeThreadCall and share state through static
 * PcAdrdCommHelper fields. ConnectedType chooses the MTP or removable-drive path, AndroidRootPath
 * and AndroidNO hold the reported location and model, and IsConnectedAndroid and
 * IsForceDislinkAndroid gate later attempts. Each outcome is reported to the browser window
 * through CallHandler. CommandBindingToWin must run on the window before any menu command can
 * reach these handlers.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using EngineBase;
using EngineBase.GUI;
using EngineBase.Services;
using AndroidAssistant.View;
using System.IO;


namespace AndroidAssistant.Command
{
	/// <summary>
	/// Central location for application commands.
	/// </summary>
	public class MenuCommands
	{
        /// <summary>
        /// Static commands shared by the menu; they do nothing until CommandBindingToWin adds their
        /// handlers to a window.
        /// </summary>
        public static RoutedCommand LinkAndroidCommand = new RoutedCommand();
        public static RoutedCommand DisLinkAndroidCommand = new RoutedCommand();
        public static RoutedCommand ExitCommand = new RoutedCommand();
        public static RoutedCommand SupportPadsCommand = new RoutedCommand();
        public static RoutedCommand AboutCommand = new RoutedCommand();

        /// <summary>
        /// Link and disconnect get no CanExecute handler here, unlike Exit and the supported-pads
        /// command.
        /// </summary>
        public static void CommandBindingToWin(AndroidFilesBrowserWin win)
        {
            win.CommandBindings.Add(new CommandBinding(MenuCommands.LinkAndroidCommand, LinkAndroidCommand_Excuted));
            win.CommandBindings.Add(new CommandBinding(MenuCommands.DisLinkAndroidCommand, DisLinkAndroidCommand_Excuted));

            win.CommandBindings.Add(new CommandBinding(MenuCommands.ExitCommand, Exit_Excuted, Exit_CanExcuted));
            win.CommandBindings.Add(new CommandBinding(MenuCommands.SupportPadsCommand, SupportPadsCommand_Excuted, SupportPadsCommand_CanExcuted));
            win.CommandBindings.Add(new CommandBinding(MenuCommands.AboutCommand, AboutCommand_Excuted));

        }
        /// <summary>
        /// Menu link restarts the monitor if a failure stopped it and clears the forced-disconnect
        /// flag that LinkAndroid checks first. It then links with showTip true so the user sees
        /// success or failure.
        /// </summary>
        private static void LinkAndroidCommand_Excuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (StartMonitorCommand.Instance.IsMonitor==false)
                StartMonitorCommand.Instance.Run();
            PcAdrdCommHelper.IsForceDislinkAndroid = false;
            LinkAndroid(true);
           

        }

        /// <summary>
        /// showTip defaults to false because StartMonitorCommand's connect timer also calls this
        /// every 5 s, where no message should pop up; only the menu passes true.
        /// </summary>
        public static void LinkAndroid(bool showTip = false)
        {
            WorkbenchSingleton.SafeThreadCall((Action)(() =>
                {
                    // Nothing happens while the user has forced a disconnect or the monitor is
                    // stopped. Since the failure paths below call Stop, automatic attempts end
                    // until the menu link command calls Run again.
                    if (PcAdrdCommHelper.IsForceDislinkAndroid || StartMonitorCommand.Instance.IsMonitor == false)
                        return;
                    // ConnectedType is set by StartMonitorCommand.IsLink before each timer call.
                    // It is MTP for a supported tablet, or for removable drives whose roots do not
                    // exist, and Removable when at least one removable root exists.
                    if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.MTP)
                    {

                        // There are two MTP paths. With the browser window not loaded, an existing
                        // link (IsConnecting returns 1) is only read back and anything else starts
                        // ConnAdrd. With it loaded, ConnAdrd runs only when IsConnecting returns
                        // 0, and any other value leaves everything unchanged.
                        if (AndroidFilesBrowserWin.Instance.IsLoaded==false)
                        { 
                            if (PcAdrdCommHelper.IsConnecting() == 1)
                            {
                                if (showTip)
                                    NotifyMessageTipService.Tip("消息", "已连接...", "", null);

                                // The native calls return pointers to ANSI strings, which are
                                // copied into managed strings before being stored and passed to
                                // CallHandler.
                                IntPtr iptr = PcAdrdCommHelper.GetAdrdRootPath();
                                IntPtr iptr_no = PcAdrdCommHelper.GetAdrdModel();
                                PcAdrdCommHelper.AndroidRootPath = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(iptr);
                                PcAdrdCommHelper.AndroidNO = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(iptr_no);
                                if (AndroidFilesBrowserWin.Instance != null)
                                {
                                    AndroidFilesBrowserWin.Instance.CallHandler(AndroidConnectedStatus.Connected, PcAdrdCommHelper.AndroidRootPath, PcAdrdCommHelper.AndroidNO);

                                }
                                PcAdrdCommHelper.IsConnectedAndroid = true;
                            }
                            else
                            {
                                // The wait indicator is shown only for the duration of the
                                // ConnAdrd call.
                                AsynProgressUIDisplay.ShowWaitCircle();
                                int ret = PcAdrdCommHelper.ConnAdrd();
                                AsynProgressUIDisplay.StopProgressUI();
                                // For the ConnAdrd result, 0 reads path and model and reports
                                // Connected, and -1 reports failure. Any other value changes no
                                // state and raises no event.
                                if (ret == 0)
                                {
                                    IntPtr iptr = PcAdrdCommHelper.GetAdrdRootPath();
                                    PcAdrdCommHelper.AndroidRootPath = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(iptr);
                                    IntPtr iptr_no = PcAdrdCommHelper.GetAdrdModel();
                                    PcAdrdCommHelper.AndroidNO = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(iptr_no);
                                    if (AndroidFilesBrowserWin.Instance != null)
                                    {
                                        AndroidFilesBrowserWin.Instance.CallHandler(AndroidConnectedStatus.Connected, PcAdrdCommHelper.AndroidRootPath, PcAdrdCommHelper.AndroidNO);

                                    }
                                    PcAdrdCommHelper.IsConnectedAndroid = true;
                                }
                                else if (ret == -1)
                                {
                                    // Stopping the monitor disposes both timers, so after a failed
                                    // attempt nothing retries until the menu link command restarts
                                    // monitoring.
                                    StartMonitorCommand.Instance.Stop();
                                    if (showTip)
                                        WpfMessageService.SafeThreadShowWarning("连接失败...\n请确保启动USB调试，且启动对应平板软件.", "连接失败...");
                                    // Path and model are cleared so the Disconnected report and
                                    // later reads see empty strings, not the last device.
                                    PcAdrdCommHelper.AndroidRootPath = "";
                                    PcAdrdCommHelper.AndroidNO = "";
                                    if (AndroidFilesBrowserWin.Instance != null)
                                    {
                                        AndroidFilesBrowserWin.Instance.CallHandler(AndroidConnectedStatus.DisConnected, "", "");

                                    }
                                    PcAdrdCommHelper.IsConnectedAndroid = false;


                                }
                            }
                        }
                        else
                        {
                                if (PcAdrdCommHelper.IsConnecting() == 0)
                                {
                                    AsynProgressUIDisplay.ShowWaitCircle();
                                    int ret = PcAdrdCommHelper.ConnAdrd();
                                    AsynProgressUIDisplay.StopProgressUI();
                                    if (ret == 0)
                                    {
                                        IntPtr iptr = PcAdrdCommHelper.GetAdrdRootPath();
                                        PcAdrdCommHelper.AndroidRootPath = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(iptr);
                                        IntPtr iptr_no = PcAdrdCommHelper.GetAdrdModel();
                                        PcAdrdCommHelper.AndroidNO = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(iptr_no);
                                        if (AndroidFilesBrowserWin.Instance != null)
                                        {
                                            AndroidFilesBrowserWin.Instance.CallHandler(AndroidConnectedStatus.Connected, PcAdrdCommHelper.AndroidRootPath, PcAdrdCommHelper.AndroidNO);

                                        }
                                        PcAdrdCommHelper.IsConnectedAndroid = true;
                                    }
                                    else if (ret == -1)
                                    {
                                        StartMonitorCommand.Instance.Stop();
                                        if (showTip)
                                            WpfMessageService.SafeThreadShowWarning("连接失败...\n请确保启动USB调试，且启动对应平板软件.", "连接失败...");
                                        PcAdrdCommHelper.AndroidRootPath = "";
                                        PcAdrdCommHelper.AndroidNO = "";
                                        if (AndroidFilesBrowserWin.Instance != null)
                                        {
                                            AndroidFilesBrowserWin.Instance.CallHandler(AndroidConnectedStatus.DisConnected, "", "");

                                        }
                                        PcAdrdCommHelper.IsConnectedAndroid = false;


                                    }
                                }
                            
                        }
                      

                    }
                    else if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.Removable)
                    {
                        // Removable drives have no model to read, so a fixed label is used as the
                        // device name.
                        PcAdrdCommHelper.AndroidNO = "可移动存储";

                        if (PcAdrdCommHelper.IsForceDislinkAndroid)
                        {
                            PcAdrdCommHelper.AndroidRootPath = "";
                            if (PcAdrdCommHelper.IsConnectedAndroid)
                            {
                                if (AndroidFilesBrowserWin.Instance != null)
                                {
                                    AndroidFilesBrowserWin.Instance.CallHandler(AndroidConnectedStatus.DisConnected, "", "");

                                }
                                PcAdrdCommHelper.IsConnectedAndroid = false;
                            }
               
                        }
                        else
                        {
                            // Collects every removable drive whose root directory exists, each
                            // followed by a semicolon; with E: and F: present this gives
                            // "E:\;F:\;".
                            DriveInfo[] driverinfoarray = DriveInfo.GetDrives();
                            string removableRootPaths = "";
                            foreach (DriveInfo a in driverinfoarray)
                            {
                                if (a.DriveType == DriveType.Removable)
                                {
                                    if (System.IO.Directory.Exists(a.RootDirectory.FullName))
                                    {
                                        removableRootPaths += a.RootDirectory.FullName + ";";
                                    }
                                }
                            }
                            // Acts only when the drive list differs from the stored one, so
                            // repeated polls with the same drives raise nothing. Plugging in F:
                            // beside E: changes "E:\;" to "E:\;F:\;" and reports Connected again
                            // with the whole list.
                            if (PcAdrdCommHelper.AndroidRootPath != removableRootPaths)
                            {
                                // An empty list means every removable drive is gone, so monitoring
                                // stops and Disconnected is reported.
                                if (string.IsNullOrEmpty(removableRootPaths))
                                {
                                    StartMonitorCommand.Instance.Stop();
                                    PcAdrdCommHelper.AndroidRootPath = "";
                                    if (showTip)
                                        WpfMessageService.SafeThreadShowWarning("连接失败...\n请确保启动USB调试，且启动对应平板软件.", "连接失败...");
                                    if (AndroidFilesBrowserWin.Instance != null)
                                    {
                                        AndroidFilesBrowserWin.Instance.CallHandler(AndroidConnectedStatus.DisConnected, "", "");

                                    }
                                    PcAdrdCommHelper.IsConnectedAndroid = false;
                                }
                                else
                                {
                                    PcAdrdCommHelper.AndroidRootPath = removableRootPaths;
                                    if (AndroidFilesBrowserWin.Instance != null)
                                    {
                                        AndroidFilesBrowserWin.Instance.CallHandler(AndroidConnectedStatus.Connected, PcAdrdCommHelper.AndroidRootPath, PcAdrdCommHelper.AndroidNO);

                                    }
                                    PcAdrdCommHelper.IsConnectedAndroid = true;
                                }
                            }
                        }


                    }
                } ));
        }

        /// <summary>
        /// The force flag is set first so LinkAndroid returns at once on later timer ticks.
        /// StartMonitorCommand.IsLink clears it when no device is found or the detected kind of
        /// device changes, so a manual disconnect lasts until then.
        /// </summary>
        private static void DisLinkAndroidCommand_Excuted(object sender, ExecutedRoutedEventArgs e)
        {
            PcAdrdCommHelper.IsForceDislinkAndroid = true;
            DisLinkAndroid();
            PcAdrdCommHelper.IsConnectedAndroid = false;
        }

        public static void DisLinkAndroid()
        {
            WorkbenchSingleton.SafeThreadCall((Action)(() =>
                {
                    if (PcAdrdCommHelper.ConnectedType == AndroidConnectedType.MTP)
                    {


                        // Only an MTP device that IsConnecting reports as linked is disconnected
                        // natively. A failure there is ignored, and the local state below is still
                        // cleared.
                        if (PcAdrdCommHelper.IsConnecting() == 1)
                        {
                            try
                            {
                                PcAdrdCommHelper.DisconnAdrd();
                            }
                            catch
                            { 
                            }
                           

                        }
                        
                    }
                    // Cleared for both connection types. For removable drives the empty path
                    // differs from any drive list, so once linking is allowed again the next
                    // LinkAndroid reports Connected anew.
                    PcAdrdCommHelper.AndroidRootPath = "";
                    PcAdrdCommHelper.AndroidNO = "";
                    if (AndroidFilesBrowserWin.Instance != null)
                    {
                        AndroidFilesBrowserWin.Instance.CallHandler(AndroidConnectedStatus.DisConnected, "", "");

                    }
                } ));
        }

        /// <summary>
        /// Exit hides the window instead of closing it. A sender that is not a Window does nothing,
        /// and errors from Hide are ignored.
        /// </summary>
        private static void Exit_Excuted(object sender, ExecutedRoutedEventArgs e)
        {
            Window win = sender as Window;
            if (win != null)
            {
                try
                {

                    win.Hide();

                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Exit and the supported-pads command are always enabled.
        /// </summary>
        private static void Exit_CanExcuted(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Opens the supported-pads dialog modally, but only when the command reaches a Window
        /// sender.
        /// </summary>
        private static void SupportPadsCommand_Excuted(object sender, ExecutedRoutedEventArgs e)
        {
            Window win = sender as Window;
            if (win != null)
            {
                SurpportPadWin subWin = new SurpportPadWin();
                subWin.ShowDialog();

            }
        }

        private static void SupportPadsCommand_CanExcuted(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// The about dialog is shown modally for any sender.
        /// </summary>
        private static void AboutCommand_Excuted(object sender, ExecutedRoutedEventArgs e)
        {
            AboutWin win = new AboutWin();
            win.ShowDialog();
        }
	}

}
