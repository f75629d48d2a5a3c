/*
 * Collects selected database command operations during a tree walk and adds them back in merged
 * form once the walk ends. Map is called per node and tests the node against 21 operation types. A
 * matching node is stored in the list for its type and replaced by a new
 * NullDatabaseCommandOperation; any other node is returned unchanged. AfterFinishingVisit then
 * passes each non-empty list to that type's static CoalesceOperations and appends every operation
 * it returns as a child of Root. The lists are the only state the two methods share, so all Map
 * calls for a walk must come before AfterFinishingVisit.
 */
using System.Collections.Generic;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.ProfitSplit;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Utilities.Core;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    /// <summary>
    /// MapVisitor for coalescing nodes that can be merged together
    /// </summary>
    public class CoalesceNodesVisitor : MapVisitor<IDatabaseCommandOperation, IDatabaseCommandOperation>
    {
        /// <summary>
        /// There is one buffer per coalescible type, filled by Map and drained by
        /// AfterFinishingVisit. The fields are readonly, but nothing ever clears the lists, so one
        /// instance should serve one walk. Visiting a second tree with the same instance would pass
        /// the first tree's operations to CoalesceOperations again and add their results to Root a
        /// second time.
        /// </summary>
        private readonly List<AccountBalanceUpdateCurrentBalanceDatabaseOperation> _accountBalanceUpdateCurrentBalanceDatabaseOperations = new List<AccountBalanceUpdateCurrentBalanceDatabaseOperation>();
        private readonly List<AccountBalanceUpdateCurrentBalanceForeignDatabaseOperation> _accountBalanceUpdateCurrentBalanceForeignDatabaseOperations = new List<AccountBalanceUpdateCurrentBalanceForeignDatabaseOperation>();
        private readonly List<AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation> _accountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperations = new List<AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation>();
        private readonly List<AccountRegisterUpdateBalanceDatabaseOperation> _accountRegisterUpdateBalanceDatabaseOperations = new List<AccountRegisterUpdateBalanceDatabaseOperation>();
        private readonly List<CardBalanceForeignUpdateDatabaseOperation> _cardBalanceForeignUpdateDatabaseOperations = new List<CardBalanceForeignUpdateDatabaseOperation>();
        private readonly List<ItemRegisterUpdateSalesDatabaseOperation> _itemRegisterUpdateSalesDatabaseOperations = new List<ItemRegisterUpdateSalesDatabaseOperation>();
        private readonly List<ItemRegisterUpdatePurchaseDatabaseOperation> _itemRegisterUpdatePurchaseDatabaseOperations = new List<ItemRegisterUpdatePurchaseDatabaseOperation>();
        private readonly List<JobBalanceUpdateCurrentBalanceDatabaseOperation> _jobBalanceUpdateCurrentBalanceDatabaseOperations = new List<JobBalanceUpdateCurrentBalanceDatabaseOperation>();
        private readonly List<JobCacheUpdateCostDatabaseOperation> _jobCacheUpdateCostDatabaseOperations = new List<JobCacheUpdateCostDatabaseOperation>();
        private readonly List<JobCacheUpdateExpenseDatabaseOperation> _jobCacheUpdateExpenseDatabaseOperations = new List<JobCacheUpdateExpenseDatabaseOperation>();
        private readonly List<JobCacheUpdateIncomeDatabaseOperation> _jobCacheUpdateIncomeDatabaseOperations = new List<JobCacheUpdateIncomeDatabaseOperation>();
        private readonly List<JobRegisterUpdateCostDatabaseOperation> _jobRegisterUpdateCostDatabaseOperations = new List<JobRegisterUpdateCostDatabaseOperation>();
        private readonly List<JobRegisterUpdateExpenseDatabaseOperation> _jobRegisterUpdateExpenseDatabaseOperations = new List<JobRegisterUpdateExpenseDatabaseOperation>();
        private readonly List<JobRegisterUpdateIncomeDatabaseOperation> _jobRegisterUpdateIncomeDatabaseOperations = new List<JobRegisterUpdateIncomeDatabaseOperation>();
        private readonly List<EmployeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperation> _employeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperations = new List<EmployeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperation>();
        private readonly List<PayRunDocumentDeleteEntityOperationByFilter> _payRunDocumentDeleteEntityOperations = new List<PayRunDocumentDeleteEntityOperationByFilter>();
        private readonly List<EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation>_employeePayrollCategoryRegisterUpdateActivityDatabaseOperations= new List<EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation>();
        private readonly List<InventoriedItemUpdateUnitCountAndUnitAmountDatabaseOperation> _inventoriedItemUpdateUnitCountAndUnitAmountDatabaseOperations = new List<InventoriedItemUpdateUnitCountAndUnitAmountDatabaseOperation>();
        private readonly List<EmployeePaymentEventIsEditableUpdateDatabaseOperation> _employeePaymentEventIsEditableUpdateDatabaseOperations = new List<EmployeePaymentEventIsEditableUpdateDatabaseOperation>();
        private readonly List<AccountUpdateConversionOpeningBalanceDatabaseOperation> _accountUpdateConversionOpeningBalanceDatabaseOperations = new List<AccountUpdateConversionOpeningBalanceDatabaseOperation>();
        /// <summary>
        /// Sequence numbers are checked last in Map but drained first in AfterFinishingVisit, so
        /// their merged output is the earliest of the children this visitor appends to Root.
        /// </summary>
        private readonly List<SequenceNumberUpdateLastNumberDatabaseOperation> _sequenceNumberUpdateLastNumberDatabaseOperations = new List<SequenceNumberUpdateLastNumberDatabaseOperation>();



        /// <summary>
        /// Map current node into new node to be added. All 
        /// the children of type <see cref="AccountBalanceUpdateCurrentBalanceDatabaseOperation"/> will removed and aggregate into
        /// one node
        /// </summary>
        /// <param name="current">Current node</param>
        /// <returns>A copy of the input node, may be the same instance as the input if no changes required</returns>
        public override IDatabaseCommandOperation Map(IDatabaseCommandOperation current)
        {
            // Checks run top to bottom, and the first matching type wins and returns at once. If
            // one of these types derived from another listed type, moving a check would change
            // which list receives the node. A null current fails every is test and falls through,
            // so null is returned.
            if(current is AccountRegisterUpdateBalanceDatabaseOperation) 
            {
                // The as cast cannot yield null here, because the is test above has just succeeded
                // for the same value.
                _accountRegisterUpdateBalanceDatabaseOperations.Add(current as AccountRegisterUpdateBalanceDatabaseOperation);
                // A fresh NullDatabaseCommandOperation takes the node's place instead of removing
                // it, so the mapped tree keeps its shape. For example, a parent with three
                // AccountRegisterUpdateBalanceDatabaseOperation children ends up with three
                // NullDatabaseCommandOperation children. Whatever CoalesceOperations builds from
                // those three is added under Root after the walk.
                return new NullDatabaseCommandOperation();
            }
            if (current is ItemRegisterUpdateSalesDatabaseOperation)
            {
                _itemRegisterUpdateSalesDatabaseOperations.Add(current as ItemRegisterUpdateSalesDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }
            if (current is ItemRegisterUpdatePurchaseDatabaseOperation)
            {
                _itemRegisterUpdatePurchaseDatabaseOperations.Add(current as ItemRegisterUpdatePurchaseDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            // This branch follows the same pattern as the ones above: buffer the node, then leave
            // a placeholder. The branches differ only in the type tested and the list used. Adding
            // a new coalescible type therefore needs a field, a branch here and a matching block
            // in AfterFinishingVisit, or its nodes are either left in place or buffered and never
            // emitted.
            if (current is AccountBalanceUpdateCurrentBalanceDatabaseOperation)
            {
                _accountBalanceUpdateCurrentBalanceDatabaseOperations.Add(current as AccountBalanceUpdateCurrentBalanceDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            if (current is AccountUpdateConversionOpeningBalanceDatabaseOperation)
            {
                _accountUpdateConversionOpeningBalanceDatabaseOperations.Add(current as AccountUpdateConversionOpeningBalanceDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            // This branch and the next test two distinct types whose names differ only in where
            // Foreign appears. Each type has its own list, so operations of one are never merged
            // with operations of the other.
            if (current is AccountBalanceUpdateCurrentBalanceForeignDatabaseOperation)
            {
                _accountBalanceUpdateCurrentBalanceForeignDatabaseOperations.Add(current as AccountBalanceUpdateCurrentBalanceForeignDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            if (current is AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation)
            {
                _accountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperations.Add(current as AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            if (current is CardBalanceForeignUpdateDatabaseOperation)
            {
                _cardBalanceForeignUpdateDatabaseOperations.Add(current as CardBalanceForeignUpdateDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            if (current is JobBalanceUpdateCurrentBalanceDatabaseOperation)
            {
                _jobBalanceUpdateCurrentBalanceDatabaseOperations.Add(current as JobBalanceUpdateCurrentBalanceDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            if (current is JobCacheUpdateCostDatabaseOperation)
            {
                _jobCacheUpdateCostDatabaseOperations.Add(current as JobCacheUpdateCostDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            if (current is JobCacheUpdateExpenseDatabaseOperation)
            {
                _jobCacheUpdateExpenseDatabaseOperations.Add(current as JobCacheUpdateExpenseDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            if (current is JobCacheUpdateIncomeDatabaseOperation)
            {
                _jobCacheUpdateIncomeDatabaseOperations.Add(current as JobCacheUpdateIncomeDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            if (current is JobRegisterUpdateCostDatabaseOperation)
            {
                _jobRegisterUpdateCostDatabaseOperations.Add(current as JobRegisterUpdateCostDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            if (current is JobRegisterUpdateExpenseDatabaseOperation)
            {
                _jobRegisterUpdateExpenseDatabaseOperations.Add(current as JobRegisterUpdateExpenseDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            if (current is JobRegisterUpdateIncomeDatabaseOperation)
            {
                _jobRegisterUpdateIncomeDatabaseOperations.Add(current as JobRegisterUpdateIncomeDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            if (current is EmployeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperation)
            {
                _employeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperations.Add(current as EmployeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }
            
            // Delete-by-filter nodes go through the same buffer-and-placeholder path as the update
            // operations around them.
            if (current is PayRunDocumentDeleteEntityOperationByFilter)
            {
                _payRunDocumentDeleteEntityOperations.Add(current as PayRunDocumentDeleteEntityOperationByFilter);
                return new NullDatabaseCommandOperation();
            }

            if (current is EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation)
            {
                _employeePayrollCategoryRegisterUpdateActivityDatabaseOperations.Add(current as EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            if (current is InventoriedItemUpdateUnitCountAndUnitAmountDatabaseOperation)
            {
                _inventoriedItemUpdateUnitCountAndUnitAmountDatabaseOperations.Add(current as InventoriedItemUpdateUnitCountAndUnitAmountDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            if (current is EmployeePaymentEventIsEditableUpdateDatabaseOperation)
            {
                _employeePaymentEventIsEditableUpdateDatabaseOperations.Add(current as EmployeePaymentEventIsEditableUpdateDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            // This type is tested last here. The order in Map only decides which list a node lands
            // in, while the order of blocks in AfterFinishingVisit decides where the merged output
            // lands.
            if (current is SequenceNumberUpdateLastNumberDatabaseOperation)
            {
                _sequenceNumberUpdateLastNumberDatabaseOperations.Add(current as SequenceNumberUpdateLastNumberDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }

            // Nodes of any type not tested above pass through untouched, as the same instance that
            // came in.
            return current;
        }

        /// <summary>
        /// Clean up stuffs after visiting all the node in the tree. This is where
        /// the merging of coalesced / aggregated nodes should happen
        /// </summary>
        /// <param name="root">Root of the tree where the visit start</param>
        public override void AfterFinishingVisit(Tree<IDatabaseCommandOperation> root)
        {
            // Each block is guarded by a Count check, so CoalesceOperations is only called with at
            // least one operation, and an empty buffer adds nothing to Root. Results are appended
            // with AddChild in block order. That puts sequence-number and
            // conversion-opening-balance operations ahead of all the balance and register updates
            // among the children this visitor adds.
            if (_sequenceNumberUpdateLastNumberDatabaseOperations.Count > 0)
            {
                // CoalesceOperations is a static member of the operation type itself, so that
                // method decides how many operations come back and how they are combined. Every
                // item it yields becomes a separate child.
                foreach (var op in SequenceNumberUpdateLastNumberDatabaseOperation.CoalesceOperations(_sequenceNumberUpdateLastNumberDatabaseOperations))
                {
                    // Children go onto Root rather than onto the nodes where the originals sat.
                    // The merged operations therefore end up as direct children of Root.
                    Root.AddChild(op);
                }
            }

            if (_accountUpdateConversionOpeningBalanceDatabaseOperations.Count > 0)
            {
                foreach (var op in AccountUpdateConversionOpeningBalanceDatabaseOperation.CoalesceOperations(_accountUpdateConversionOpeningBalanceDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            // Example: if Map buffered four AccountBalanceUpdateCurrentBalanceDatabaseOperation
            // nodes, the Count is 4. The whole list of four goes to CoalesceOperations in the
            // order Map received them. Each operation it returns is appended to Root after any
            // sequence-number and conversion-opening-balance output.
            if (_accountBalanceUpdateCurrentBalanceDatabaseOperations.Count > 0)
            {
                foreach (var op in AccountBalanceUpdateCurrentBalanceDatabaseOperation.CoalesceOperations(_accountBalanceUpdateCurrentBalanceDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            if (_accountBalanceUpdateCurrentBalanceForeignDatabaseOperations.Count > 0)
            {
                foreach (var op in AccountBalanceUpdateCurrentBalanceForeignDatabaseOperation.CoalesceOperations(_accountBalanceUpdateCurrentBalanceForeignDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            if (_accountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperations.Count > 0)
            {
                foreach (var op in AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation.CoalesceOperations(_accountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            // Account register updates are the first check in Map but are merged here, after the
            // three account-balance lists. Only this method's order affects where they sit among
            // Root's children.
            if (_accountRegisterUpdateBalanceDatabaseOperations.Count > 0)
            {
                foreach (var op in AccountRegisterUpdateBalanceDatabaseOperation.CoalesceOperations(_accountRegisterUpdateBalanceDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            if (_cardBalanceForeignUpdateDatabaseOperations.Count > 0)
            {
                foreach (var op in CardBalanceForeignUpdateDatabaseOperation.CoalesceOperations(_cardBalanceForeignUpdateDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            // Sales and purchase item register updates are kept in separate lists and merged
            // independently, with sales first.
            if (_itemRegisterUpdateSalesDatabaseOperations.Count > 0)
            {
                foreach (var op in ItemRegisterUpdateSalesDatabaseOperation.CoalesceOperations(_itemRegisterUpdateSalesDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            if (_itemRegisterUpdatePurchaseDatabaseOperations.Count > 0)
            {
                foreach (var op in ItemRegisterUpdatePurchaseDatabaseOperation.CoalesceOperations(_itemRegisterUpdatePurchaseDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            // The job lists follow in this order: balance, then the three cache lists, then the
            // three register lists. Each list is merged only with operations of its own type.
            if (_jobBalanceUpdateCurrentBalanceDatabaseOperations.Count > 0)
            {
                foreach (var op in JobBalanceUpdateCurrentBalanceDatabaseOperation.CoalesceOperations(_jobBalanceUpdateCurrentBalanceDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            if (_jobCacheUpdateCostDatabaseOperations.Count > 0)
            {
                foreach (var op in JobCacheUpdateCostDatabaseOperation.CoalesceOperations(_jobCacheUpdateCostDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            if (_jobCacheUpdateExpenseDatabaseOperations.Count > 0)
            {
                foreach (var op in JobCacheUpdateExpenseDatabaseOperation.CoalesceOperations(_jobCacheUpdateExpenseDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            if (_jobCacheUpdateIncomeDatabaseOperations.Count > 0)
            {
                foreach (var op in JobCacheUpdateIncomeDatabaseOperation.CoalesceOperations(_jobCacheUpdateIncomeDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            if (_jobRegisterUpdateCostDatabaseOperations.Count > 0)
            {
                foreach (var op in JobRegisterUpdateCostDatabaseOperation.CoalesceOperations(_jobRegisterUpdateCostDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            if (_jobRegisterUpdateExpenseDatabaseOperations.Count > 0)
            {
                foreach (var op in JobRegisterUpdateExpenseDatabaseOperation.CoalesceOperations(_jobRegisterUpdateExpenseDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            if (_jobRegisterUpdateIncomeDatabaseOperations.Count > 0)
            {
                foreach (var op in JobRegisterUpdateIncomeDatabaseOperation.CoalesceOperations(_jobRegisterUpdateIncomeDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            // The payroll and pay-run buffers come after all account, card, item and job output.
            if (_employeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperations.Count > 0)
            {
                foreach (var op in EmployeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperation.CoalesceOperations(_employeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }
            
            // Pay-run document deletes are merged between the entitlement carry-over updates and
            // the payroll category activity updates. Their position follows this block order, not
            // the positions their original nodes held in the tree.
            if (_payRunDocumentDeleteEntityOperations.Count > 0)
            {
                foreach (var op in PayRunDocumentDeleteEntityOperationByFilter.CoalesceOperations(_payRunDocumentDeleteEntityOperations))
                {
                    Root.AddChild(op);
                }
            }

            if (_employeePayrollCategoryRegisterUpdateActivityDatabaseOperations.Count > 0)
            {
                foreach (var op in EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation.CoalesceOperations(_employeePayrollCategoryRegisterUpdateActivityDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            if (_inventoriedItemUpdateUnitCountAndUnitAmountDatabaseOperations.Count > 0)
            {
                foreach (var op in InventoriedItemUpdateUnitCountAndUnitAmountDatabaseOperation.CoalesceOperations(_inventoriedItemUpdateUnitCountAndUnitAmountDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }

            // This is the last block, so employee payment event updates are the final children
            // this visitor adds to Root. A new block placed after it would follow them.
            if (_employeePaymentEventIsEditableUpdateDatabaseOperations.Count > 0)
            {
                foreach (var op in EmployeePaymentEventIsEditableUpdateDatabaseOperation.CoalesceOperations(_employeePaymentEventIsEditableUpdateDatabaseOperations))
                {
                    Root.AddChild(op);
                }
            }
        }
    }
}
