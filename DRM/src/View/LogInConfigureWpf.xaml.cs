/*
 * Edits SDE and Oracle connection settings in a WPF control and stores them as XML files whose
 * root holds one element per connection. On load, the two read methods fill private string lists
 * from the saved files, and those lists become the combo boxes' item sources. Apply builds new SDE
 * and Oracle connection objects from the combo boxes plus the static user name and password. It
 * writes each object into its file, replacing any element with the same name, then closes the
 * hosting form with OK; Close closes it with Cancel. The user name and password must be set
 * through the static setters before Apply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using static DRM.ConnectObjService;
using DRM.GUI;
using EngineBase;
using static DRM.UserModelService;

namespace DRM.View
{
    public partial class LoginConfigureWpf : EngineBase.Controls.UserControlEx
    {

        /// <summary>
        /// Replaced by a new object on every Apply; SDEConnectPropertyObj returns whichever
        /// instance is current.
        /// </summary>
        ConnectObjService.SDEConnectObj CurrentSDEConnectObj = new ConnectObjService.SDEConnectObj();
        ConnectObjService.OracleConnectObj CurrentOracleConnectObj  = new ConnectObjService.OracleConnectObj();

        /// <summary>
        /// These lists are bound as ItemsSource on load, so the read methods clear and refill the
        /// same list objects instead of assigning new ones.
        /// </summary>
        private List<string> ServerIPList = new List<string>(); //记录IP列表
        private List<string> ServerInstanceList = new List<string>(); //记录Instance列表
        private List<string> DataBaseList = new List<string>(); //记录DB列表
        /// <summary>
        /// Written as the version of every SDE connection that Apply saves.
        /// </summary>
        private string LinKVersion = "SDE.DEFAULT"; //记录版本，无需登录

        /// <summary>
        /// Refilled by OracleReadXmlInfoOfCatLogContent with each distinct non-empty attribute
        /// value, in file order.
        /// </summary>
        private List<string> ListLinkName = new List<string>(); //记录连接名列表
        private List<string> ListHostOrIP = new List<string>(); //记录IP列表
        private List<string> ListPortNum = new List<string>(); //记录端口列表
        private List<string> ListSID = new List<string>(); //记录SID列表
        private List<string> ListServer = new List<string>(); //记录Server列表
        #region 属性

        /// <summary>
        /// 获取服务器地址
        /// </summary>
        private string m_Server
        { 
            // Reads cmbNetServerIP even when the direct tab is selected.
            get 
            {
                return cmbNetServerIP.Text; //设定直连后不需要再需要输入服务器地址，故简化为TNS列表中的IP
            } 
        }

        /// <summary>
        /// 获取服务器实例名
        /// </summary>
        private string m_Instance
        {
            get 
            {
                // Tab index 0 is the direct-connection tab; any other index reads the network
                // tab's combo box.
                if (tbcSdeLink.SelectedIndex == 0)
                    return cmbDirectServer.Text;
                else
                    return cmbNetServer.Text;
            }
        }
        /// <summary>
        /// 获取数据库
        /// </summary>
        private string m_DB
        {
            get
            {
                if (tbcSdeLink.SelectedIndex == 0)
                    return cmbDirectDB.Text;
                else
                    return cmbNetDB.Text;
            }
        }

        /// <summary>
        /// 获取Host Name
        /// </summary>
        private string m_HostNameOrIP
        {
            get { return cmbHostNameOrIP.Text; }
        }

        /// <summary>
        /// 获取Port
        /// </summary>
        private string m_PortNum
        {
            get { return cmbPortNum.Text; }
        }

        /// <summary>
        /// After Apply this object's Password is blank unless saving was enabled.
        /// </summary>
        public SDEConnectObj SDEConnectPropertyObj
        {
            get { return CurrentSDEConnectObj; }
        }
        /// <summary>
        /// Unlike the SDE object, this one keeps the password in memory; only the written XML
        /// blanks it when saving is off.
        /// </summary>
        public OracleConnectObj OracleConnectPropertyObj
        {
            get { return CurrentOracleConnectObj; }
        }

        /// <summary>
        /// False by default, so passwords are left out unless a caller turns saving on before
        /// Apply.
        /// </summary>
        private bool _isSaveUserNameAndPassword = false;
        public bool IsSaveUserNameAndPassword
        {
            set { _isSaveUserNameAndPassword = value; }
        }
        /// <summary>
        /// Static, so the value is shared by every instance and must be set before Apply builds the
        /// connection objects.
        /// </summary>
        private static string _userName = "";
        public static string m_UserName
        {
            set { _userName = value; }
        }
        private static string _password = "";
        public static string m_PassWord
        {
            set { _password = value; }
        }
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public LoginConfigureWpf()
        {
            InitializeComponent();
        }
          /// <summary>
        /// 检验是否所有参数已被输入
        /// </summary>
        private bool CheckAllPatameterIsFIll()
        {
            // Required fields depend on the tab: the direct tab needs only the instance, and the
            // network tab needs the server IP and the instance. Both tabs need host and port, plus
            // the SID or the service name for whichever radio button is checked.
            if (tbcSdeLink.SelectedIndex == 0)
            {
                if (string.IsNullOrEmpty(cmbDirectServer.Text) == true) return false;
            }
            else
            {
                if (string.IsNullOrEmpty(cmbNetServerIP.Text) == true) return false;
                if (string.IsNullOrEmpty(cmbNetServer.Text) == true) return false;
            }

            if (string.IsNullOrEmpty(cmbHostNameOrIP.Text) == true) return false;
            else if (string.IsNullOrEmpty(cmbPortNum.Text) == true) return false;
            else
            {
                if (rabSID.IsChecked.Value)
                    if (string.IsNullOrEmpty(cmbSID.Text) == true) return false;
                if (rabServiceName.IsChecked.Value)
                    if (string.IsNullOrEmpty(cmbServiceName.Text) == true) return false;
                return true;

            }
        }

        #region 读取或保存吻连接文件

         /// <summary>
        /// 从XML文件读数据库连接信息
        /// </summary>
        private ArrayList SDEReadXmlInfoOfCatLogContent(string path)
        {
            // Returns one SDEConnectObj per child of the root, using the element name as the
            // connection name, or null when the file is missing or loading fails. As a side effect
            // it rebuilds the server, instance and database lists.
            ArrayList sdeConnectObjList = new ArrayList();
            // A missing file returns before the lists are cleared, so they keep their earlier
            // contents.
            if (!File.Exists(path + ".xml"))
            {
                return null;
            }
            try
            {
                string TreeNodeName = path.Substring(path.LastIndexOf('\\') + 1);
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(path + ".xml");

                ServerInstanceList.Clear();
                DataBaseList.Clear();
                ServerIPList.Clear();


                for (int i = 0; i < xmldoc.DocumentElement.ChildNodes.Count; ++i)
                {
                    // The cast expects every child to be an element; if any step throws, the catch
                    // returns null and the lists may be partly filled.
                    XmlElement xe = (XmlElement)xmldoc.DocumentElement.ChildNodes[i];
                    // Contains keeps each value once, so two connections on the same server add
                    // that server a single time.
                    if (!string.IsNullOrEmpty(xe.GetAttribute("Server")))
                    {
                        if (!ServerIPList.Contains(xe.GetAttribute("Server")))                      
                            ServerIPList.Add(xe.GetAttribute("Server"));
                    }
                    if (!string.IsNullOrEmpty(xe.GetAttribute("Instance")))
                    {                       
                        if (!ServerInstanceList.Contains(xe.GetAttribute("Instance")))
                            ServerInstanceList.Add(xe.GetAttribute("Instance"));
                    }

                    if (!string.IsNullOrEmpty(xe.GetAttribute("Database")))
                    {     
                        if (!DataBaseList.Contains(xe.GetAttribute("Database")))
                            DataBaseList.Add(xe.GetAttribute("Database"));
                    }

                    SDEConnectObj sdeConnectObj = new SDEConnectObj();
                    sdeConnectObj.Server = xe.GetAttribute("Server");
                    sdeConnectObj.Instance = xe.GetAttribute("Instance");
                    sdeConnectObj.Database = xe.GetAttribute("Database");
                    sdeConnectObj.version = xe.GetAttribute("version");
                    sdeConnectObj.RecentUser = xe.GetAttribute("RecentUser");
                    // The element name is the connection name written by
                    // SDESaveStateTreeViewToXmlFile, so it matches CurrentSDEConnectObj.name.
                    sdeConnectObj.name = xe.Name;

                    sdeConnectObjList.Add(sdeConnectObj);
                }
            }
            catch
            {
                return null;
            }
            return sdeConnectObjList;
        }

        /// <summary>
        /// 保存数据库连接信息到XML文件
        /// </summary>
        private bool SDESaveStateTreeViewToXmlFile(string path)
        {
            // Loads the existing file, removes the element named like the current connection,
            // appends a new element and saves; it returns true whenever it reaches the end.
            XmlDocument xmldoc = new XmlDocument();
            if (File.Exists(path + ".xml"))
            {
                try
                {
                    xmldoc.Load(path + ".xml");

                    ArrayList sdeConnectObjList_Tem = new ArrayList();
                    // Reading again also refreshes the bound lists; the names it returns decide
                    // whether an element must be removed first.
                    sdeConnectObjList_Tem = SDEReadXmlInfoOfCatLogContent(path);


                    ArrayList TreeNodeNameList = new ArrayList();
                    for (int i = 0; i < sdeConnectObjList_Tem.Count; i++)
                    {
                        TreeNodeNameList.Add(((SDEConnectObj)sdeConnectObjList_Tem[i]).name);
                    }

                    // Removing before appending keeps one element per name; the indexer returns
                    // the first child with that name.
                    if (TreeNodeNameList.Contains(CurrentSDEConnectObj.name))
                    {
                        xmldoc.DocumentElement.RemoveChild(
                                xmldoc.DocumentElement[CurrentSDEConnectObj.name]);
                    }
                }
                catch
                {
                    // If Load itself failed, the document is empty and gets a new root; if a later
                    // step failed, the loaded content is kept.
                    if (xmldoc.DocumentElement == null)
                        xmldoc.LoadXml("<Nodes/>");
                }
            }
            else
            {
                //书写xml头文件
                xmldoc.LoadXml("<Nodes/>");
            }


            // CreateElement needs a valid XML name, which checkErorChar supplies by replacing
            // punctuation and adding a letter prefix.
            XmlElement xe = xmldoc.CreateElement(CurrentSDEConnectObj.name);
            xe.SetAttribute("Server", CurrentSDEConnectObj.Server);
            xe.SetAttribute("Instance", CurrentSDEConnectObj.Instance);
            xe.SetAttribute("User", CurrentSDEConnectObj.User);
            // Already blank here unless btnApply_Click kept the password because saving was
            // enabled.
            xe.SetAttribute("Password", CurrentSDEConnectObj.Password);
            xe.SetAttribute("Database", CurrentSDEConnectObj.Database);
            xe.SetAttribute("version", CurrentSDEConnectObj.version);
            xe.SetAttribute("RecentUser", CurrentSDEConnectObj.RecentUser);
            xmldoc.DocumentElement.AppendChild(xe);
            xmldoc.Save(path + ".xml");
            return true;
        }

        /// <summary>
        /// 从XML文件读数据库连接信息
        /// </summary>
        private ArrayList OracleReadXmlInfoOfCatLogContent(string path)
        {
            // Works like the SDE reader, but the connection name comes from the LinkName
            // attribute; it returns null on a missing file or a load failure.
            ArrayList OracleConnectObjList = new ArrayList();
            if (!File.Exists(path + ".xml"))
            {
                return null;
            }
            try
            {
                string TreeNodeName = path.Substring(path.LastIndexOf('\\') + 1);
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(path + ".xml");

                ListLinkName.Clear();
                ListHostOrIP.Clear();
                ListSID.Clear();
                ListServer.Clear();
                ListPortNum.Clear();

                for (int i = 0; i < xmldoc.DocumentElement.ChildNodes.Count; ++i)
                {
                    XmlElement xe = (XmlElement)xmldoc.DocumentElement.ChildNodes[i];
                    if (!string.IsNullOrEmpty(xe.GetAttribute("LinkName")))
                    {
                        if (!ListLinkName.Contains(xe.GetAttribute("LinkName")))
                            ListLinkName.Add(xe.GetAttribute("LinkName"));
                    }
                    if (!string.IsNullOrEmpty(xe.GetAttribute("HostOrIP")))
                    {
                        if (!ListHostOrIP.Contains(xe.GetAttribute("HostOrIP")))
                            ListHostOrIP.Add(xe.GetAttribute("HostOrIP"));
                    }
                    if (!string.IsNullOrEmpty(xe.GetAttribute("SID")))
                    {
                        if (!ListSID.Contains(xe.GetAttribute("SID")))
                            ListSID.Add(xe.GetAttribute("SID"));
                    }
                    if (!string.IsNullOrEmpty(xe.GetAttribute("Server")))
                    {
                        if (!ListServer.Contains(xe.GetAttribute("Server")))
                            ListServer.Add(xe.GetAttribute("Server"));
                    }
                    OracleConnectObj connectObj = new OracleConnectObj();
                    connectObj.Name = xe.GetAttribute("LinkName");
                    connectObj.HostORIP = xe.GetAttribute("HostOrIP");
                    connectObj.SID = xe.GetAttribute("SID");
                    connectObj.Server = xe.GetAttribute("Server");
                    OracleConnectObjList.Add(connectObj);
                }
            }
            catch
            {
                return null;
            }
            return OracleConnectObjList;
        }

        /// <summary>
        /// 保存数据库连接信息到XML文件
        /// </summary>
        private bool OracleSaveStateTreeViewToXmlFile(string path)
        {
            // Works like the SDE save, but the element is named by Name and the password is
            // blanked at write time.
            XmlDocument xmldoc = new XmlDocument();
            if (File.Exists(path + ".xml"))
            {
                try
                {
                    xmldoc.Load(path + ".xml");

                    ArrayList OracleConnectObjList_Tem = new ArrayList();
                    OracleConnectObjList_Tem = OracleReadXmlInfoOfCatLogContent(path);


                    ArrayList TreeNodeNameList = new ArrayList();
                    for (int i = 0; i < OracleConnectObjList_Tem.Count; i++)
                    {
                        TreeNodeNameList.Add(((OracleConnectObj)OracleConnectObjList_Tem[i]).Name);
                    }

                    if (TreeNodeNameList.Contains(CurrentOracleConnectObj.Name))
                    {
                        xmldoc.DocumentElement.RemoveChild(
                                xmldoc.DocumentElement[CurrentOracleConnectObj.Name]);
                    }
                }
                catch
                {
                    if (xmldoc.DocumentElement == null)
                        xmldoc.LoadXml("<Nodes/>");
                }
            }
            else
            {
                //书写xml头文件
                xmldoc.LoadXml("<Nodes/>");
            }

            XmlElement xe = xmldoc.CreateElement(CurrentOracleConnectObj.Name);
            xe.SetAttribute("LinkName", CurrentOracleConnectObj.Name);
            xe.SetAttribute("HostOrIP", CurrentOracleConnectObj.HostORIP);
            xe.SetAttribute("SID", CurrentOracleConnectObj.SID);
            xe.SetAttribute("Server", CurrentOracleConnectObj.Server);
            xe.SetAttribute("User", CurrentOracleConnectObj.User);
            // The password is written only when saving is enabled; CurrentOracleConnectObj keeps
            // it either way.
            xe.SetAttribute("Password", _isSaveUserNameAndPassword ? CurrentOracleConnectObj.Password : "");

            xmldoc.DocumentElement.AppendChild(xe);
            xmldoc.Save(path + ".xml");
            return true;
        }

        #endregion
        #region 事件响应

        /// <summary>
        /// Builds both connection objects from the current inputs, writes the Oracle file and then
        /// the SDE file, and closes the hosting form with OK.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {

            //生成SDE连接对象
            CurrentSDEConnectObj = new ConnectObjService.SDEConnectObj();

            CurrentSDEConnectObj.name = checkErorChar(m_Instance + "_" + m_Server +"_"+_userName);
            CurrentSDEConnectObj.Server = m_Server;
            CurrentSDEConnectObj.Instance = m_Instance;
            CurrentSDEConnectObj.User = _userName;
            CurrentSDEConnectObj.Password = _password;
            // Blanked before saving, so the SDE file and SDEConnectPropertyObj hold no password
            // unless saving is enabled.
            if (!_isSaveUserNameAndPassword)
                CurrentSDEConnectObj.Password ="";
            CurrentSDEConnectObj.Database = m_DB;
            CurrentSDEConnectObj.version = LinKVersion;
            CurrentSDEConnectObj.RecentUser = _userName;

            //生成Oracle连接对象
            CurrentOracleConnectObj = new OracleConnectObj();

            CurrentOracleConnectObj.HostORIP = m_HostNameOrIP;
            // The Oracle connection is named from the host alone, so each save for the same host
            // replaces the same element.
            CurrentOracleConnectObj.Name = checkErorChar(m_HostNameOrIP);
            CurrentOracleConnectObj.User = _userName;
            CurrentOracleConnectObj.Password = _password;
            CurrentOracleConnectObj.Port = m_PortNum;
            // Only the field for the checked radio button is set; the other keeps the new object's
            // default.
            if (rabSID.IsChecked.Value)
            {
                CurrentOracleConnectObj.SID = cmbSID.Text;
            }
            if(rabServiceName.IsChecked.Value)
            {
                CurrentOracleConnectObj.Server = cmbServiceName.Text;
            }

            // An exception from either save leaves this handler before the dialog result is set.
            OracleSaveStateTreeViewToXmlFile(XMLPath.OracleConnectionPropertyPath);
            SDESaveStateTreeViewToXmlFile(XMLPath.SDEConnectionPropertyPath);

            //更新新的列表内容
            DRM.GUI.LoginConfigureWinFrm.Instance.DialogResult = System.Windows.Forms.DialogResult.OK;
            // DialogResult is set before Dispose so that the result is recorded on the form.
            DRM.GUI.LoginConfigureWinFrm.Instance.Dispose();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DRM.GUI.LoginConfigureWinFrm.Instance.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            DRM.GUI.LoginConfigureWinFrm.Instance.Dispose();
        }

        private void rabSID_Checked(object sender, RoutedEventArgs e)
        {
            // The SID box is enabled only while its radio button is checked.
            cmbSID.IsEnabled = rabSID.IsChecked.Value;
        }

        private void rabServiceName_Checked(object sender, RoutedEventArgs e)
        {
            // For the service name only editing is toggled; the combo box stays enabled.
            cmbServiceName.IsEditable = rabServiceName.IsChecked.Value;
        }

        /// <summary>
        /// The readers run first so the lists are filled before binding. The direct and network
        /// tabs share the same instance and database lists, so both tabs offer the same choices.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //先加载各个列表
            SDEReadXmlInfoOfCatLogContent(XMLPath.SDEConnectionPropertyPath);
            OracleReadXmlInfoOfCatLogContent(XMLPath.OracleConnectionPropertyPath);

            cmbDirectDB.ItemsSource = DataBaseList;
            cmbNetDB.ItemsSource = DataBaseList;
            cmbDirectServer.ItemsSource = ServerInstanceList;
            cmbNetServer.ItemsSource = ServerInstanceList;
            cmbNetServerIP.ItemsSource = ServerIPList;
            cmbHostNameOrIP.ItemsSource = ListHostOrIP;
            cmbPortNum.ItemsSource = ListPortNum;
            cmbServiceName.ItemsSource = ListServer;
            cmbSID.ItemsSource = ListSID;
        }

        public static string checkErorChar(string displayName)
        {
            // Each character in the set becomes an underscore; IndexOfAny returns -1 once none
            // remain, which ends the loop.
            int nErorCharIndex = displayName.IndexOfAny(new char[] { '@', '.', ' ', '!', '#', '$', '%', '^', '&', '*', ',', '[', ']', '+', '=', ':', ';', '/', '\\', '(', ')', '"', '\'' });
            while (nErorCharIndex > 0 || nErorCharIndex == 0)
            {
                string strtem = displayName;
                displayName = strtem.Substring(0, nErorCharIndex) + "_" + strtem.Substring(nErorCharIndex + 1);

                nErorCharIndex =displayName.IndexOfAny(new char[] { '@', '.', ' ', '!', '#', '$', '%', '^', '&', '*', ',', '[', ']', '+', '=', ':', ';', '/', '\\', '(', ')', '"', '\'' });
            }
            // The prefix makes the name start with a letter, as XML element names require, even
            // when the input starts with a digit, as an IP address does.
            return "ConnectTo_"+displayName;
        }
        #endregion
    }
}
