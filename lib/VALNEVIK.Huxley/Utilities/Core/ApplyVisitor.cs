namespace VALNEVIK.Huxley.Utilities.Core
{
    /// <summary>
    /// Processes every node depth-first, the start node first, each node before its children.
    /// </summary>
    public abstract class ApplyVisitor<T> : VisitorOf<T>
    {
        /// <summary>
        /// Does nothing unless overridden.
        /// </summary>
        public virtual void Apply(T input)
        {
        }

        public virtual void ProcessNode(Tree<T> node)
        {
            Apply(node.Item);
        }

        internal override void Visit(Tree<T> start)
        {
            ProcessNode(start);
            foreach (var child in start.Children)
            {
                Visit(child);
            }
        }
    }
}
