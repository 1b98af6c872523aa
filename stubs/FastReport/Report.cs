// Stand-in for FastReport's Report: a report renderer is not rebuilt; it checks the template exists, keeps the registered data, reads no parameters, and Prepare/Show do nothing visible.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using FastReport.Preview;

namespace FastReport
{
    /// <summary>A report: data sources by name.</summary>
    public class Report : IDisposable
    {
        private readonly Dictionary<string, object> _data = new Dictionary<string, object>();

        public PreviewControl Preview { get; set; }

        /// <summary>Loads a template (.frx): nothing is read from it; a missing file throws FileNotFoundException.</summary>
        public void Load(string fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException(nameof(fileName));
            if (!File.Exists(fileName))
                throw new FileNotFoundException("Report file not found.", fileName);
        }

        /// <summary>Nothing is rendered; reports success.</summary>
        public bool Prepare()
        {
            return true;
        }

        /// <summary>No window is shown.</summary>
        public void Show()
        {
        }

        public void RegisterData(DataTable data, string name)
        {
            Keep(data, name);
        }

        public void RegisterData(DataSet data, string name)
        {
            Keep(data, name);
        }

        public void RegisterData(IEnumerable data, string name)
        {
            Keep(data, name);
        }

        public void RegisterData(IEnumerable data, string name, int maxNestingLevel)
        {
            Keep(data, name);
        }

        /// <summary>The template's parameters are not read: none has a value.</summary>
        public object GetParameterValue(string complexName)
        {
            return null;
        }

        public void Dispose()
        {
            _data.Clear();
            Preview = null;
        }

        private void Keep(object data, string name)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            _data[name] = data;
        }
    }
}
