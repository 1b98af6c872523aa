using System;

namespace GaldeDex {
    /// <summary>
    /// Names the resource string that describes an enum value, beside its DescriptionAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    sealed class ResDescriptionAttribute : Attribute {

        internal ResDescriptionAttribute(string resourceName) { this.ResourceName = resourceName; }

        internal string ResourceName { get; private set; }
    }
}
