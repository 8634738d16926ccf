/*
 * Reads and edits an XML map project file and its projection text. Most helpers load the file,
 * take the root Map element and reach its sections by position. Child 0 carries the CoorString
 * attribute, child 1 the CurShowRect bounds, child 2 the VectorLayer list and child 3 the
 * RasterLayer list, and each layer is an element with a FileName attribute. GetCoorString instead
 * looks CoorInfo up by name. WriteCentralMeridian and WriteCentralMeridianToPrj patch the
 * Central_Meridian number as raw GB2312 text at a fixed offset. Most methods report failure by
 * returning false or an empty result, while a few let exceptions through.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace RasterTransAddin
{
    public class XmlHelp
    {
        /// <summary>
        /// Patches the central meridian in the file text first, then rewrites the same file as XML.
        /// The four CurShowRect values go to Left, Right, Top and Bottom in that order, and one
        /// JXTLayer entry per name is appended to RasterLayer. Each section only changes when the
        /// child at its position has the expected name. Errors from the text patch propagate. Later
        /// ones, including a CurShowRect shorter than four entries, give false.
        /// </summary>
        public static bool Update(string Path, double[] CurShowRect, List<string> FileName, float Central_Meridian = 0.0f)
        {
            // The float is written through ToString as is: 117f becomes "117", and the default 0
            // becomes "0", which replaces three characters with one.
            XmlHelp.WriteCentralMeridian(Path, Central_Meridian.ToString());
            string value = "PROJCS[\\&quot;CGCS2000\\&quot;,GEOGCS[\\&quot;China2000\\&quot;,DATUM[\\&quot;CGCS2000\\&quot;,SPHEROID[\\&quot;CGCS2000\\&quot;,6378137.0000000000000000,298.2572221010000200]],PRIMEM[\\&quot;Greenwich\\&quot;,0.0000000000000000],UNIT[\\&quot;Degree\\&quot;,0.0174532925199433]],PROJECTION[\\&quot;Gauss_Kruger\\&quot;],PARAMETER[\\&quot;False_Easting\\&quot;,500000.0000000000000000],PARAMETER[\\&quot;False_Northing\\&quot;,0.0000000000000000],PARAMETER[\\&quot;Central_Meridian\\&quot;," + (object)Central_Meridian + "],PARAMETER[\\&quot;Scale_Factor\\&quot;,1.0000000000000000],PARAMETER[\\&quot;Latitude_Of_Origin\\&quot;,0.0000000000000000],UNIT[\\&quot;Meter\\&quot;,1.0000000000000000]]";
            string newValue = value.Replace("\\&quot;", "&");
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // With XmlResolver set to null, no external resources such as DTDs are fetched
                // while loading; every loader here does the same.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(Path);
                XmlNode selectSingleNode1 = xmlDocument.SelectSingleNode("Map");
                // Children are reached by index, so a comment node placed before them would shift
                // the positions.
                XmlNode childNode1 = selectSingleNode1.ChildNodes[1];
                XmlElement xmlElement;
                if (childNode1.Name == "CurShowRect")
                {
                    xmlElement = (XmlElement)childNode1;
                    xmlElement.SetAttribute("Left", CurShowRect[0].ToString());
                    xmlElement.SetAttribute("Right", CurShowRect[1].ToString());
                    xmlElement.SetAttribute("Top", CurShowRect[2].ToString());
                    xmlElement.SetAttribute("Bottom", CurShowRect[3].ToString());
                }
                XmlNode childNode2 = selectSingleNode1.ChildNodes[3];
                if (childNode2.Name == "RasterLayer")
                {
                    xmlElement = (XmlElement)childNode2;
                    // Names are appended without checking for existing entries; GetRasterLayer
                    // drops repeats when reading back.
                    foreach (string str in FileName)
                    {
                        XmlElement element = xmlDocument.CreateElement("JXTLayer");
                        xmlElement.AppendChild((XmlNode)element);
                        element.SetAttribute("FileName", str);
                        element.SetAttribute("LayerVisable", "1");
                        element.SetAttribute("TransColor", "255,255,255");
                    }
                }
                xmlDocument.Save(Path);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns 0 for a null path. Load errors and a missing Map element surface before the try
        /// and propagate. An empty CoorString shows a warning and also returns 0.
        /// </summary>
        public static int GetCenterLongAttributrInfo(string path)
        {
            int num = 0;
            if (path != null)
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(path);
                XmlNode selectSingleNode = xmlDocument.SelectSingleNode("Map");
                XmlNode childNode = selectSingleNode.ChildNodes[0];
                string attribute = ((XmlElement)childNode).GetAttribute("CoorString");
                try
                {
                    if (!string.IsNullOrEmpty(attribute))
                    {
                        // Takes the three characters starting 18 past the marker and parses them.
                        // If the marker sits at index 40, characters 58 to 60 are read. When those
                        // do not parse as an integer, the catch retries with only the first two.
                        string s = attribute.Substring(attribute.IndexOf("Central_Meridian") + 18, 3);
                        num = int.Parse(s);
                    }
                    else
                        EngineBase.WpfMessageService.SafeThreadShowWarning("请确保当前工程文件有正确的坐标信息？", "确认工程文件完整", (System.Windows.Window)null);
                }
                catch
                {
                    // Exceptions raised inside this catch, for example when the two characters do
                    // not parse either, leave the method.
                    if (!string.IsNullOrEmpty(attribute))
                    {
                        string s = attribute.Substring(attribute.IndexOf("Central_Meridian") + 18, 2);
                        num = int.Parse(s);
                    }
                    else
                        EngineBase.WpfMessageService.SafeThreadShowWarning("请确保当前工程文件有正确的坐标信息？", "确认工程文件完整", (System.Windows.Window)null);
                }
            }
            return num;
        }

        /// <summary>
        /// All four outputs stay 0 for a null path. Child 1 is read without a name check, and load
        /// or parse failures are not caught.
        /// </summary>
        public static void GetCoord(string path, out double left, out double right, out double top, out double buttom)
        {
            left = 0.0;
            right = 0.0;
            top = 0.0;
            buttom = 0.0;
            if (path != null)
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(path);
                XmlNode selectSingleNode = xmlDocument.SelectSingleNode("Map");
                XmlNode childNode = selectSingleNode.ChildNodes[1];
                XmlElement xmlElement = (XmlElement)childNode;
                left = double.Parse(xmlElement.GetAttribute("Left"));
                right = double.Parse(xmlElement.GetAttribute("Right"));
                top = double.Parse(xmlElement.GetAttribute("Top"));
                buttom = double.Parse(xmlElement.GetAttribute("Bottom"));
            }
        }

        public static bool AddVectorLayer(string Path, List<string> layerName)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(Path);
                XmlNode selectSingleNode = document.SelectSingleNode("Map");
                // One Random per call, and each layer gets a LayerColor drawn from 0 up to but not
                // including 16711680.
                Random random = new Random();
                XmlNode xmlNode = selectSingleNode.ChildNodes[2];
                if (xmlNode.Name == "VectorLayer")
                {
                    XmlElement parentElemt = (XmlElement)xmlNode;
                    foreach (string value in layerName)
                    {
                        XmlElement xmlElement = document.CreateElement("F2XLayer");
                        parentElemt.AppendChild((XmlNode)xmlElement);
                        xmlElement.SetAttribute("FileName", value);
                        xmlElement.SetAttribute("LeverDescribe", "-1");
                        int num = random.Next(0, 16711680);
                        xmlElement.SetAttribute("LayerColor", num.ToString());
                        xmlElement.SetAttribute("LayerWidth", "1");
                        xmlElement.SetAttribute("LayerNote", "");
                        xmlElement.SetAttribute("LayerNoteColor", "255");
                        xmlElement.SetAttribute("IsNoteVisable", "1");
                        xmlElement.SetAttribute("LayerEditable", "0");
                        xmlElement.SetAttribute("LayerVisable", "1");
                    }
                }
                document.Save(Path);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the FileName values of the element children of VectorLayer in document order,
        /// each only once. Comments and elements without FileName are skipped. A failure, or a
        /// child 2 with another name, gives whatever list was gathered, which may be empty.
        /// </summary>
        public static List<string> GetVectorLayer(string Path)
        {
            List<string> stringList = new List<string>();
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(Path);
                XmlNode selectSingleNode = xmlDocument.SelectSingleNode("Map");
                XmlNode xmlNode = selectSingleNode.ChildNodes[2];
                if (xmlNode.Name == "VectorLayer")
                {
                    XmlElement xmlElement = (XmlElement)xmlNode;
                    if (xmlElement.HasChildNodes)
                    {
                        for (int index = 0; index < xmlElement.ChildNodes.Count; ++index)
                        {
                            XmlElement childNode = xmlElement.ChildNodes.Item(index) as XmlElement;
                            if (childNode != null && childNode.HasAttribute("FileName"))
                            {
                                string attribute = childNode.GetAttribute("FileName");
                                if (!stringList.Contains(attribute))
                                    stringList.Add(attribute);
                            }
                        }
                    }
                }
                return stringList;
            }
            catch
            {
                return stringList;
            }
        }

        /// <summary>
        /// Appends the same JXTLayer entries that Update writes, without touching CurShowRect or
        /// the central meridian.
        /// </summary>
        public static bool AddRasterLayer(string Path, List<string> layerName)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(Path);
                XmlNode selectSingleNode = document.SelectSingleNode("Map");
                XmlNode xmlNode = selectSingleNode.ChildNodes[3];
                if (xmlNode.Name == "RasterLayer")
                {
                    XmlElement parentElemt = (XmlElement)xmlNode;
                    foreach (string value in layerName)
                    {
                        XmlElement xmlElement = document.CreateElement("JXTLayer");
                        parentElemt.AppendChild((XmlNode)xmlElement);
                        xmlElement.SetAttribute("FileName", value);
                        xmlElement.SetAttribute("LayerVisable", "1");
                        xmlElement.SetAttribute("TransColor", "255,255,255");
                    }
                }
                document.Save(Path);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads RasterLayer the way GetVectorLayer reads VectorLayer, with the same duplicate and
        /// failure handling.
        /// </summary>
        public static List<string> GetRasterLayer(string Path)
        {
            List<string> stringList = new List<string>();
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(Path);
                XmlNode selectSingleNode = xmlDocument.SelectSingleNode("Map");
                XmlNode xmlNode = selectSingleNode.ChildNodes[3];
                if (xmlNode.Name == "RasterLayer")
                {
                    XmlElement xmlElement = (XmlElement)xmlNode;
                    if (xmlElement.HasChildNodes)
                    {
                        for (int index = 0; index < xmlElement.ChildNodes.Count; ++index)
                        {
                            XmlElement childNode = xmlElement.ChildNodes.Item(index) as XmlElement;
                            if (childNode != null && childNode.HasAttribute("FileName"))
                            {
                                string attribute = childNode.GetAttribute("FileName");
                                if (!stringList.Contains(attribute))
                                    stringList.Add(attribute);
                            }
                        }
                    }
                }
                return stringList;
            }
            catch
            {
                return stringList;
            }
        }

        /// <summary>
        /// Works on raw text, not XML: the three characters starting 23 past the first
        /// Central_Meridian are replaced by value. If the marker is at index 100, characters 123 to
        /// 125 are swapped, so "111" with value "117" gives "117". A value of another length shifts
        /// the rest of the text.
        /// </summary>
        public static void WriteCentralMeridian(string FilePath, string value)
        {
            string str = File.ReadAllText(FilePath, System.Text.Encoding.GetEncoding("gb2312"));
            int startIndex = str.IndexOf("Central_Meridian") + 23;
            string newValue = str.Remove(startIndex, 3).Insert(startIndex, value);
            File.WriteAllText(FilePath, newValue, System.Text.Encoding.GetEncoding("gb2312"));
        }

        /// <summary>
        /// Applies the same patch as WriteCentralMeridian but at offset 18, and also renames the
        /// projection. With value "117", the literal CGCS2000_GK_CM_111E becomes
        /// CGCS2000_GK_CM_117E. Only that exact literal is renamed, so a name already carrying
        /// another meridian is kept.
        /// </summary>
        public static void WriteCentralMeridianToPrj(string FilePath, string value)
        {
            string str = File.ReadAllText(FilePath, System.Text.Encoding.GetEncoding("gb2312"));
            int startIndex = str.IndexOf("Central_Meridian") + 18;
            string newValue = str.Remove(startIndex, 3).Insert(startIndex, value);
            string newText = newValue.Replace("CGCS2000_GK_CM_111E", "CGCS2000_GK_CM_" + value + "E");
            File.WriteAllText(FilePath, newText, System.Text.Encoding.GetEncoding("gb2312"));
        }

        /// <summary>
        /// When DataTypeName is "RasterLayer", removes every element child of child 3 whose
        /// FileName equals AttributeName; for any other value it removes them from child 2. Neither
        /// position is name-checked. The file is saved even when nothing matched, so true only
        /// means no exception occurred.
        /// </summary>
        public static bool DeleteElmentFromString(string path, string AttributeName, string DataTypeName = "VectorLayer")
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(path);
                XmlNode selectSingleNode = xmlDocument.SelectSingleNode("Map");
                if (DataTypeName == "RasterLayer")
                {
                    XmlNode childNode = selectSingleNode.ChildNodes[3];
                    XmlElement xmlElement = (XmlElement)childNode;
                    // The children are copied into a list first, because removing nodes while
                    // enumerating ChildNodes directly would change the live collection during the
                    // loop.
                    foreach (object ss in new List<object>(System.Linq.Enumerable.Cast<object>(xmlElement.ChildNodes)))
                    {
                        object obj = ss;
                        if (obj is XmlElement)
                        {
                            if ((obj as XmlElement).GetAttribute("FileName") == AttributeName)
                                childNode.RemoveChild(obj as XmlNode);
                        }
                    }
                    xmlDocument.Save(path);
                }
                else
                {
                    XmlNode childNode = selectSingleNode.ChildNodes[2];
                    XmlElement xmlElement = (XmlElement)childNode;
                    foreach (object ss in new List<object>(System.Linq.Enumerable.Cast<object>(xmlElement.ChildNodes)))
                    {
                        object obj = ss;
                        if (obj is XmlElement)
                        {
                            if ((obj as XmlElement).GetAttribute("FileName") == AttributeName)
                                childNode.RemoveChild(obj as XmlNode);
                        }
                    }
                    xmlDocument.Save(path);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Literal &amp;quot; sequences still present in the value are turned into double quotes.
        /// An empty string comes back when the file fails to load or has no CoorInfo child.
        /// </summary>
        public static string GetCoorString(string path)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(path);
                XmlNode selectSingleNode = xmlDocument.SelectSingleNode("Map");
                foreach (XmlNode childNode in selectSingleNode.ChildNodes)
                {
                    if (childNode.Name == "CoorInfo")
                    {
                        XmlElement xmlElement = (XmlElement)childNode;
                        string attribute = xmlElement.GetAttribute("CoorString");
                        return attribute.Replace("&quot;", "\"");
                    }
                }
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Writes coorStr to path, creating the folder when needed and overwriting any existing
        /// file, using StreamWriter's default UTF-8 rather than the GB2312 used by the meridian
        /// patchers. A null or empty string writes nothing and returns false, as does any IO
        /// failure.
        /// </summary>
        public static bool CreatePrjFile(string coorStr, string path)
        {
            if (string.IsNullOrEmpty(coorStr))
                return false;
            try
            {
                string directoryName = Path.GetDirectoryName(path);
                if (!Directory.Exists(directoryName))
                    Directory.CreateDirectory(directoryName);
                using (StreamWriter streamWriter = new StreamWriter(path))
                {
                    streamWriter.Write(coorStr);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
