using System;
using System.ComponentModel;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Infrastructure.Extensions
{
    public static class BindingListExtensions
    {
        /// <summary>Raises no ListChanged until disposed, then one Reset.</summary>
        public static IDisposable SuspendListChangedEvents<T>(this BindingList<T> list)
        {
            // The earlier setting is restored rather than set to true. A nested suspension
            // therefore keeps events off until the outer one ends.
            var raised = list.RaiseListChangedEvents;
            list.RaiseListChangedEvents = false;

            return new DisposableAction(() =>
            {
                list.RaiseListChangedEvents = raised;
                list.ResetBindings();
            });
        }
    }
}
