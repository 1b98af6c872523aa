using System;
using System.Linq;
using System.Xml.Linq;

namespace GaldeDex.Helpers
{
    static class XmlUtils
    {
        /// <summary>
        /// Calls action with each attribute of that name on the elements of that name in the file.
        /// </summary>
        internal static void AttributesReaderForEach(string path, string elementName, string attributeName, Action<XAttribute> action)
        {
            foreach (var attribute in XDocument.Load(path).Descendants(elementName).Attributes(attributeName).ToList())
                action(attribute);
        }
    }
}
