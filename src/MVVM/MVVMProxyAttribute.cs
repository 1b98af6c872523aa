using System;

namespace GaldeDex.MVVM
{
    /// <summary>
    /// Marks a binding proxy property with the name of the property whose value it carries.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class MVVMProxyAttribute : Attribute
    {
        public string Property { get; set; }
    }
}
