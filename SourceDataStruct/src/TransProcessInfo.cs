/*
 * Keeps one shared object that holds the settings and progress of a conversion, and loads those
 * settings from a template XML file under the program's base directory. CreateInstance builds the
 * object once under a lock, and the private constructor calls Initalize. Initalize reads the
 * ResultExcel element and fills three groups: source sheet descriptions in OriginSourceExcelInfo,
 * option database tables in OptDbInfo, and target tables with their TabColumn entries in
 * TargetTableList. One-based sheet numbers from the XML are stored zero-based, and column letters
 * become numbers through BaseHandle.Letter_to_num. Instance stays null until CreateInstance has
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SourceDataStruct.SourceModel;
using System.IO;

namespace SourceDataStruct
{
    /// <summary>
    /// Excel转换过程中存储的信息
    /// </summary>
    public class TransProcessInfo
    {
        /// <summary>
        /// Guards the first creation so that two threads calling CreateInstance at once still end
        /// up with one object.
        /// </summary>
        private static readonly object _lockObj = new object();
        private static TransProcessInfo _instace = null;
        private bool _showFolderBrowser=false;   // 是否显示初始文件夹浏览窗口
        private readonly OriginExcelInfo _originExcInfo = new OriginExcelInfo();         // 源表
        private readonly List<SingleTargetTab> _targetTableLis = new List<SingleTargetTab>(); // 目标表列集
        private string _sourceExcelPath="";         // 源excel文件路径
        private string _outTempXlsFullName="";      // 输出的临时excel文件全名
        private string _dbOutFileName="";           // 输出的目标db文件地址
        private string _f2xOutFileName="";          // 输出的关注点尸部分的输出文件地址
        private int _proIndicat = 0;                // 目前的进度指示 0—100
        private string _messageProInfo="";          // 进度信息提示
        private string _stepPro="";                 // 详细进度信息
        private string _longitudeFieldStr="";
        private string _latitudeFieldStr="";
        private const string _XmlInfoFile = "Template\\ExcelTrans.xml";
        private string _covrtF2xSheetName= "";
        private string _tempF2xExcelFileFull= "";
        private OptionsDbInfo _optionDbInfo;

        private List<int> _newRygidLis = new List<int>();       //　新增的rygid列表
        private int _rygidStartIndex = 0;   // 建立的临时模板excel文件中"联系人"表的起始rygid(非零的比其大1的整数)

        /// <summary>
        /// Stays null unless the template has an OptionsDb element.
        /// </summary>
        public OptionsDbInfo OptDbInfo { get => _optionDbInfo; private set => _optionDbInfo = value; }
        public OriginExcelInfo OriginSourceExcelInfo => _originExcInfo;
        public List<SingleTargetTab> TargetTableList => _targetTableLis;
        public List<int> RygidList => _newRygidLis;

        private TransProcessInfo()
        {
            Initalize();
        }

        /// <summary>
        /// Returns null until CreateInstance has been called once.
        /// </summary>
        public static TransProcessInfo Instance => _instace;

        public static TransProcessInfo CreateInstance()
        {
             lock (_lockObj)
            {
                // The check is inside the lock, so a caller waiting on the lock sees the object
                // the first caller made and does not build another.
                if(_instace==null)
                {
                     _instace=new TransProcessInfo ();
                }
            }
            // Read after the lock is released; the field is never reset here, so later calls
            // return the same object.
            return _instace;
        }

        //初始化方法
        /// <summary>
        /// 进行类型实例的初始化
        /// </summary>
        public void Initalize()
        {
            // The template path is resolved from the application base directory, not the working
            // directory, so it does not depend on where the process was started.
            string XmlPath=Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _XmlInfoFile);

            // The lists are appended to and never cleared here, so calling this again on the
            // existing instance adds a second copy of every sheet and table.
            XmlDocument SourceDoc=new XmlDocument();
            // With no resolver, DTDs and external entities named in the template are not fetched
            // while loading.
            SourceDoc.XmlResolver = null;
            if (File.Exists(XmlPath))
                SourceDoc.Load(XmlPath);
            else
                return;

            //获取文档list
            var results = SourceDoc.GetElementsByTagName("ResultExcel");
            // Zero or several ResultExcel elements anywhere in the document also leave the
            // settings unloaded.
            if (results.Count != 1)
                return;  //不存在或多个ResultExcel

            var rootNode = results[0];
            // Shared holder for the attribute looked up at each step below.
            XmlNode attrNode = null;

            //获取ResultExcel节点的子节点
            foreach (XmlNode perNode in rootNode.ChildNodes)
            {
                string curNodeName=perNode.Name;
                // Text, comment and other non-element nodes have null Attributes and are skipped
                // here. Elements whose name has no case below are skipped too.
                if (perNode.Attributes == null)
                    continue;  //该节点无属性

                switch (curNodeName)
                {
                    case "SourceSheet":
                        foreach (XmlNode sourceSheet in perNode.ChildNodes)
                        {
                            if (sourceSheet.Attributes == null)
                                continue;
                            
                            // Sets OriginSourceExcelInfo.GlobalRowId from the name attribute; a
                            // later globalRowId element overwrites an earlier one.
                            if (sourceSheet.Name == "globalRowId")
                            {
                                attrNode = null;
                                attrNode = sourceSheet.Attributes.GetNamedItem("name");
                                if (attrNode != null)
                                    this._originExcInfo.GlobalRowId = attrNode.Value;
                            }
                            else if (sourceSheet.Name == "Sheet")
                            {
                                // Defaults used when an attribute is absent: sheet -1 and first
                                // row 0. Present values are one-based and stored zero-based, so
                                // id="2" rowstart="3" give SheetId 1 and RowStart 2. Non-numeric
                                // text makes int.Parse throw and stops loading.
                                int sheetId = -1;
                                int rowStart = 0;
                                List<int> keysList = new List<int>();
                                attrNode = null;
                                attrNode = sourceSheet.Attributes.GetNamedItem("id");
                                if (attrNode != null)
                                    sheetId = int.Parse(attrNode.Value) - 1;
                                attrNode = null;
                                attrNode = sourceSheet.Attributes.GetNamedItem("rowstart");
                                if (attrNode != null)
                                    rowStart = int.Parse(attrNode.Value) - 1;
                                attrNode = null;
                                attrNode = sourceSheet.Attributes.GetNamedItem("keys");
                                if (attrNode != null)
                                {
                                    string tempKeyStr = attrNode.Value;
                                    List<string> temKeyList = tempKeyStr.Split(';').ToList();
                                    // List.Remove drops only the first empty item, which is the
                                    // one a trailing semicolon leaves, so "A;B;" gives A and B
                                    // before the letters are turned into numbers.
                                    temKeyList.Remove("");
                                    keysList = temKeyList.Select(perKeyStr => BaseHandle.Letter_to_num(perKeyStr)).ToList();
                                }

                                List<int> colList = new List<int>();
                                attrNode = null;
                                attrNode = sourceSheet.Attributes.GetNamedItem("setConstCols");
                                if (attrNode != null)
                                {
                                    string tempKeyStr = attrNode.Value;
                                    List<string> temKeyList = tempKeyStr.Split(';').ToList();
                                    temKeyList.Remove("");
                                    colList = temKeyList.Select(perKeyStr => BaseHandle.Letter_to_num(perKeyStr)).ToList();
                                }

                                List<string> valList=new List<string>();
                                attrNode = null;
                                attrNode = sourceSheet.Attributes.GetNamedItem("setConstValues");
                                if (attrNode != null)
                                {
                                    string tempKeyStr = attrNode.Value;
                                    // The constant values are kept as text in their written order,
                                    // alongside the converted setConstCols numbers.
                                    valList = tempKeyStr.Split(';').ToList();
                                    valList.Remove("");
                                }

                                // Each Sheet element adds one entry, so two elements with the same
                                // id give two entries.
                                _originExcInfo.SourceSheetList.Add(new SourceSheetInfo()
                                { SheetId = sheetId, RowStart = rowStart, KeysList = keysList, ConstCols=colList, ConstValues=valList });
                            }
                        }
                        break;

                    case "OptionsDb":
                        // relativePath is read through the indexer, so it must be present. Each
                        // OptionsDb element replaces OptDbInfo with a new object that holds only
                        // its own tables.
                        OptDbInfo=new OptionsDbInfo(perNode.Attributes["relativePath"].Value);

                        attrNode = null;
                        foreach (XmlNode tableNode in perNode.ChildNodes)
                        {
                            // Only PatternTable children count. A PatternTable without a name is
                            // skipped, and codePattern is optional.
                            if (tableNode.Name != "PatternTable")
                                continue;

                            attrNode=null;
                            OptTableInfo curTargetNode=null;
                            attrNode=tableNode.Attributes.GetNamedItem("name");
                            if (attrNode != null)
                                curTargetNode=new OptTableInfo(attrNode.Value);
                            else
                                continue;
                            attrNode = null;
                            attrNode = tableNode.Attributes.GetNamedItem("codePattern");
                            if (attrNode != null)
                                curTargetNode.CodePattern = attrNode.Value;
                            OptDbInfo.OptDbTables.Add(curTargetNode);
                        }
                        break;
                    case "DataTable":   // 目标表格的信息
                        // The name attribute must be present here and on every attributed child
                        // below, because both are read through the indexer rather than
                        // GetNamedItem.
                        string tabName = perNode.Attributes["name"].Value;
                        List<int> whereIndexList = new List<int>();
                        List<string> valueList = new List<string>();
                        attrNode = null;
                        attrNode = perNode.Attributes.GetNamedItem("whereIndex");
                        if (attrNode != null)
                        {
                            string tempKeyStr = attrNode.Value;
                            List<string> temKeyList = tempKeyStr.Split(';').ToList();
                            temKeyList.Remove("");
                            // whereIndex holds column letters turned into numbers and whereValue
                            // holds text; both are split on semicolons into TabConditIndex and
                            // TabCondition.
                            whereIndexList = temKeyList.Select(perKeyStr => BaseHandle.Letter_to_num(perKeyStr)).ToList();
                        }
                        attrNode = null;
                        attrNode = perNode.Attributes.GetNamedItem("whereValue");
                        if (attrNode != null)
                        {
                            string tempKeyStr = attrNode.Value;
                            valueList = tempKeyStr.Split(';').ToList();
                            valueList.Remove("");
                        }

                        SingleTargetTab tempTargetTable = new SingleTargetTab()
                        {
                            Name = tabName,
                            TabConditIndex = whereIndexList,
                            TabCondition=valueList
                        };

                        foreach (XmlNode tableNode in perNode.ChildNodes)
                        {
                            // Children without attributes, such as comments or text, are not
                            // columns; every other child becomes one TabColumn in document order.
                            if (tableNode.Attributes == null)
                                continue;
                            string colName = tableNode.Attributes["name"].Value;
                            TabColumn tempColN = new TabColumn()
                            {
                                Name = colName,
                            };
                            //source属性
                            XmlNode attNode = tableNode.Attributes.GetNamedItem("sourceSh");
                            XmlNode colNode = null;
                            XmlNode typeNode = null;
                            XmlNode proMethodNode = null;
                            if (attNode != null)
                            {
                                var tmpSourceSh = attNode.Value;
                                var tempSourceList = tmpSourceSh.Split(';').ToList();
                                tempSourceList.Remove("");
                                {
                                    // Sheet numbers are one-based in the XML and stored
                                    // zero-based, so "1;3" becomes [0, 2].
                                    tempColN.SourceSheetId = tempSourceList.Select(perSourShet => int.Parse(perSourShet) - 1).ToList();
                                }
                            }
                            attNode = null;
                            attNode = tableNode.Attributes.GetNamedItem("valueSourceIndexs");
                            if (attNode != null)
                            {
                                var tempVsourceSh = attNode.Value;
                                var tempValSouceList = tempVsourceSh.Split(';').ToList();
                                tempValSouceList.Remove("");
                                {
                                     // valueSourceIndexs follows the same one-based to zero-based
                                     // rule as sourceSh.
                                     tempColN.ValueSourceSheetIds = tempValSouceList.Select(perSourShet => int.Parse(perSourShet) - 1).ToList();
                                }
                            }
                            attNode = null;
                            attNode = tableNode.Attributes.GetNamedItem("valueTypes");
                            if (attNode != null)
                            {
                                var tempVTypeStr = attNode.Value;
                                var tempVTypeList = tempVTypeStr.Split(';').ToList();
                                tempVTypeList.Remove("");
                                {
                                    tempColN.ValueTypeLis = tempVTypeList;
                                }
                            }
                            attNode = null;
                            attNode = tableNode.Attributes.GetNamedItem("refShetKeyField");
                            if (attNode != null)
                            {
                                string tempRefKeyIndex = attNode.Value;
                                // A single one-based number is stored zero-based as a short, so
                                // "1" gives 0. Out-of-range values wrap in the cast instead of
                                // failing: "40000" gives 39999, which becomes -25537.
                                tempColN.RefShetKey = (short)(int.Parse(tempRefKeyIndex) - 1);
                            }
                            
                            attNode = null;
                            attNode = tableNode.Attributes.GetNamedItem("backSourceCol");
                            if (attNode!=null)
                            {
                                var tempbackSC=attNode.Value;
                                var tempbList=tempbackSC.Split(';').ToList();
                                tempbList.Remove("");
                                {
                                    tempColN.BackSourceColIdLis=tempbList;
                                }
                            }                            

                            attNode = null;
                            attNode = tableNode.Attributes.GetNamedItem("appendixString");
                            if(attNode!=null)
                            {
                                var tempApdStr=attNode.Value;
                                // Unlike the other lists, empty items are kept, so "x;" yields x
                                // and an empty string, and positions in the attribute are
                                // preserved.
                                var tempApdList=tempApdStr.Split(';').ToList();
                                {
                                    tempColN.AppendixStringLis=tempApdList;
                                }
                            } 

                            attNode = null;
                            attNode = tableNode.Attributes.GetNamedItem("notComeBack");
                            if (attNode != null)
                            {
                                string tempNotComeB = attNode.Value;
                                bool tempNotReBack;
                                // Only text that bool.TryParse accepts, such as true or False,
                                // changes the flag; anything else leaves the default false.
                                if(bool.TryParse(tempNotComeB,out tempNotReBack))
                                    tempColN.NotComeBack = tempNotReBack;
                            }
                            
                            //optionTable属性参照选项表
                            attNode = null;
                            attNode = tableNode.Attributes.GetNamedItem("optionTable");
                            if (attNode != null)
                                tempColN.OptionTable = attNode.Value;
                            //optionFields属性
                            attNode = null;
                            attNode = tableNode.Attributes.GetNamedItem("optionFields");
                            if (attNode != null)
                            {
                                var tmpOptionField = attNode.Value;
                                var tempOptFieldList = tmpOptionField.Split(';').ToList();
                                tempOptFieldList.Remove("");
                                {
                                    tempColN.OptionFieldLis = tempOptFieldList;
                                }
                            }
                            //optionCodePoint属性
                            attNode = null;
                            // optionCodePoint and optRefValuePoint are parsed with short.TryParse
                            // and stored as written, without the one-based to zero-based shift
                            // used for sheets; unparsable text leaves 0.
                            attNode = tableNode.Attributes.GetNamedItem("optionCodePoint");
                            if (attNode != null)
                            {
                                short tempOptCodeP;
                                if(short.TryParse(attNode.Value,out tempOptCodeP))
                                    tempColN.OptionCodePoint=tempOptCodeP;
                            }
                            attNode = null;
                            attNode = tableNode.Attributes.GetNamedItem("valueConst");
                            if (attNode != null)
                                tempColN.ConstValue = attNode.Value;
                            //optRefFieldPair属性
                            attNode = null;
                            attNode = tableNode.Attributes.GetNamedItem("optRefFieldPair");
                            if (attNode != null)
                            {
                                string tmpOptionField = attNode.Value;
                                List<string> tempOptFieldList = tmpOptionField.Split(';').ToList();
                                tempOptFieldList.Remove("");
                                {
                                    tempColN.OptionRefFieldPair = tempOptFieldList;
                                }
                            }
                            //optRefValuePoint属性
                            attNode = null;
                            attNode = tableNode.Attributes.GetNamedItem("optRefValuePoint");
                            if (attNode != null)
                            {
                                short tempOptRefValP;
                                if(short.TryParse(attNode.Value,out tempOptRefValP))
                                    tempColN.OptionRefWhereValPoint=tempOptRefValP;
                            }
                            
                            // refPatternTable
                            attNode=null;
                            attNode = tableNode.Attributes.GetNamedItem("refPatternTable");
                            if (attNode != null)
                                tempColN.PatternTableRef = attNode.Value;

                            //sourceCol属性
                            colNode = tableNode.Attributes.GetNamedItem("sourceCol");
                            if(colNode!=null)
                                //这里认为列ID设置均为1位或2位字母，若无则为“”，最多为两位代表一张表的最大列数为27*26=702列
                                tempColN.SourceColId = colNode.Value;
                            //type属性
                            typeNode = tableNode.Attributes.GetNamedItem("type");
                            if (typeNode != null)
                                tempColN.ColType = typeNode.Value;
                            proMethodNode = tableNode.Attributes.GetNamedItem("proMethod");
                            if (proMethodNode != null)
                                tempColN.ColProMethod = proMethodNode.Value;
                            // The column is added even when it names no source, option or
                            // constant; in that case its settings keep their empty defaults.
                            tempTargetTable.TabColumnList.Add(tempColN);
                        }
                        // The table is added after all its columns, so tables keep their document
                        // order.
                        _targetTableLis.Add(tempTargetTable);
                        break;
                    default:
                        // Unknown element names are ignored without error.
                        continue;
                }
            }
        }
    }
}
