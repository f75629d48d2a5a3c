using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.Utilities.API;

namespace VALNEVIK.Huxley.Utilities.Core
{
    /// <summary>
    /// A node of a tree of items. Global values are held once, at the top node, so every node of a
    /// tree sees the same values.
    /// </summary>
    public class Tree<T> : IScopedDictionary
    {
        private readonly List<Tree<T>> _children = new List<Tree<T>>();
        private readonly Dictionary<object, object> _globalValues = new Dictionary<object, object>();

        public Tree(T item)
        {
            Item = item;
        }

        public T Item { get; private set; }

        public Tree<T> Parent { get; private set; }

        public IEnumerable<Tree<T>> Children
        {
            get { return _children; }
        }

        private Tree<T> Top
        {
            get { return Parent == null ? this : Parent.Top; }
        }

        public Tree<T> AddChild(T item)
        {
            var child = new Tree<T>(item) { Parent = this };
            _children.Add(child);
            return child;
        }

        /// <summary>
        /// Visits this node and everything under it, unless the visitor's BeforeStartingVisit
        /// returns false, and gives what the selector takes from the visitor.
        /// </summary>
        public TResult Apply<TVisitor, TResult>(TVisitor visitor, Func<TVisitor, TResult> selector) where TVisitor : VisitorOf<T>
        {
            if (visitor.BeforeStartingVisit(this))
            {
                visitor.Visit(this);
                visitor.AfterFinishingVisit(this);
            }

            return selector(visitor);
        }

        public bool IsDefined(object key)
        {
            return Top._globalValues.ContainsKey(key);
        }

        public TValue GetGlobalValue<TKey, TValue>(TKey key, bool returnDefaultIfUndefined)
        {
            object value;
            if (Top._globalValues.TryGetValue(key, out value))
            {
                return (TValue)value;
            }

            if (returnDefaultIfUndefined)
            {
                return default(TValue);
            }

            throw new KeyNotFoundException(string.Format("'{0}' is not defined.", key));
        }

        public void SetGlobalValue<TKey, TValue>(TKey key, TValue value)
        {
            Top._globalValues[key] = value;
        }
    }
}
