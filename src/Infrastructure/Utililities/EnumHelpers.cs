using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Infrastructure.Utililities
{
    public static class EnumHelpers
    {
        /// <summary>
        /// Values are sorted by their underlying number, and aliases appear as duplicates.
        /// </summary>
        public static IEnumerable<T> GetEnumValues<T>() where T : struct => Enum.GetValues(typeof(T)).Cast<T>();
    }
}
