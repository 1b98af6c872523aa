using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using GaldeDex.DataObjects;

namespace GaldeDex.Helpers
{
    static class XmlUtils
    {
        /// <summary>
        /// The root element of every document the program writes; it carries the document type and version.
        /// </summary>
        internal const string DocumentElementName = "Str935";

        /// <summary>
        /// Calls action with each attribute of that name on the elements of that name in the file.
        /// </summary>
        internal static void AttributesReaderForEach(string path, string elementName, string attributeName, Action<XAttribute> action)
        {
            foreach (var attribute in XDocument.Load(path).Descendants(elementName).Attributes(attributeName).ToList())
                action(attribute);
        }

        internal static XmlDocument CreateXmlDocument(DocumentType documentType, Version version, string generator)
        {
            var doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            var root = doc.AppendChild(doc.CreateElement(DocumentElementName));
            root.CreateAttribute("type", documentType.ToString());
            root.CreateAttribute("version", version.ToString());
            root.CreateAttribute("generator", generator);
            return doc;
        }

        /// <summary>
        /// A null value writes nothing, so reading the attribute back gives null.
        /// </summary>
        internal static void CreateAttribute(this XmlNode node, string name, string value)
        {
            if (value == null)
                return;
            var attribute = node.OwnerDocument.CreateAttribute(name);
            attribute.Value = value;
            node.Attributes.Append(attribute);
        }

        internal static void CreateAttribute<T>(this XmlNode node, string name, T? value) where T : struct
        {
            node.CreateAttribute(name, value.HasValue ? Convert.ToString(value.Value, System.Globalization.CultureInfo.InvariantCulture) : null);
        }

        internal static void CreateAttribute<T>(this XmlNode node, string name, T value) where T : struct
        {
            node.CreateAttribute(name, (T?)value);
        }

        /// <summary>
        /// A null value writes no element, so reading the child back gives null.
        /// </summary>
        internal static XmlElement CreateChild(this XmlNode node, string name, string value)
        {
            if (value == null)
                return null;
            var element = node.OwnerDocument.CreateElement(name);
            element.InnerText = value;
            return (XmlElement)node.AppendChild(element);
        }

        internal static XmlElement CreateChild<T>(this XmlNode node, string name, T? value) where T : struct
        {
            return node.CreateChild(name, value.HasValue ? Convert.ToString(value.Value, System.Globalization.CultureInfo.InvariantCulture) : null);
        }

        /// <summary>
        /// The text of the named child, or null when there is none.
        /// </summary>
        internal static string GetChild(this XmlNode node, string name)
        {
            return node.SelectSingleNode(name)?.InnerText;
        }
    }
}
