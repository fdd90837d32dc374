using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace com.cyvotro.twelve.Windows.Utility.Extensions
{
    /// <summary>
    /// one item of a tree shown in a tree view, with its selection state
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class HierarchyNode<T> : INotifyPropertyChanged
    {
        private readonly Func<T, IEnumerable<T>> _children;
        private bool _isSelected;

        /// <summary>
        /// a node of entity whose child nodes are read with children
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="children"></param>
        public HierarchyNode(T entity, Func<T, IEnumerable<T>> children)
        {
            Entity = entity;
            _children = children;
        }

        /// <summary>
        /// the item of the node
        /// </summary>
        public T Entity { get; }

        /// <summary>
        /// the nodes of the items below it
        /// </summary>
        public IEnumerable<HierarchyNode<T>> Children =>
            (_children(Entity) ?? Enumerable.Empty<T>()).Select(c => new HierarchyNode<T>(c, _children)).ToList();

        /// <summary>
        /// whether the node is selected in its tree view
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value) return;
                _isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSelected"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
