namespace VALNEVIK.Huxley.Utilities.API
{
    /// <summary>
    /// Values shared by every scope of one tree.
    /// </summary>
    public interface IScopedDictionary
    {
        bool IsDefined(object key);

        /// <summary>
        /// The value stored under the key; when there is none, the type's default if
        /// returnDefaultIfUndefined is set, else a KeyNotFoundException.
        /// </summary>
        TValue GetGlobalValue<TKey, TValue>(TKey key, bool returnDefaultIfUndefined);

        void SetGlobalValue<TKey, TValue>(TKey key, TValue value);
    }
}
