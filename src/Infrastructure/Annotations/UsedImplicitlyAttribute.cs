using System;

namespace Garvanex.Infrastructure.Annotations
{
    /// <summary>Marks a member that is used only through reflection or binding.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}
