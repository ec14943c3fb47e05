using System;
using System.ComponentModel;
using System.Reflection;

namespace Encore.Utilities
{
    /// <summary>
    /// General helpers.
    /// </summary>
    public static class Utility
    {
        #region Public Methods

        /// <summary>
        /// Returns the text of the enum member's Description attribute, or its name where it has
        /// none.
        /// </summary>
        public static string ConvertEnumToString<T>(T value) where T : Enum
        {
            DescriptionAttribute description = typeof(T).GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>();
            return description?.Description ?? value.ToString();
        }

        #endregion
    }
}
