// Stand-in for the FastReport types ReportUtils touches besides Report (preview control, designer settings, registered connections, SQLite connection): plain classes, no WinForms, nothing shown.
using System;
using System.Collections.Generic;

namespace FastReport.Preview
{
    /// <summary>A preview area; nothing is drawn.</summary>
    public class PreviewControl
    {
    }
}

namespace FastReport.Data
{
    /// <summary>Marks the SQLite connection kind for report templates; holds no connection.</summary>
    public class SQLiteDataConnection
    {
    }
}

namespace FastReport.Utils
{
    /// <summary>Global report settings.</summary>
    public static class Config
    {
        private static readonly DesignerSettings _designerSettings = new DesignerSettings();

        public static DesignerSettings DesignerSettings
        {
            get { return _designerSettings; }
        }
    }

    /// <summary>Settings of the report designer; no designer is ever opened, so DesignerLoaded is never raised.</summary>
    public class DesignerSettings
    {
        public event EventHandler DesignerLoaded;

        public DesignerForm DesignerForm { get; } = new DesignerForm();
    }

    /// <summary>The designer window's parts the program reaches: its standard tool bar and the report being designed.</summary>
    public class DesignerForm
    {
        public DesignerToolBar StandardBar { get; } = new DesignerToolBar();

        public Report ActiveReport { get; }
    }

    /// <summary>A tool bar: a list of items and a way to run work on its thread (here: at once).</summary>
    public class DesignerToolBar
    {
        public List<object> Items { get; } = new List<object>();

        public void Invoke(Action action)
        {
            if (action != null)
                action();
        }
    }

    /// <summary>Registry of the data-connection kinds report templates may use.</summary>
    public static class RegisteredObjects
    {
        private static readonly List<Type> _connections = new List<Type>();

        public static void AddConnection(Type connectionType)
        {
            if (connectionType == null)
                throw new ArgumentNullException(nameof(connectionType));
            lock (_connections)
                _connections.Add(connectionType);
        }
    }
}
