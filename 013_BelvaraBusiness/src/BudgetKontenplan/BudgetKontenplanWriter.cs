/*
 * Writes a budget chart of accounts to the database. It first validates the object for an update
 * with BudgetKontenplanValidator and, only if that passes, hands the object's
 * DomainObjectCollection and budget ID to an IBudgetWriter. On failure nothing is written; the
 * error code is logged and passed to an optional delegate. The IBudgetWriter is built once in the
 * constructor from the given DbAccess and reused for every update call.
 */
using Belvara.Business.Domain;
using Belvara.Business.Validation;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Writer;

namespace Belvara.Business.BudgetKontenplan
{
    public class BudgetKontenplanWriter
    {
        private BudgetKontenplan budgetKontenplan;
        private DbAccess dbAccess;
        private IBudgetWriter budgetWriter;

        public BudgetKontenplanWriter(BudgetKontenplan budgetKontenplan, DbAccess dbAccess)
        {
            this.budgetKontenplan = budgetKontenplan;
            this.dbAccess = dbAccess;
            this.budgetWriter = DalObjectFactory.CreateBudgetWriter(this.dbAccess);
        }

        public bool UpdateBudgetKontenplanInDatabase(IBusinessObjectValidatorDelegate<BudgetKontenplanValidatorErrorCode> validatorDelegate)
        {
            // The start log reads Budget.BudgetID and Kontenplan.KontenplanID, so both parts must
            // be set before validation runs.
            DravaLio.DravaLio.GetLogger(GetType()).DebugFormat(
                "UpdateBudgetKontenplanInDatabase begins, budget ID = {0}, kontenplan ID = {1}",
                budgetKontenplan.Budget.BudgetID,
                budgetKontenplan.Kontenplan.KontenplanID
            );

            // Validierung
            BudgetKontenplanValidator validator;
            bool validationResult;
            BudgetKontenplanValidatorErrorCode errorCode;
            validator = new BudgetKontenplanValidator();
            validationResult = validator.Validate(budgetKontenplan, Validation.ValidationType.Update);
            errorCode = validator.ErrorCode;
            if (validationResult)
            {
                // Update in der Datenbank durchfuehren
                budgetWriter.UpdateBudget(
                    (IDomainObjectCollection)budgetKontenplan.DomainObjectCollection,
                    budgetKontenplan.Budget.BudgetID
                );
            }
            else
            {
                DravaLio.DravaLio.GetLogger(GetType()).ErrorFormat("Validation failed with code {0}", errorCode);
                // The delegate is optional; when it is null, the failure is only logged and
                // reported through the return value.
                if (validatorDelegate != null)
                {
                    validatorDelegate.ValidationFailed(budgetKontenplan, Validation.ValidationType.Update, errorCode);
                }
            }
            DravaLio.DravaLio.GetLogger(GetType()).Debug("UpdateBudgetKontenplanInDatabase ends");
            // The result is the validation outcome: true means validation passed and UpdateBudget
            // was called.
            return validationResult;
        }

    }
}
