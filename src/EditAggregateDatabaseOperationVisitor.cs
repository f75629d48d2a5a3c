/*
 * Rebuilds a tree of database command operations node by node, replacing some items along the way.
 * When the previous node is an edit-aggregate operation, it records the entity of that node's
 * first delete-aggregate child and first save child, and puts a null operation in place of the
 * edit node. When a later node is the delete-aggregate operation for that recorded entity, it is
 * replaced by a delete of only the old-graph entities that have no match by entity type and
 * RecordId in the new graph. The recorded entities are state kept between AddNode calls, so this
 * depends on the edit node arriving as previous before its delete child is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Utilities.Core;
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
  public class EditAggregateDatabaseOperationVisitor : MapVisitor<IDatabaseCommandOperation, IDatabaseCommandOperation>
  {
    private IEntity2 DeletedEntity { get; set; }
    private IEntity2 InsertedEntity { get; set; }

    public override Tree<IDatabaseCommandOperation> AddNode(Tree<IDatabaseCommandOperation> previous,
                                                            Tree<IDatabaseCommandOperation> current,
                                                            IDatabaseCommandOperation currentItem)
    {
      // Both entities are reset here so that entities from an earlier edit node cannot leak into
      // this one.
      if(previous.Item is IEditAggregateOperation)
      {
        this.DeletedEntity = null;
        this.InsertedEntity = null;

        foreach(var child in previous.Children)
        {
          if(this.DeletedEntity == null && child.Item is IDeleteAggregateOperation)
          {
            this.DeletedEntity = ((IDeleteAggregateOperation) child.Item).Entity;
          }

          if(this.InsertedEntity == null && child.Item is ISaveEntityOperation)
          {
            this.InsertedEntity = ((ISaveEntityOperation) child.Item).Entity;
          }
        }

        if(this.DeletedEntity == null || this.InsertedEntity == null)
        {
          throw new InvalidOperationException("Edit operation should have child operations as delete and insert.");
        }

        // The edit node becomes a null operation so that it issues no command of its own.
        return base.AddNode(previous, current, new NullDatabaseCommandOperation());
      }

      // The == is reference equality on the interface type, so only the exact delete child
      // recorded above is rewritten.
      if(currentItem is IDeleteAggregateOperation && ((IDeleteAggregateOperation) currentItem).Entity == this.DeletedEntity)
      {
        var graphUtils = new ObjectGraphUtils();
        List<Type> insertedEntityTypes;
        List<Type> deletedEntityTypes;

        var insertedTopologyList = graphUtils.ProduceTopologyOrderedList(this.InsertedEntity, out insertedEntityTypes);
        insertedTopologyList.Reverse();

        var deletedTopologyList = graphUtils.ProduceTopologyOrderedList(this.DeletedEntity, out deletedEntityTypes);
        deletedTopologyList.Reverse();

        // This is a left outer join that keeps only deleted entities with no inserted counterpart.
        // For example, if the old graph holds RecordIds 5 and 7 of one type and the new graph
        // holds 5 and 9, only 7 is deleted.
        var deleteEntities = (from deletedEntity in deletedTopologyList
                          join insertedEntity in insertedTopologyList
                            on new { EntityType = deletedEntity.LLBLGenProEntityTypeValue, PrimaryValue = GetEntityPrimaryValue( deletedEntity ) }
                            equals new { EntityType = insertedEntity.LLBLGenProEntityTypeValue, PrimaryValue = GetEntityPrimaryValue( insertedEntity ) } into g
                          from entity in g.DefaultIfEmpty()
                          where entity == null
                          select deletedEntity).ToList();

        // When every old entity reappears in the new graph, nothing is deleted.
        if(deleteEntities.Count == 0)
        {
          return base.AddNode( previous, current, new NullDatabaseCommandOperation() );
        }

        return base.AddNode(previous, current, new DeleteEntityOperation<IEntity2>(deleteEntities.ToArray()));
      }

      return base.AddNode(previous, current, currentItem);
    }

    /// <summary>
    /// This reads the current value of the "RecordId" field. If that value is null or is not a
    /// boxed Int32, the cast throws.
    /// </summary>
    private Int32 GetEntityPrimaryValue(IEntity2 entity)
    {
      var primaryKeyField = entity.Fields["RecordId"];
      var primaryKeyValue = entity.GetCurrentFieldValue(primaryKeyField.FieldIndex);

      return (Int32) primaryKeyValue;
    }

    /// <summary>
    /// Items pass through unchanged; all rewriting happens in AddNode.
    /// </summary>
    public override IDatabaseCommandOperation Map(IDatabaseCommandOperation current)
    {
      return current;
    }
  }
}
