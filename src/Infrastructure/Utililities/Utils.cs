using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Garvanex.Controls;

namespace Garvanex.Infrastructure.Utililities
{
    public static class Utils
    {
        /// <summary>One entry per value, its text from the value's Description attribute, else its name.</summary>
        public static IEnumerable<LookupEntry<T>> ToLookupEntries<T>(IEnumerable<T> values) =>
            values.Select(value => new LookupEntry<T>(value,
                typeof(T).GetField(value.ToString())?.GetCustomAttributes(typeof(DescriptionAttribute), false)
                    .Cast<DescriptionAttribute>().FirstOrDefault()?.Description ?? value.ToString()));
    }
}
