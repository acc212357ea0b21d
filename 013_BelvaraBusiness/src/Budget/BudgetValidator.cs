/*
 * Validates a whole budget by running BudgetEintragValidator over its entries and turning the
 * first failing entry's error code into the budget's own code. Deletions pass without checks, and
 * ErrorCode holds the outcome of the latest call.
 */
using System.Collections.Generic;
using Belvara.Business.Validation;
using Belvara.Business.Domain;
using Belvara.Components.Utility;

namespace Belvara.Business.Budget
{
	using Budget = Belvara.Business.Domain.Budget;

	/// <summary>
	/// Validierung für Budget-Objekt im Geschäftsprozess Allgemein. Anhand von ValidationType wird die Selektion des Validierungsfälls geregelt.
	/// </summary>
    public class BudgetValidator : IBusinessObjectValidator<BudgetValidatorErrorCode>
    {
        private BudgetValidatorErrorCode errorCode;
        public BudgetValidatorErrorCode ErrorCode { get { return errorCode; } }


        public bool Validate(object businessObject, ValidationType validationType)
        {
			if (validationType == ValidationType.Delete)
			{
				errorCode = BudgetValidatorErrorCode.KeinError;
				return true;
			}

			// One entry validator is reused for every entry. Its ErrorCode is read right after
			// each Validate, before the next call overwrites it.
			var budgetEintragValidator = new BudgetEintragValidator();
			// The budget is cast to its list of entries. Only entries marked dirty are checked, so
			// unchanged entries are not validated again.
			foreach (var budgetEintrag in (List<BudgetEintrag>)(businessObject as Budget))
			{
				if (budgetEintrag.IsDirty)
				{
					var result = budgetEintragValidator.Validate(budgetEintrag, validationType);
					var subErrorCode = budgetEintragValidator.ErrorCode;
					if (!result)
					{
						// Stops at the first failure, so later dirty entries go unchecked and only
						// one error code is reported.
						this.errorCode = MapErrorCode(subErrorCode);
						return result;
					}
				}
			}

            errorCode = BudgetValidatorErrorCode.KeinError;
			return true;
        }


		/// <summary>
		/// Maps the error codes
		/// </summary>
		/// <param name="errorCodeBudgetEintrag"></param>
		/// <returns></returns>
		private BudgetValidatorErrorCode MapErrorCode(BudgetEintragValidatorErrorCode errorCodeBudgetEintrag)
		{
			BudgetValidatorErrorCode errorCode = BudgetValidatorErrorCode.KeinError;
			switch (errorCodeBudgetEintrag)
			{
				case BudgetEintragValidatorErrorCode.KeinError:
					errorCode = BudgetValidatorErrorCode.KeinError;
					break;
				case BudgetEintragValidatorErrorCode.Hinzufuegen_Aendern_MindestensEinWertNichtImWertebereich:
					errorCode = BudgetValidatorErrorCode.Hinzufuegen_Aendern_MindestensEinWertNichtImWertebereich;
					break;
				default:
					// An entry code that has no case here goes to
					// ExceptionUtility.ThrowUnhandledEnumValue, so every new entry error code
					// needs a matching case.
					ExceptionUtility.ThrowUnhandledEnumValue(errorCodeBudgetEintrag, this.GetType());
					break;
			}

			return errorCode;
		}

    }
}
