/*
 * Turns each node of an operation tree into work on an LLBLGen UnitOfWork2 by picking an overload
 * from the runtime type of the node's item. The public tree entry point casts the item to dynamic,
 * so the runtime binder picks the most specific overload below, private ones included. An item
 * type with no closer match falls to the general overload and throws. Saves first copy dependency
 * links onto the entity, while deletes and direct updates are queued as they are. Aggregate
 * operations must already have been rewritten by a visitor before this runs.
 */
namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    using System;
    using System.Linq;

    using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
    using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
    using VALNEVIK.Huxley.API.Operations;
    using VALNEVIK.Huxley.Utilities.Core;

    using SD.LLBLGen.Pro.ORMSupportClasses;

    internal static class AddToUnitOfWorkExtensions
    {
        public static void AddToUnitOfWork(this Tree<IDatabaseCommandOperation> scope, UnitOfWork2 unitOfWork)
        {
            // The dynamic cast defers the overload choice to run time; if an item matches two
            // unrelated interface overloads equally well, the binder throws an ambiguity error.
            AddToUnitOfWork((dynamic)scope.Item, scope, unitOfWork);
        }

        private static void AddToUnitOfWork(
            IDatabaseCommandOperation operation,
            Tree<IDatabaseCommandOperation> scope,
            UnitOfWork2 unitOfWork)
        {
            throw new NotSupportedException(
                string.Format("'AddToUnitOfWork' processor is required for operation '{0}'.", operation.GetType().Name));
        }

        private static void AddToUnitOfWork(
            RootDatabaseCommandOperation operation,
            Tree<IDatabaseCommandOperation> scope,
            UnitOfWork2 unitOfWork)
        {
        }

        private static void AddToUnitOfWork(
            NullDatabaseCommandOperation operation,
            Tree<IDatabaseCommandOperation> scope,
            UnitOfWork2 unitOfWork)
        {
        }

        public static void AddToUnitOfWork(
            this ISaveEntityOperation operation,
            Tree<IDatabaseCommandOperation> scope,
            UnitOfWork2 unitOfWork)
        {
            // Sets each related entity on this entity through the relation's mapped field name, as
            // recorded by visitors such as the journal transaction and pay event ones.
            foreach (var item in operation.DependentDatabaseOperations)
            {
                operation.Entity.SetRelatedEntityProperty(item.Relation.MappedFieldName, item.Entity);
            }

            // An entity with dependents stops here: it is neither registered in the scope nor
            // added for save itself, and stays reachable only through the related entities set
            // above.
            if (operation.DependentDatabaseOperations.Any())
            {
                return;
            }

            // Only an entity without dependents is registered in the scope under its factory's
            // entity name and then queued for save.
            scope.AddEntity(operation.Entity.GetEntityFactory().ForEntityName, operation.Entity);
            unitOfWork.AddForSave(operation.Entity);
        }

        private static void AddToUnitOfWork(
            IEditAggregateOperation operation,
            Tree<IDatabaseCommandOperation> _this,
            UnitOfWork2 unitOfWork)
        {
            throw new InvalidOperationException(
                "IEditAggregateOperation must be converted to SaveEntityOperation or DeleteEntityOperation by the visitor.");
        }

        private static void AddToUnitOfWork(
            IDeleteAggregateOperation operation,
            Tree<IDatabaseCommandOperation> _this,
            UnitOfWork2 unitOfWork)
        {
            throw new InvalidOperationException(
                "DeleteAggregateOperation must be converted to DeleteEntityOperation by the visitor.");
        }

        private static void AddToUnitOfWork(
            IDeleteEntityOperation operation,
            Tree<IDatabaseCommandOperation> _this,
            UnitOfWork2 unitOfWork)
        {
            foreach (var entity in operation.Entity)
            {
                unitOfWork.AddForDelete(entity);
            }
        }

        private static void AddToUnitOfWork(
            IDeleteEntityOperationByFilter operation,
            Tree<IDatabaseCommandOperation> _this,
            UnitOfWork2 unitOfWork)
        {
            unitOfWork.AddDeleteEntitiesDirectlyCall(operation.GetEntityType(), operation.UpdateFilter());
        }

        private static void AddToUnitOfWork(
            IUpdateBatchOperation operation,
            Tree<IDatabaseCommandOperation> _this,
            UnitOfWork2 unitOfWork)
        {
            unitOfWork.AddUpdateEntitiesDirectlyCall(operation.GetUpdatedEntity(), operation.UpdateFilter());
        }
    }
}
