using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Windows.Shell;
using EngineBase.ThemeEx;
using SystemCommands = Microsoft.Windows.Shell.SystemCommands;

namespace EngineBase.Controls
{
    /// <summary>
    /// Extended window class with Modern UI specific options.
    /// </summary>
    public class WindowEx : Window
    {
        #region Public fields

        /// <summary>
        /// Identifies the 
        /// <see cref="BackgroundContent"/>
        /// dependency property.
        /// </summary>
        public static readonly DependencyProperty BackgroundContentProperty;

        /// <summary>
        /// Identifies the 
        /// <see cref="IsTitleVisible"/>
        /// dependency property.
        /// </summary>
        public static readonly DependencyProperty IsTitleVisibleProperty;

        /// <summary>
        /// Identifies the 
        /// <see cref="IsTopMostVisible"/>
        /// dependency property.
        /// </summary>
        public static readonly DependencyProperty IsTopMostVisibleProperty;

        #endregion


        #region Private fields

        /// <summary>
        /// Reference to the animation applied to the window background.
        /// </summary>
        private Storyboard backgroundAnimation;

        #endregion

        /// <summary>
        /// Initializes windows class static data.
        /// </summary>
        static WindowEx()
        {
            BackgroundContentProperty = DependencyProperty.Register("BackgroundContent", typeof(object), typeof(WindowEx));
            IsTitleVisibleProperty = DependencyProperty.Register("IsTitleVisible", typeof(bool), typeof(WindowEx), new PropertyMetadata(false));
            // The topmost option is shown by default, while the title is hidden by default.
            IsTopMostVisibleProperty = DependencyProperty.Register("IsTopMostVisible", typeof(bool), typeof(WindowEx), new PropertyMetadata(true));
            Type styleKeyType = typeof(WindowEx);
            // Overriding the style key makes WPF pick the theme style keyed by this type, so
            // derived windows must override it again to get their own style.
            DefaultStyleKeyProperty.OverrideMetadata(styleKeyType, new FrameworkPropertyMetadata(styleKeyType));
        }

        /// <summary>
        /// Initializes window class infrastructures.
        /// </summary>
        public WindowEx()
        {
            DefaultStyleKey = typeof(WindowEx);
            // These bindings let template buttons that use the Shell SystemCommands act on this
            // window. Each CanExecute handler below decides whether its button is enabled.
            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, OnCloseWindow, OnCanCloseWindow));
            CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, OnMaximizeWindow, OnCanResizeWindow));
            CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, OnMinimizeWindow, OnCanMinimizeWindow));
            CommandBindings.Add(new CommandBinding(SystemCommands.RestoreWindowCommand, OnRestoreWindow, OnCanResizeWindow));
            CommandBindings.Add(new CommandBinding(SystemCommands.TopmostWindowCommand, OnTopmostWindow, OnCanTopmostWindow));
        }
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }
        #region Public properties

        /// <summary>
        /// Gets or sets window background animated control.
        /// </summary>
        public object BackgroundContent
        {
            get
            {
                return GetValue(BackgroundContentProperty);
            }
            set
            {
                SetValue(BackgroundContentProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether window title should be visible.
        /// </summary>
        public bool IsTitleVisible
        {
            get
            {
                return (bool)GetValue(IsTitleVisibleProperty);
            }
            set
            {
                SetValue(IsTitleVisibleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the topmost option should be visible.
        /// </summary>
        public bool IsTopMostVisible
        {
            get
            {
                return (bool)GetValue(IsTopMostVisibleProperty);
            }
            set
            {
                SetValue(IsTopMostVisibleProperty, value);
            }
        }


        #endregion

        #region Public methods

        /// <summary>
        /// Performs UI elements initialization.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The storyboard is found by name in the template, and a missing border or storyboard
            // is tolerated. The reference is kept so the animation can be started again later.
            Border border = GetTemplateChild("WindowBorder") as Border;
            if (border != null)
            {
                backgroundAnimation = border.Resources["BackgroundAnimation"] as Storyboard;
                if (backgroundAnimation != null)
                {
                    backgroundAnimation.Begin();
                }
            }
        }

        #endregion

        #region Private methods

        #region AppearanceManager event handling

        private void OnAppearanceManagerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ThemeSource" && backgroundAnimation != null)
            {
                backgroundAnimation.Begin();
            }
        }

        #endregion

        #region Window system commands

        /// <summary>
        /// Performs queries if minimize window command can be executed.
        /// </summary>
        /// <param name="sender">Command sender.</param>
        /// <param name="e">Command event arguments.</param>
        private void OnCanMinimizeWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            // Minimizing is allowed for every ResizeMode except NoResize, so CanMinimize windows
            // can minimize but not maximize or restore.
            e.CanExecute = ResizeMode != ResizeMode.NoResize;
        }

        /// <summary>
        /// Performs window close command.
        /// </summary>
        /// <param name="target">Command invoker element.</param>
        /// <param name="e">Command event arguments.</param>
        private void OnCloseWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.CloseWindow(this);
        }

        /// <summary>
        /// Performs window maximize command.
        /// </summary>
        /// <param name="target">Command invoker element.</param>
        /// <param name="e">Command event arguments.</param>
        private void OnMaximizeWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MaximizeWindow(this);
        }

        /// <summary>
        /// Performs window minimize command.
        /// </summary>
        /// <param name="target">Command invoker element.</param>
        /// <param name="e">Command event arguments.</param>
        private void OnMinimizeWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(this);
        }

        /// <summary>
        /// Performs queries if close window command can be executed.
        /// </summary>
        /// <param name="sender">Command sender.</param>
        /// <param name="e">Command event arguments.</param>
        private void OnCanCloseWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            // Closing is never disabled, whatever the ResizeMode.
            e.CanExecute = true;
        }

        /// <summary>
        /// Performs queries if maximize or restore window command can be executed.
        /// </summary>
        /// <param name="sender">Command sender.</param>
        /// <param name="e">Command event arguments.</param>
        private void OnCanResizeWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            // This check is shared by maximize and restore. Both are enabled only for CanResize
            // and CanResizeWithGrip.
            e.CanExecute = ResizeMode == ResizeMode.CanResize || ResizeMode == ResizeMode.CanResizeWithGrip;
        }

        /// <summary>
        /// Performs window restore command.
        /// </summary>
        /// <param name="target">Command invoker element.</param>
        /// <param name="e">Command event arguments.</param>
        private void OnRestoreWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.RestoreWindow(this);
        }
        /// <summary>
        /// Performs window topmost command.
        /// </summary>
        /// <param name="target">Command invoker element.</param>
        /// <param name="e">Command event arguments.</param>
        private void OnTopmostWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.TopmostWindow(this);
        }

        /// <summary>
        /// Performs queries if topmost window command can be executed.
        /// </summary>
        /// <param name="sender">Command sender.</param>
        /// <param name="e">Command event arguments.</param>
        private void OnCanTopmostWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            // The topmost command is always enabled, whatever the ResizeMode.
            e.CanExecute = true;
        }

        #endregion

        /// <summary>
        /// The base window does nothing on a theme change. Derived windows override this to restyle
        /// themselves.
        /// </summary>
        public virtual void UpdateStyle(ThemeType theme){ }
        #endregion
    }
}
