/*
 * Lets the user choose which data file types the application may open, and whether it registers
 * file type associations, by keeping the checkboxes in groupBox1's grid in step with
 * ConfigService. On construction the boxes are checked from ConfigService.CanbeOpenedDataTypeList.
 * After that, every click on a box, and the select-all and unselect-all buttons, rebuild that list
 * from the boxes and save it. ChbAutoRegisterTypes sits in the same grid but is left out of the
 * list and drives registration through its own handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ICSharpCode.Core;
using EngineBase;
using EngineBase.GUI;
using EngineBase.Controls;

namespace FileMenuAddin.View
{
    /// <summary>
    /// Interaction logic for FilterConfigControl.xaml
    /// </summary>
    public partial class FilterConfigControl : UserControlEx
    {
        public FilterConfigControl()
        {
            InitializeComponent();

            string filterstring = ConfigService.LastDataFilterString;
            // This must follow InitializeComponent, because it reads the named checkboxes that the
            // XAML creates.
            LoadLastTypeList();
        }

        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            chbBmp.IsChecked = true;
            chbDbf.IsChecked = true;
            chbExcel.IsChecked = true;
            chbGdb.IsChecked = true;
            chbGIf.IsChecked = true;
            chbImg.IsChecked = true;
            chbJpg.IsChecked = true;
            chbLyr.IsChecked = true;
            chbMdb.IsChecked = true;
            chbMxd.IsChecked = true;
            chbMxt.IsChecked = true;
            chbPng.IsChecked = true;
            chbShp.IsChecked = true;

            chbText.IsChecked = true;
            chbTif.IsChecked = true;
            chbTiff.IsChecked = true;
            // Setting IsChecked in code does not raise Click, so CheckBox_Click does not run for
            // these sixteen boxes, and the list is rebuilt once here.
            AddTypeToList();
        }

        private void btnUnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            chbBmp.IsChecked = false;
            chbDbf.IsChecked = false;
            chbExcel.IsChecked = false;
            chbGdb.IsChecked = false;
            chbGIf.IsChecked = false;
            chbImg.IsChecked = false;
            chbJpg.IsChecked = false;
            chbLyr.IsChecked = false;
            chbMdb.IsChecked = false;
            chbMxd.IsChecked = false;
            chbMxt.IsChecked = false;
            chbPng.IsChecked = false;
            chbShp.IsChecked = false;

            chbText.IsChecked = false;
            chbTif.IsChecked = false;
            chbTiff.IsChecked = false;
            // With every box cleared, the rebuilt list is empty, and that empty list is saved.
            AddTypeToList();
        }
        

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            WorkbenchSingleton.Workbench.IsRibbonMenuOpen = false;
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            AddTypeToList();
        }

        private void AddTypeToList()
        {
            try
            {
                // The list is rebuilt from nothing each time. If groupBox1's content is not a
                // Grid, the list stays cleared and nothing is saved.
                ConfigService.CanbeOpenedDataTypeList.Clear();

                if (groupBox1.Content is Grid)
                {
                    foreach (UIElement ui in (groupBox1.Content as Grid).Children)
                    {
                        if (ui is CheckBox)
                        {
                            // ChbAutoRegisterTypes is a setting, not a data type, so it is
                            // skipped. If anything in the loop throws, the empty catch discards
                            // the exception, leaving the list partly refilled and unsaved.
                            if ((ui as CheckBox).Name != this.ChbAutoRegisterTypes.Name && (ui as CheckBox).IsChecked.Value)
                            {
                                // The box's caption text is what TypeCanbeOpenedCls converts into
                                // a TypeCanbeOpened value. The Contains check stops two boxes that
                                // map to the same value from adding it twice.
                                using (TypeCanbeOpenedCls tcop = new TypeCanbeOpenedCls((ui as CheckBox).Content.ToString()))
                                {
                                    if (!ConfigService.CanbeOpenedDataTypeList.Contains(tcop.TurnStringToTypeCanbeOpened))
                                        ConfigService.CanbeOpenedDataTypeList.Add(tcop.TurnStringToTypeCanbeOpened);
                                } 
                            }
                        }
                    }
                    ConfigService.SaveDataFilterString();
                }
            }
            catch
            {
            }
        }
        
        private void LoadLastTypeList()
        {
            try
            {
                ChbAutoRegisterTypes.IsChecked = ConfigService.IsAPPRegiterFileTypes;
                if (groupBox1.Content is Grid)
                {
                    foreach (UIElement ui in (groupBox1.Content as Grid).Children)
                    {
                        if (ui is CheckBox)
                        {
                            if ((ui as CheckBox).Name != this.ChbAutoRegisterTypes.Name)
                                using (TypeCanbeOpenedCls tcop = new TypeCanbeOpenedCls((ui as CheckBox).Content.ToString()))
                                {
                                    // A list holding only TypeCanbeOpened.All checks every type
                                    // box. Boxes are only ever set to checked here, so a box that
                                    // matches nothing keeps its XAML state.
                                    if (ConfigService.CanbeOpenedDataTypeList.Contains(tcop.TurnStringToTypeCanbeOpened) || (
                                        ConfigService.CanbeOpenedDataTypeList.Count == 1 && ConfigService.CanbeOpenedDataTypeList[0] == TypeCanbeOpened.All))
                                        (ui as CheckBox).IsChecked = true;
                                }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void ChbAutoRegisterTypes_Click(object sender, RoutedEventArgs e)
        {
            // The flag is stored first. A checked box then registers every association from
            // FiletypeAssociationDoozer.GetList, and an unchecked one removes each association by
            // its extension.
            ConfigService.IsAPPRegiterFileTypes = (sender as CheckBox).IsChecked.Value;
            List<FiletypeAssociation>  list = FiletypeAssociationDoozer.GetList();
            if ((sender as CheckBox).IsChecked.Value)
            {
                foreach(FiletypeAssociation fa in list)
                {
                    RegisterFiletypesCommand.RegisterToSharpDevelop(fa);
                }
            }
            else // unregister file extension
            {
                foreach (FiletypeAssociation fa in list)
                {
                    RegisterFiletypesCommand.UnRegisterFiletype(fa.Extension);
                }
            }
        }
    }
}
