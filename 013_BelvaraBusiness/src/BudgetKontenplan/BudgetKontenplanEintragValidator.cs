/*
 * Validates a budget chart-of-accounts entry by running BudgetEintragValidator on its
 * BudgetEintrag part and translating that validator's error code into this validator's own enum.
 * An entry with no BudgetEintrag passes. Validate stores the outcome in a field exposed through
 * ErrorCode, so callers read ErrorCode after Validate, and each call overwrites the previous code.
 */
using Belvara.Business.Validation;
using Belvara.Components.Utility;
using System;

namespace Belvara.Business.BudgetKontenplan
{
    public class BudgetKontenplanEintragValidator : IBusinessObjectValidator<BudgetKontenplanEintragValidatorErrorCode>
    {

        /// <summary>
        /// Holds the code from the most recent Validate call; every return path of Validate sets
        /// it.
        /// </summary>
        private BudgetKontenplanEintragValidatorErrorCode errorCode;

        public BudgetKontenplanEintragValidatorErrorCode ErrorCode
        {
            get
            {
                return errorCode;
            }
        }

        public bool Validate(object businessObject, ValidationType validationType)
        {
            BudgetKontenplanEintrag budgetKontenplanEintrag = businessObject as BudgetKontenplanEintrag;

            // A missing BudgetEintrag is treated as nothing to check, so the entry counts as valid
            // with KeinError.
            if (budgetKontenplanEintrag.BudgetEintrag == null)
            {
                errorCode = BudgetKontenplanEintragValidatorErrorCode.KeinError;
                return true;
            }

            // Teilobjekt BudgetEintrag validieren
            Budget.BudgetEintragValidator budgetEintragValidator = new Budget.BudgetEintragValidator();
            BudgetEintragValidatorErrorCode errorCodeBudgetEintrag;
            // The caller's validationType is passed through unchanged, so the sub-validator checks
            // under the same validation type.
            bool validationResult = budgetEintragValidator.Validate(budgetKontenplanEintrag.BudgetEintrag, validationType);
            errorCodeBudgetEintrag = budgetEintragValidator.ErrorCode;
            if (validationResult)
            {
                errorCode = BudgetKontenplanEintragValidatorErrorCode.KeinError;
                return true;
            }
            else
            {
                // Mappen Fehlercode
                errorCode = MapErrorCode(errorCodeBudgetEintrag);
                return validationResult;
            }
        }

        // Mapping der Fehlercodes, so dass ggf. Mapping-Meldungen im Validator-Delegate bestimmt werden koennen
        private BudgetKontenplanEintragValidatorErrorCode MapErrorCode(BudgetEintragValidatorErrorCode errorCodeBudgetEintrag)
        {
            // Only the two codes known to both enums are translated, one to one; for example
            // Hinzufuegen_Aendern_MindestensEinWertNichtImWertebereich from the BudgetEintrag
            // check becomes the same-named code here.
            switch (errorCodeBudgetEintrag)
            {
                case BudgetEintragValidatorErrorCode.KeinError:
                    return BudgetKontenplanEintragValidatorErrorCode.KeinError;
                case BudgetEintragValidatorErrorCode.Hinzufuegen_Aendern_MindestensEinWertNichtImWertebereich:
                    return BudgetKontenplanEintragValidatorErrorCode.Hinzufuegen_Aendern_MindestensEinWertNichtImWertebereich;
                default:
                    // Any other code goes to ThrowUnhandledEnumValue; the return below exists
                    // because C# requires every path to yield a value.
                    ExceptionUtility.ThrowUnhandledEnumValue(errorCodeBudgetEintrag, GetType());
                    return BudgetKontenplanEintragValidatorErrorCode.KeinError;
            }
        }
    }
}
