using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace com.cyvotro.twelve.Windows.Utility.Assistants
{
    /// <summary>
    /// searches the element tree: the visual tree, and the logical tree where the visual tree
    /// ends (content not shown yet, popups, toolbar overflow)
    /// </summary>
    public static class VisualTreeAssistant
    {
        /// <summary>
        /// the nearest ancestor of type T, the element itself not included
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element"></param>
        /// <returns>null when there is none</returns>
        public static T FindParent<T>(DependencyObject element) where T : DependencyObject
        {
            var parent = GetParent(element);
            while (parent != null && !(parent is T))
            {
                parent = GetParent(parent);
            }
            return (T)parent;
        }

        /// <summary>
        /// all descendants of type T, depth first, each once, the element itself not included
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element"></param>
        /// <returns>empty when element is null</returns>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject element) where T : DependencyObject
        {
            var result = new List<T>();
            if (element == null)
            {
                return result;
            }

            var seen = new HashSet<DependencyObject> { element };
            var pending = new Stack<DependencyObject>();
            pending.Push(element);
            while (pending.Count > 0)
            {
                var current = pending.Pop();
                var children = GetChildren(current);
                for (var i = children.Count - 1; i >= 0; i--)
                {
                    if (seen.Add(children[i]))
                    {
                        pending.Push(children[i]);
                    }
                }
                if (current != element && current is T)
                {
                    result.Add((T)current);
                }
            }
            return result;
        }

        /// <summary>
        /// visual parent, or logical parent when there is no visual one
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        static DependencyObject GetParent(DependencyObject element)
        {
            if (element == null)
            {
                return null;
            }

            DependencyObject parent = null;
            if (element is Visual || element is Visual3D)
            {
                parent = VisualTreeHelper.GetParent(element);
            }
            return parent ?? LogicalTreeHelper.GetParent(element);
        }

        /// <summary>
        /// visual children followed by logical children
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        static List<DependencyObject> GetChildren(DependencyObject element)
        {
            var children = new List<DependencyObject>();
            if (element is Visual || element is Visual3D)
            {
                var count = VisualTreeHelper.GetChildrenCount(element);
                for (var i = 0; i < count; i++)
                {
                    children.Add(VisualTreeHelper.GetChild(element, i));
                }
            }
            foreach (var child in LogicalTreeHelper.GetChildren(element))
            {
                var dependencyObject = child as DependencyObject;
                if (dependencyObject != null)
                {
                    children.Add(dependencyObject);
                }
            }
            return children;
        }
    }
}
