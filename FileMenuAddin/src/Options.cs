using System.Xml.Serialization;

using System.Windows;
using System.Windows.Controls;


namespace FileMenuAddin
{
}
