/*
 * Checks a budget entry before it is added or changed: every month value must be inside its
 * allowed range. Deletions pass without checks. The result stays in ErrorCode, which holds the
 * outcome of the most recent Validate call.
 */
using System;
using Belvara.Business.Validation;
using Belvara.Business.Domain;
using Belvara.Components.Extension;

namespace Belvara.Business.Budget
{
	/// <summary>
	/// Validierung für BudgetEintrag-Objekt im Geschäftsprozess Allgemein. Anhand von ValidationType wird die Selektion des Validierungsfälls geregelt.
	/// </summary>
    public class BudgetEintragValidator : IBusinessObjectValidator<BudgetEintragValidatorErrorCode>
    {
        private BudgetEintragValidatorErrorCode errorCode;
        public BudgetEintragValidatorErrorCode ErrorCode { get { return errorCode; } }


        public bool Validate(object businessObject, ValidationType validationType)
        {
			if (validationType == ValidationType.Delete)
			{
				errorCode = BudgetEintragValidatorErrorCode.KeinError;
				return true;
			}

			var budgetEintrag = businessObject as BudgetEintrag;

			// Walks every Monat enum value and stops at the first month whose value fails
			// IstImWertebereich.
			foreach (var month in Enum.GetValues(typeof(Components.Monat)))
			{
				if (!budgetEintrag[(Components.Monat)month].IstImWertebereich())
				{
					errorCode = BudgetEintragValidatorErrorCode.Hinzufuegen_Aendern_MindestensEinWertNichtImWertebereich;
					return false;
				}
			}

            errorCode = BudgetEintragValidatorErrorCode.KeinError;
            return true;
        }
    }
}
