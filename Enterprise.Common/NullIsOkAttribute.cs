namespace Enterprise.Common
{
    using System;

    /// <summary>
    /// Marks a parameter for which null is an allowed argument.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class NullIsOkAttribute : Attribute
    {
    }
}
