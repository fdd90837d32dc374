using System.Collections.Generic;
using System.Windows;
using com.cyvotro.twelve.Windows.Utility.Assistants;

namespace com.cyvotro.twelve.Windows.Utility.Extensions
{
    /// <summary>
    /// extensions of DependencyObject
    /// </summary>
    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// all descendants of type T (see <see cref="VisualTreeAssistant.FindChildren{T}"/>)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element"></param>
        /// <returns></returns>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject element) where T : DependencyObject
        {
            return VisualTreeAssistant.FindChildren<T>(element);
        }
    }
}
