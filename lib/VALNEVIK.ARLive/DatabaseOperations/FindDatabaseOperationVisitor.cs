/*
 * Gathers in Results the selector's value for each operation given to Apply that is a TOperation,
 * and skips all others. The instance keeps that list across every Apply call it receives, so one
 * visitor gathers for a whole walk.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Utilities.Core;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Collects what the selector takes from every operation of type
    /// <typeparamref name="TOperation"/> in the tree.
    /// </summary>
    public class FindDatabaseOperationVisitor<TOperation, TResult> : ApplyVisitor<IDatabaseCommandOperation>
    {
        private readonly Func<TOperation, TResult> _selector;

        public FindDatabaseOperationVisitor(Func<TOperation, TResult> selector)
        {
            _selector = selector;
            Results = new List<TResult>();
        }

        public IList<TResult> Results { get; private set; }

        public override void Apply(IDatabaseCommandOperation input)
        {
            // A null input fails this type test and is skipped.
            if (input is TOperation)
            {
                Results.Add(_selector((TOperation)input));
            }
        }
    }
}
