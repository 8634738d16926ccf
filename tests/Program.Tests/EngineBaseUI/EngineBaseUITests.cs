using System;
using System.Collections.Generic;
using EngineBase.Controls;
using EngineBase.Services;
using Xunit;

namespace Program.Tests.EngineBaseUI
{
    /// <summary>
    /// Jobs of EngineBase's part 2 that load no WPF type.
    /// </summary>
    public class EngineBaseUITests
    {
        class QuietTask : IAsynUITask
        {
            public bool IsCancelTask { get { return false; } }
            public string UIInfo { get; set; }
            public AsynUIStatus UIStatus { get; set; }
            public void Run() { }
            public void Cancel() { }
            public event AsynUIInfoChangedEventHandler AsynUIInfoChanged;
        }

        [Fact]
        public void CancelReportsIsCancelTask()
        {
            EngineBaseTaskClass task = new EngineBaseTaskClass();
            List<string> changed = new List<string>();
            task.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            task.Cancel();

            Assert.True(task.IsCancelTask);
            Assert.Contains("IsCancelTask", changed);
        }

        [Fact]
        public void AddTaskRaisesItsOwnEvent()
        {
            object added = null;
            EventHandler handler = (s, e) => added = s;
            AsynUIService.AddTaskEventHandler += handler;
            try
            {
                QuietTask task = new QuietTask();
                AsynUIService.AddTask(task);
                Assert.Same(task, added);
            }
            finally
            {
                AsynUIService.AddTaskEventHandler -= handler;
            }
        }

        [Fact]
        public void GetTreeViewNodeFindsNestedTitles()
        {
            TreeViewHierarchyViewModel leaf = new TreeViewHierarchyViewModel { Title = "BaseLayer" };
            TreeViewHierarchyViewModel root = new TreeViewHierarchyViewModel { Title = "Map" };
            root.Children.Add(leaf);
            TreeViewHierarchyViewModelCollection nodes = new TreeViewHierarchyViewModelCollection { root };

            Assert.Same(leaf, nodes.GetTreeViewNode("BaseLayer"));
            Assert.Same(leaf, nodes.GetTreeViewNode("Layer", false));
            Assert.Null(nodes.GetTreeViewNode("Layer"));
            Assert.Null(nodes.GetTreeViewNode("  "));
        }
    }
}
