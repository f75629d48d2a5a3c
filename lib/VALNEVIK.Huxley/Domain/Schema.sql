-- One table an entity of VALNEVIK.Huxley.Domain.LLBLGen; a column for each field.

CREATE TABLE Account (RecordId INTEGER PRIMARY KEY, ParentPtr INTEGER, Name TEXT, ConversionOpeningBalance NUMERIC);
CREATE TABLE AccountBalance (RecordId INTEGER PRIMARY KEY, AccountId INTEGER, CurrentBalance NUMERIC, CurrentBalanceForeign NUMERIC);
CREATE TABLE AccountBalanceForeign (RecordId INTEGER PRIMARY KEY, AccountId INTEGER, ForeignCurrencyId INTEGER, CurrentBalanceForeign NUMERIC, CurrentBalanceLocal NUMERIC, ConversionOpeningBalanceForeign NUMERIC);
CREATE TABLE AccountRegister (RecordId INTEGER PRIMARY KEY, AccountId INTEGER, Year INTEGER, Month INTEGER, Activity NUMERIC, Activity13Period NUMERIC, Adjustment NUMERIC, Adjustment13Period NUMERIC);
CREATE TABLE SequenceNumber (RecordId INTEGER PRIMARY KEY, LastNumber INTEGER);
CREATE TABLE IdentifierSequence (RecordId INTEGER PRIMARY KEY, SequenceNumberId INTEGER, AccountId INTEGER);
CREATE TABLE BusinessEvent (RecordId INTEGER PRIMARY KEY, Memo TEXT);
CREATE TABLE JournalTransaction (RecordId INTEGER PRIMARY KEY, BusinessEventId INTEGER, Amount NUMERIC);
CREATE TABLE InventoryTransaction (RecordId INTEGER PRIMARY KEY, BusinessEventId INTEGER, Amount NUMERIC);
CREATE TABLE SuperPortalEventInfo (RecordId INTEGER PRIMARY KEY, BusinessEventId INTEGER);
CREATE TABLE EmployeePayEvent (RecordId INTEGER PRIMARY KEY, EmployeePaymentEventId INTEGER, IsEditable INTEGER);
CREATE TABLE SuperannuationFund (RecordId INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE AuditHistory (RecordId INTEGER PRIMARY KEY, ResourceId INTEGER);
CREATE TABLE CardBalanceForeign (RecordId INTEGER PRIMARY KEY, CardId INTEGER, ForeignCurrencyId INTEGER, ConversionOpeningBalanceForeign NUMERIC, CurrentBalanceForeign NUMERIC, CurrentBalanceLocal NUMERIC);
CREATE TABLE CardRegister (RecordId INTEGER PRIMARY KEY, CardId INTEGER, Year INTEGER, Month INTEGER, Activity NUMERIC, Adjustment NUMERIC);
CREATE TABLE CompanyProperty (RecordId INTEGER PRIMARY KEY, Name TEXT, Type INTEGER, Value TEXT);
CREATE TABLE EmployeePayrollCategoryRegisters (RecordId INTEGER PRIMARY KEY, EmployeePayrollDetailsId INTEGER, PayrollCategoryId INTEGER, PayrollCategoryType INTEGER, Year INTEGER);
CREATE TABLE EmployeePayrollCategoryRegister (RecordId INTEGER PRIMARY KEY, EmployeePayrollCategoryRegistersId INTEGER, Month INTEGER, Activity NUMERIC, Adjustment NUMERIC);
CREATE TABLE EmployeePayrollDetailsEntitlementAccrual (RecordId INTEGER PRIMARY KEY, EmployeePayrollDetailsId INTEGER, EntitlementPayrollCategoryId INTEGER, PayrollYear INTEGER, CarryOver NUMERIC);
CREATE TABLE EmployeePayrollDetailsLine (RecordId INTEGER PRIMARY KEY, EmployeePayrollDetailsId INTEGER, PayrollCategoryId INTEGER, Type INTEGER, Amount NUMERIC, Hours NUMERIC);
CREATE TABLE ItemRegister (RecordId INTEGER PRIMARY KEY, ItemId INTEGER, Year INTEGER, Month INTEGER, PurchaseUnits NUMERIC, PurchaseAmount NUMERIC, SoldUnits NUMERIC, SoldAmount NUMERIC, CostOfSales NUMERIC);
CREATE TABLE JobBalance (RecordId INTEGER PRIMARY KEY, JobId INTEGER, AccountId INTEGER, OpeningBalance NUMERIC, CurrentBalance NUMERIC);
CREATE TABLE JobCache (RecordId INTEGER PRIMARY KEY, JobId INTEGER, Income NUMERIC, Cost NUMERIC, Expense NUMERIC, Income13Period NUMERIC, Cost13Period NUMERIC, Expense13Period NUMERIC);
CREATE TABLE JobRegister (RecordId INTEGER PRIMARY KEY, JobId INTEGER, AccountId INTEGER, Year INTEGER, Month INTEGER, Income NUMERIC, Cost NUMERIC, Expense NUMERIC, Income13Period NUMERIC, Cost13Period NUMERIC, Expense13Period NUMERIC);
CREATE TABLE LinkedDocument (RecordId INTEGER PRIMARY KEY, DocumentId TEXT, BusinessEventLifecycleUid TEXT);
CREATE TABLE PayRunDocument (RecordId INTEGER PRIMARY KEY, EmployeePaymentEventId INTEGER);
CREATE TABLE InventoriedItem (RecordId INTEGER PRIMARY KEY, UnitCount NUMERIC, UnitAmount NUMERIC);
