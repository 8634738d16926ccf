/*
 * Shows the update history in the window's rich text box once the window has loaded. It asks the
 * shared UpdateLogHelper to load the history logs and then walks its Logs list from the last entry
 * to the first. For each log it builds one paragraph of styled runs: date, id, submitter, tester,
 * a dash rule, then the content items (or a placeholder), ending with a star rule. Each content
 * item's description appears as a hover tooltip.
 */
using System.Windows;
using System.Windows.Media;
using EngineBase.Controls;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace EngineBase.Logging.Controls
{
    /// <summary>
    ///之前更新日志
    /// </summary>
    public partial class UpdateLogsWin : FloatWindow
    {
        /// <summary>
        /// Population is deferred to Loaded rather than done here. Because WPF can raise Loaded
        /// more than once, the list may be rebuilt, which is why LoadUpdateLogs clears the document
        /// first.
        /// </summary>
        public UpdateLogsWin()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(UpdateLogsWin_Loaded);
        }
        
        void UpdateLogsWin_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can still be delivered after the window has been unloaded again, so the
            // document is only rebuilt while it is actually loaded.
            if (this.IsLoaded)
            {
                LoadUpdateLogs();
            }
        }
        
        private void LoadUpdateLogs()
        {
            UpdateLogHelper helper = UpdateLogHelper.Helper;
            // Logs is read only after this call, so it reflects whatever LoadHistoryLogs leaves in
            // the helper.
            helper.LoadHistoryLogs();
            
            // With no logs the document is left exactly as the XAML defined it; nothing is
            // cleared.
            if (helper.Logs.Count > 0)
            {
                FlowDocument doc = this.rtbLog.Document;                
                // Clearing first keeps a repeated Loaded from appending a second copy of every
                // log.
                doc.Blocks.Clear();
                
                // Iterating backwards puts the highest index at the top: with three logs at
                // indices 0, 1 and 2, the paragraphs appear in the order 2, 1, 0.
                for (int i = helper.Logs.Count - 1; i > -1; i--)
                {
                    UpdateLog log = helper.Logs[i];
                    
                    Paragraph para = new Paragraph();
                    // Every header field ends in a newline, so the fields stack as separate lines
                    // inside one paragraph rather than as separate blocks.
                    Run run = new Run(string.Format("更新时间：{0}\n", log.UpdateDate))
                    {
                        FontWeight = FontWeights.Bold,
                        FontSize = 15,
                        FontStyle = FontStyles.Normal,
                        Foreground = new SolidColorBrush(Colors.Blue),
                    };
                    
                    para.Inlines.Add(run);
                    
                    run = new Run(string.Format("更新编号：{0}\n", log.Id))
                    {
                        FontWeight = FontWeights.Bold,
                        FontSize = 14,
                        FontStyle = FontStyles.Normal,
                        Foreground = new SolidColorBrush(Colors.Green),
                    };
                    
                    para.Inlines.Add(run);
                    
                    run = new Run(string.Format("提交人：{0}\n", log.SubmitPeople))
                    {
                        FontWeight = FontWeights.Black,
                        FontSize = 12,
                        FontStyle = FontStyles.Normal,
                    };
                    
                    para.Inlines.Add(run);
                    
                    run = new Run(string.Format("测试人：{0}\n", log.TestPeople))
                    {
                        FontWeight = FontWeights.Black,
                        FontSize = 12,
                        FontStyle = FontStyles.Normal,
                    };
                    
                    para.Inlines.Add(run);
                    
                    para.Inlines.Add("--------------------------------------------------------------\n");
                    
                    
                    // A log with items gets an italic heading and one run per item. A log without
                    // items gets the same heading in default formatting, followed by a placeholder
                    // line.
                    if (log.Contents.Count > 0)
                    {
                        run = new Run("主要更新内容：\n")
                        {
                            FontWeight = FontWeights.Bold,
                            FontSize = 15,
                            FontStyle = FontStyles.Italic,
                        };
                        
                        para.Inlines.Add(run);
                        
                        foreach (UpdateContent content in log.Contents)
                        {
                            // An item with Id 3 and Name "Login" renders as "3. Login;" on its own
                            // line, with Description shown as its tooltip.
                            run = new Run(string.Format("{0}. {1};\n", content.Id, content.Name))
                            {
                                FontWeight = FontWeights.Black,
                                FontSize = 12,
                                FontStyle = FontStyles.Normal,
                                ToolTip = content.Description,
                            };
                            
                            para.Inlines.Add(run);
                        }
                    }
                    else
                    {
                        para.Inlines.Add("主要更新内容：\n");
                        para.Inlines.Add("无\n");
                    }
                    
                    // A blank line, a star rule and another blank line separate each log's
                    // paragraph from the next.
                    para.Inlines.Add(new Run("\n"));
                    para.Inlines.Add("**************************************************************\n");
                    para.Inlines.Add(new Run("\n"));
                    
                    
                    doc.Blocks.Add(para);
                }
            }
        }
    }
}
