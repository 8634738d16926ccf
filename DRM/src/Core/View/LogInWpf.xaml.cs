/*
 * Code-behind for a WPF login control that offers user names found in saved connection settings
 * and fills in the matching password. On load it reads two XML files into the parallel
 * UserNameList and PasswordList and binds the names to the combo box; choosing a name copies the
 * password at the same index. The configure button enables the login button once both fields are
 * filled. The login and close buttons act on the hosting LogInWinFrm singleton.
 */
using DRM.Core.GUI;
using EngineBase;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace DRM.Core.View
{
    /// <summary>
    /// Interaction logic for LogInWpf.xaml
    /// </summary>
    public partial class LogInWpf : EngineBase.Controls.UserControlEx
    {
        ConnectObjService.SDEConnectObj sdeConnectObj = new ConnectObjService.SDEConnectObj();
        ConnectObjService.OracleConnectObj oracleLinkProObj = new ConnectObjService.OracleConnectObj();

        /// <summary>
        /// Both lists are parallel: a password's index always matches its user name's index,
        /// because they are added together and cleared together.
        /// </summary>
        System.Collections.Generic.List<String> UserNameList = new System.Collections.Generic.List<string>();
        System.Collections.Generic.List<String> PasswordList = new System.Collections.Generic.List<string>();

        public LogInWpf()
        {
            InitializeComponent();
        }

        private void btnConfigure_Click(object sender, RoutedEventArgs e)
        {
            if ((String.IsNullOrEmpty(this.cmbUserName.Text)) || (String.IsNullOrEmpty(this.psbPassWord.Password)))
            {
                WpfMessageService.SafeThreadShowWarning("用户名和密码不能为空!", "警告", null);
            }
            else
            {
                this.btnLogIn.IsEnabled = true;
            }
            
        }

        private void btnLogIn_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is set before Hide so that code waiting on the form reads OK.
            GUI.LogInWinFrm.Instance.DialogResult = System.Windows.Forms.DialogResult.OK;
            GUI.LogInWinFrm.Instance.Hide();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            LogInWinFrm.Instance.Dispose();
        }

        private void cmbUserName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = cmbUserName.SelectedIndex;

            try
            {
                // When the selection is cleared, the index is -1 and the list lookup throws; the
                // empty catch keeps the current password.
                this.psbPassWord.Password = PasswordList[index];
            }
            catch
            {

            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            UserNameList.Clear();
            PasswordList.Clear();

            // The SDE file is read before the Oracle file, so when a user name appears in both,
            // the password from the SDE entry is kept.
            ReadXmlInfoOfCatLogContent(DRM.XMLPath.SDEConnectionPropertyPath);
            ReadXmlInfoOfCatLogContent(DRM.XMLPath.OracleConnectionPropertyPath);

            this.cmbUserName.ItemsSource = UserNameList;

        }

        /// <summary>
        /// 读取数据库连接信息中的用户名和密码
        /// </summary>
        /// <param name="path"></param>
        private void ReadXmlInfoOfCatLogContent(string path)
        {
            // The path is passed without an extension, and ".xml" is added here and at Load. A
            // missing file simply adds nothing.
            if (!System.IO.File.Exists(path + ".xml"))
            {
                return;

            }
            try
            {
                string xmlname = path.Substring(path.LastIndexOf('\\') + 1);

                XmlDocument xmlsde = new XmlDocument();
                xmlsde.Load(path + ".xml");
                for (int i = 0; i < xmlsde.DocumentElement.ChildNodes.Count; i++)
                {
                    XmlElement oldXe = (XmlElement)xmlsde.DocumentElement.ChildNodes[i];
                    // Entries with an empty User are skipped, and only the first occurrence of a
                    // name is kept, along with its password.
                    if (!String.IsNullOrEmpty(oldXe.GetAttribute("User")) && (!UserNameList.Contains(oldXe.GetAttribute("User"))))
                    {
                        UserNameList.Add(oldXe.GetAttribute("User"));
                        PasswordList.Add(oldXe.GetAttribute("Password"));
                    }
                }

            }
            catch
            {

            }
        }

    }




}
