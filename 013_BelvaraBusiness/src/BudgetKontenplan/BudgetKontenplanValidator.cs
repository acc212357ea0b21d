/*
 * Validates a budget chart of accounts by running BudgetValidator on its Budget and translating
 * that validator's error code into this validator's own enum. Validate records the outcome in a
 * field read through ErrorCode, so the code has meaning only after a Validate call, and each new
 * call replaces it. BudgetKontenplanWriter runs it with ValidationType.Update before writing.
 */
using Belvara.Business.Validation;
using Belvara.Components.Utility;
using System;

namespace Belvara.Business.BudgetKontenplan
{
    public class BudgetKontenplanValidator : IBusinessObjectValidator<BudgetKontenplanValidatorErrorCode>
    {

        private BudgetKontenplanValidatorErrorCode errorCode;

        public BudgetKontenplanValidatorErrorCode ErrorCode
        {
            get
            {
                return errorCode;
            }
        }

        public bool Validate(object businessObject, ValidationType validationType)
        {
            BudgetKontenplan budgetKontenplan = businessObject as BudgetKontenplan;

            // Teilobjekt Budget validieren
            Budget.BudgetValidator budgetValidator = new Budget.BudgetValidator();
            BudgetValidatorErrorCode errorCodeBudget;
            // The outcome for the whole object rests only on its Budget part, checked under the
            // caller's validationType.
            bool validationResult = budgetValidator.Validate(budgetKontenplan.Budget, validationType);
            errorCodeBudget = budgetValidator.ErrorCode;
            if (validationResult)
            {
                errorCode = BudgetKontenplanValidatorErrorCode.KeinError;
                return true;
            }
            else
            {
                // Mappen Fehlercode
                errorCode = MapErrorCode(errorCodeBudget);
                return validationResult;
            }
        }

        // Mapping der Fehlercodes, so dass ggf. Mapping-Meldungen im Validator-Delegate bestimmt werden koennen
        private BudgetKontenplanValidatorErrorCode MapErrorCode(BudgetValidatorErrorCode errorCodeBudget)
        {
            // KeinError and the value-out-of-range code map to their same-named counterparts. Any
            // other code goes to ThrowUnhandledEnumValue, and the trailing return exists only
            // because C# requires every path to return a value.
            switch (errorCodeBudget)
            {
                case BudgetValidatorErrorCode.KeinError:
                    return BudgetKontenplanValidatorErrorCode.KeinError;
                case BudgetValidatorErrorCode.Hinzufuegen_Aendern_MindestensEinWertNichtImWertebereich:
                    return BudgetKontenplanValidatorErrorCode.Hinzufuegen_Aendern_MindestensEinWertNichtImWertebereich;
                default:
                    ExceptionUtility.ThrowUnhandledEnumValue(errorCodeBudget, GetType());
                    return BudgetKontenplanValidatorErrorCode.KeinError;
            }
        }
    }
}
