using System;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>Marks a view model property whose value GetHasChanges compares with the ResetChanges baseline.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class TrackChangesAttribute : Attribute
    {
    }
}
