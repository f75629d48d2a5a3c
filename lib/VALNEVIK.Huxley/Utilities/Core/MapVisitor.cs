namespace VALNEVIK.Huxley.Utilities.Core
{
    /// <summary>
    /// Builds a new tree from the visited one: each item is mapped, depth-first with the start node
    /// first, and added under the copy of its parent.
    /// </summary>
    public abstract class MapVisitor<TIn, TOut> : VisitorOf<TIn>
    {
        /// <summary>
        /// The top of the new tree.
        /// </summary>
        public Tree<TOut> Root { get; private set; }

        public abstract TOut Map(TIn current);

        /// <summary>
        /// Adds the mapped item of the source node <paramref name="previous"/> under
        /// <paramref name="current"/>, the copy of its parent; the source node's children go under
        /// the node returned.
        /// </summary>
        public virtual Tree<TOut> AddNode(Tree<TIn> previous, Tree<TOut> current, TOut currentItem)
        {
            return current.AddChild(currentItem);
        }

        internal override void Visit(Tree<TIn> start)
        {
            Root = new Tree<TOut>(Map(start.Item));
            AddChildren(start, Root);
        }

        private void AddChildren(Tree<TIn> source, Tree<TOut> copy)
        {
            foreach (var child in source.Children)
            {
                AddChildren(child, AddNode(child, copy, Map(child.Item)));
            }
        }
    }
}
