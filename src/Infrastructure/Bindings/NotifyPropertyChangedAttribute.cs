using System;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Says whether a view model property raises PropertyChanged itself; for those that don't,
    /// DialogViewModel.Update raises it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NotifyPropertyChangedAttribute : Attribute
    {
        public NotifyPropertyChangedAttribute(bool notify) => Notify = notify;

        public bool Notify { get; }
    }
}
