/*
 * Shows a WPF splash window with a fixed version line and a settable info text, binds the shell
 * close, minimize and topmost commands to the window, and keeps a toggle button's tooltip in step
 * with its checked state. Static members hold one shared splash instance and split command-line
 * arguments into options and file names. SetCommandLineArgs must run first, or both getters return
 * empty arrays.
 */
namespace EngineBase.GUI {
	using System;
	using ICSharpCode.Core;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Media.Animation;
	using System.Windows.Controls;
	using System.Windows.Interop;
	using System.Windows.Forms;
	/// <summary>
	/// Interaction logic for SplashScreenWpf.xaml
	/// </summary>
	public partial class SplashScreenWpf : System.Windows.Window, ISplashScreen
	{
		const string versionText = "TELSAVEL Sharp Develop 5.0.0.0-RC";
		/// <summary>
		/// Static and shared by every instance; SetCommandLineArgs clears and refills both lists.
		/// </summary>
		static System.Collections.Generic.List<string> requestedFileList = new System.Collections.Generic.List<string>();
		static System.Collections.Generic.List<string> parameterList = new System.Collections.Generic.List<string>();
		
		/// <summary>
		/// Handed out through LockObject for callers to lock on.
		/// </summary>
		private object _lockObject = new object();
		
		public SplashScreenWpf()
		{
			InitializeComponent();
			this.CommandBindings.Add(new CommandBinding(Microsoft.Windows.Shell.SystemCommands.CloseWindowCommand, OnCloseWindow));
			this.CommandBindings.Add(new CommandBinding(Microsoft.Windows.Shell.SystemCommands.TopmostWindowCommand, OnTopmostWindow, OnCanTopmostWindow));
			CommandBindings.Add(new CommandBinding(Microsoft.Windows.Shell.SystemCommands.MinimizeWindowCommand, OnMinimizeWindow, OnCanMinimizeWindow));
			txbVersion.Text = versionText;
		}

		void OnMinimizeWindow(object target, ExecutedRoutedEventArgs e) {
			Microsoft.Windows.Shell.SystemCommands.MinimizeWindow(this);
		}

		void OnCloseWindow(object target, ExecutedRoutedEventArgs e) {
			Microsoft.Windows.Shell.SystemCommands.CloseWindow(this);
		}

		void OnCanMinimizeWindow(object sender, CanExecuteRoutedEventArgs e) {
			// Minimize is offered only when the window's ResizeMode is not NoResize.
			e.CanExecute = ResizeMode != System.Windows.ResizeMode.NoResize;
		}

		void OnTopmostWindow(object target, ExecutedRoutedEventArgs e) {
			Microsoft.Windows.Shell.SystemCommands.TopmostWindow(this);
		}

		void OnCanTopmostWindow(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = true;
		}
		
		public object LockObject {
			get {
				return _lockObject;
			}
		}
		
		public void SetSplashInfo(string info)
		{
			txbInfo.Text = info;
		}
		
		static SplashScreenWpf splashScreen;
		public static SplashScreenWpf SplashScreen {
			get {
				return splashScreen;
			}
			set {
				splashScreen = value;
			}
		}
		
		public static void DisposeSplashScreen()
		{
			// Closes and forgets the instance only while its DialogResult is still unset;
			// otherwise the reference is kept.
			if (splashScreen != null && splashScreen.DialogResult == null) {
				splashScreen.Close();
				splashScreen = null;
			}
		}
		
		public static string[] GetParameterList()
		{
			// Returns a fresh array, so callers cannot change the stored list.
			return parameterList.ToArray();
		}
		
		public static string[] GetRequestedFileList()
		{
			return requestedFileList.ToArray();
		}
		
		public static void SetCommandLineArgs(string[] args)
		{
			requestedFileList.Clear();
			parameterList.Clear();
			foreach (string a in args) {
				// Empty arguments are skipped, which also keeps a[0] from failing.
				if (a.Length == 0) {
					continue;
				}
				if (a[0] == '-' || a[0] == '/') {
					int i = 1;
					// "--name" drops two characters; "-name" and "/name" drop one, so "-x" and
					// "--x" both give "x".
					if (a.Length >= 2 && a[0] == '-' && a[1] == '-') {
						i = 2;
					}
					string par = a.Substring(i);
					// A trailing quote becomes a backslash: "-dir\"" is stored as "dir\\".
					if (par.EndsWith("\"", StringComparison.Ordinal))
						par = par.Substring(0, par.Length - 1) + "\\";
					parameterList.Add(par);
				} else {
					requestedFileList.Add(a);
				}
			}
		}

		void topMostButton_Click(object sender, RoutedEventArgs e) {
			if (topMostButton.IsChecked.Value) {
				topMostButton.ToolTip = EngineBase.Properties.Resources.TopMostCancel;
			} else {
				topMostButton.ToolTip = EngineBase.Properties.Resources.TopMost;
			}
		}

		void Window_Loaded(object sender, RoutedEventArgs e) {
			// The tooltip is set only once the window reports it is loaded.
			if (IsLoaded) {
				if (topMostButton.IsChecked.Value) {
					topMostButton.ToolTip = EngineBase.Properties.Resources.TopMostCancel;
				} else {
					topMostButton.ToolTip = EngineBase.Properties.Resources.TopMost;
				}
			}
		}

	}
}
