namespace VALNEVIK.Huxley.API.Operations
{
    /// <summary>
    /// Marks an operation that a tree of database commands holds.
    /// </summary>
    public interface IDatabaseCommandOperation
    {
    }
}
