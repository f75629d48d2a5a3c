namespace VALNEVIK.Huxley.Utilities.Core
{
    /// <summary>
    /// A visitor of a tree, started by <see cref="Tree{T}.Apply{TVisitor, TResult}"/>.
    /// </summary>
    public abstract class VisitorOf<T>
    {
        /// <summary>
        /// Runs before the visit; false means the nodes are not visited.
        /// </summary>
        public virtual bool BeforeStartingVisit(Tree<T> root)
        {
            return true;
        }

        public virtual void AfterFinishingVisit(Tree<T> root)
        {
        }

        /// <summary>
        /// The walk over the start node and everything under it.
        /// </summary>
        internal abstract void Visit(Tree<T> start);
    }
}
