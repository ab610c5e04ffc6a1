namespace PelsaNia
{
    using System;

    /// <summary>
    /// Add this attribute to delimit DEBUG code on fields and properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class DebugAttribute : Attribute
    {
        public DebugAttribute()
            : base()
        {
        }
    }
}
