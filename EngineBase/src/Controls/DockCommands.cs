/*
 * Defines five WPF routed commands for docking a toolbar at the top, left, right or bottom, or
 * floating it, plus static helpers that perform each move. Each helper casts the ToolContainer to
 * IAddToolBar and calls Add with the matching ContainerDock value and false.
 */
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.Core.Fluent;

namespace EngineBase.Controls
{
    public static class DockCommands
    {
		/// <summary>
		/// Backing fields for the command properties below, whose private setters leave only this
		/// class able to assign them.
		/// </summary>
		private static RoutedCommand dockTopCommand;
		private static RoutedCommand dockLeftCommand;
		private static RoutedCommand dockRightCommand;
		private static RoutedCommand dockBottomCommand;
		private static RoutedCommand dockFloatCommand;
		public static RoutedCommand DockTopCommand
		{
			get
			{
				return dockTopCommand;
			}
			private set
			{
				dockTopCommand = value;
			}
		}

		public static RoutedCommand DockLeftCommand
		{
			get
			{
				return dockLeftCommand;
			}
			private set
			{
				dockLeftCommand = value;
			}
		}

		public static RoutedCommand DockRightCommand
		{
			get
			{
				return dockRightCommand;
			}
			private set
			{
				dockRightCommand = value;
			}
		}

		public static RoutedCommand DockBottomCommand
		{
			get
			{
				return dockBottomCommand;
			}
			private set
			{
				dockBottomCommand = value;
			}
		}

		public static RoutedCommand DockFloatCommand
		{
			get
			{
				return dockFloatCommand;
			}
			private set
			{
				dockFloatCommand = value;
			}
		}


		/// <summary>
		/// Runs once before any member of the class is first used, so every command property is
		/// non-null when it is read.
		/// </summary>
		static DockCommands()
		{
			DockCommands.DockTopCommand = new RoutedCommand("DockTop", typeof(DockCommands));
			DockCommands.DockLeftCommand = new RoutedCommand("DockLeft", typeof(DockCommands));
			DockCommands.DockRightCommand = new RoutedCommand("DockRight", typeof(DockCommands));
			DockCommands.DockBottomCommand = new RoutedCommand("DockBottom", typeof(DockCommands));
			DockCommands.DockFloatCommand = new RoutedCommand("DockFloat", typeof(DockCommands));
		}

		/// <summary>
		/// The explicit cast also reaches an explicit interface implementation, and throws
		/// InvalidCastException at run time if the container does not implement IAddToolBar.
		/// </summary>
		public static void DockTop(ToolContainer conainer, ToolBar bar)
		{
			((IAddToolBar)conainer).Add(ContainerDock.Top, bar, false);
		}

		public static void DockLeft(ToolContainer conainer, ToolBar bar)
		{
			((IAddToolBar)conainer).Add(ContainerDock.Left, bar, false);
		}

		public static void DockRight(ToolContainer conainer, ToolBar bar)
		{
			((IAddToolBar)conainer).Add(ContainerDock.Right, bar, false);
		}

		public static void DockBottom(ToolContainer conainer, ToolBar bar)
		{
			((IAddToolBar)conainer).Add(ContainerDock.Bottom, bar, false);
		}

		/// <summary>
		/// Same pattern as the other helpers, with ContainerDock.Float as the target.
		/// </summary>
		public static void DockFloat(ToolContainer conainer, ToolBar bar)
		{
			((IAddToolBar)conainer).Add(ContainerDock.Float, bar, false);
		}
    }
}
