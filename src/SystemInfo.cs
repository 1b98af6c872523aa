using System.Reflection;

namespace GaldeDex {
    /// <summary>
    /// Company and title as the assembly declares them.
    /// </summary>
    static class SystemInfo {

        internal static string Company { get { return typeof(SystemInfo).Assembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company; } }

        internal static string Title { get { return typeof(SystemInfo).Assembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title; } }
    }
}
