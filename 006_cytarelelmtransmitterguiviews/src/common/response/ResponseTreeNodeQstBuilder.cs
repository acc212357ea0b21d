/*
 * Turns a TaxAtSourceSalaryResultType into a display tree under _parsedInfo.Root. On the success
 * path it also records the reported message count and reversal corrections in _parsedInfo for the
 * caller. ParseResult adds infos and warnings first, then dispatches on the Item's runtime type.
 * The success handler walks a mixed array of items, routing persons down through person, salary
 * and correction nodes, and quittances through month totals. Each method takes the parent node and
 * attaches its own children, so the tree's shape follows the call nesting.
 */
using System;
using System.Linq;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.common.response
{
	class ResponseTreeNodeQstBuilder : ResponseTreeNodeBuilderBase
	{
		public ResponseTreeNodeBuilder.ParsedInfo ParseResult(TaxAtSourceSalaryResultType qst)
		{
			TreeNode root = _parsedInfo.Root;

			AddInfos(root, qst.Info);
			AddWarnings(root, qst.Warning);

			// An Item of any other type leaves just the info and warning nodes.
			if (qst.Item is ErrorResponseType)
			{
				ProcessError(root, (ErrorResponseType)qst.Item);
			}
			else if (qst.Item is TaxAtSourceProcessingType)
			{
				ProcessProcessing(root, (TaxAtSourceProcessingType) qst.Item);
			}
			else if (qst.Item is TaxAtSourceResultSuccessType)
			{
				ProcessQstSuccess(root, (TaxAtSourceResultSuccessType) qst.Item);
			}
			else if (qst.Item is TaxAtSourceMinimalResultStateType)
			{
				// for backwards compatibility: old version first: NotSupported (1) , then CompletionMissing (2)
				ProcessNotSupportedOrCompletionMissing(root, (TaxAtSourceMinimalResultStateType)qst.Item,
				                                       qst.ItemElementName == ItemChoiceType21.CompletionMissing);
			}

			return _parsedInfo;
		}

		private void ProcessQstSuccess(TreeNode root, TaxAtSourceResultSuccessType suc)
		{
			TreeNode success = AddNode(root, Resources.StatusErfolgreich, TreeNode.ItemType.Accepted);
			AddAddresee(success, suc.AddresseeContext);

			// A success with no items still shows the success and addressee nodes; returning here
			// keeps the loop from touching a null array.
			if (suc.Items == null || !suc.Items.Any())
			{
				return;
			}

			// An index loop is used because ItemsElementName is read in parallel with Items at the
			// same position, to tell which element a quittance came from.
			for (int i = 0; i < suc.Items.Length; i++)
			{
				object item = suc.Items[i];
				if (item is DateTime)
				{
					DateTime dt = (DateTime) item;
					string txt = Resources.MutationenBeruecksichtigtBis + " " + dt.ToString("dd.MM.yyyy");
					AddNode(success, txt, TreeNode.ItemType.Info);
				}
				else if (item is TaxAtSourceSummaryType)
				{
					AddNode(success, Resources.AnzahlRueckmeldungen, ((TaxAtSourceSummaryType) item).NumberOfTaxAtSourceSalaryTags.ToStringExt(), TreeNode.ItemType.Info);
					// If several summary items appear, the last one's count is what ParsedInfo
					// keeps.
					_parsedInfo.AnzahlMeldungen = ((TaxAtSourceSummaryType) item).NumberOfTaxAtSourceSalaryTags;
				}
				else if(item is TaxAtSourcePersonsType)
				{
					DoQstStaff(success, (TaxAtSourcePersonsType) item);
				}
				else if(item is TaxAtSourceTotalsConsumerType)
				{
					DoQstQuittance(success, (TaxAtSourceTotalsConsumerType)item, suc.ItemsElementName[i]);
				}
			}
		}

		private void DoQstQuittance(TreeNode node, TaxAtSourceTotalsConsumerType quitt, ItemsChoiceType3 itemsChoice)
		{
			// A quittance reported under the Correction element is flagged with the exclamation
			// icon; any other element name gets the plain info icon.
			TreeNode.ItemType type = itemsChoice == ItemsChoiceType3.Correction ? TreeNode.ItemType.Exclamation : TreeNode.ItemType.Info;
			TreeNode quittance = AddNode(node, Resources.Quittierung, type);
			if (quitt.TotalMonth != null)
			{
				DoQstQuittanceTotalmonat(quittance, quitt.TotalMonth);
			}

			if (quitt.CorrectionMonth != null && quitt.CorrectionMonth.Any())
			{
				foreach (TaxAtSourceTotalsCorrectionMonthType corr in quitt.CorrectionMonth)
				{
					DoQstQuittanceMonat(quittance, corr);
				}
			}
		}

		/// <summary>
		/// Adds one correction month; the month label is skipped when empty, but all three totals
		/// are always shown.
		/// </summary>
		private void DoQstQuittanceMonat(TreeNode qNode, TaxAtSourceTotalsCorrectionMonthType corr)
		{
			TreeNode correctionMonth = AddNode(qNode, Resources.Korrekturmonat, TreeNode.ItemType.Info);
			if (!String.IsNullOrEmpty(corr.Month))
			{
				AddNode(correctionMonth, Resources.Monat, corr.Month, TreeNode.ItemType.None);
			}
			AddNode(correctionMonth, Resources.TotalSteuerbaresEinkommen, corr.TotalTaxableEarning.ToStringExt(),
			        TreeNode.ItemType.None);
			AddNode(correctionMonth, Resources.TotalQuellensteuer, corr.TotalTaxAtSource.ToStringExt(),
			        TreeNode.ItemType.None);
			AddNode(correctionMonth, Resources.TotalKommission, corr.TotalCommission.ToStringExt(),
			        TreeNode.ItemType.None);
		}

		private void DoQstQuittanceTotalmonat(TreeNode qNode, TaxAtSourceTotalsMonthType totalMonth)
		{
			TreeNode monat = AddNode(qNode, Resources.Totalmonat, TreeNode.ItemType.Info);
			if (!String.IsNullOrEmpty(totalMonth.CurrentMonth))
			{
				AddMonat(monat, totalMonth.CurrentMonth);
			}
			AddNode(qNode, Resources.TotalSteuerbaresEinkommen, totalMonth.TotalTaxableEarning.ToStringExt(),
					TreeNode.ItemType.None);
			AddNode(qNode, Resources.TotalQuellensteuer, totalMonth.TotalTaxAtSource.ToStringExt(),
					TreeNode.ItemType.None);
			AddNode(qNode, Resources.TotalKommission, totalMonth.TotalCommission.ToStringExt(),
					TreeNode.ItemType.None);
		}

		private void DoQstStaff(TreeNode root, TaxAtSourcePersonsType persons)
		{
			TreeNode staff = AddNode(root, Resources.Personal, TreeNode.ItemType.Info);
			// Each person gets its own node under the shared staff node, in the order of the
			// Person array.
			foreach (TaxAtSourcePersonType tax in persons.Person)
			{
				DoOneQstStaff(staff, tax);
			}
		}

		/// <summary>
		/// Each optional field gets a node only when present: strings when non-empty, value types
		/// only when their Specified flag is set, so unset defaults are not displayed.
		/// </summary>
		private void DoOneQstStaff(TreeNode node, TaxAtSourcePersonType person)
		{
			TreeNode res = AddNode(node, Resources.Person, TreeNode.ItemType.Info);

			if (person.SocialInsuranceIdentification != null)
			{
				AddNode(res, Resources.SozialVersNr, person.SocialInsuranceIdentification.Item.ToString(),
				        TreeNode.ItemType.None);
			}
			if (!String.IsNullOrEmpty(person.EmployeeNumber))
			{
				AddNode(res, Resources.PersonalNr, person.EmployeeNumber, TreeNode.ItemType.None);
			}
			if (!String.IsNullOrEmpty(person.Lastname))
			{
				AddNode(res, Resources.Nachname, person.Lastname, TreeNode.ItemType.None);
			}
			if (!String.IsNullOrEmpty(person.Firstname))
			{
				AddNode(res, Resources.Vorname, person.Firstname, TreeNode.ItemType.None);
			}
			if (person.SexSpecified)
			{
				AddNode(res, Resources.Geschlecht, person.Sex.ToString(), TreeNode.ItemType.None);
			}
			if (person.DateOfBirthSpecified)
			{
				AddNode(res, Resources.Geburtsdatum, person.DateOfBirth.ToString("dd.MM.yyyy"),
				        TreeNode.ItemType.None);
			}
			ProcessCivilStatus(res, person.CivilStatus);

			// The group node is created only when the salaries array exists, and then holds one
			// node per salary; the person is passed along so reversal corrections can be cached
			// with the employee number.
			if (person.TaxAtSourceSalaries != null)
			{
				TreeNode qst = AddNode(res, Resources.Quellensteuern, TreeNode.ItemType.Info);
				foreach (TaxAtSourceSalaryConsumerType salary in person.TaxAtSourceSalaries)
				{
					ProcessQstSalary(qst, person, salary);
				}
			}
		}

		private void ProcessQstSalary(TreeNode qstNode, TaxAtSourcePersonType person, TaxAtSourceSalaryConsumerType salary)
		{
			TreeNode sal = AddNode(qstNode, Resources.Quellensteuer, TreeNode.ItemType.Info);
			AddNode(sal, Resources.Kanton, salary.TaxAtSourceCanton.ToString(), TreeNode.ItemType.None);
			AddNode(sal, Resources.GemeindeBfsNr, salary.TaxAtSourceMunicipalityID.ToString(), TreeNode.ItemType.None);
			AddMonat(sal, salary.CurrentMonth);
			// Only the presence of CurrentConfirmed matters; its content is not shown.
			if (salary.CurrentConfirmed != null)
			{
				AddNode(sal, Resources.AktuellerMonatBestaetigt, TreeNode.ItemType.Accepted);
			}
			if (salary.Correction != null && salary.Correction.Any())
			{
				foreach (CorrectionResultType cor in salary.Correction)
				{
					ProcessOneQstCorrection(sal, person, cor);
				}
			}
		}

		/// <summary>
		/// Shows the current month, cutting the value at the first plus sign: "A+B+C" becomes "A",
		/// a value without a plus is shown whole, and null or empty adds nothing.
		/// </summary>
		private void AddMonat(TreeNode node, string monat)
		{
			if (!String.IsNullOrEmpty(monat))
			{
				string m;
				if (monat.Contains("+"))
				{
					m =  monat.Substring(0, monat.IndexOf("+", StringComparison.Ordinal));
				}
				else
				{
					m = monat;
				}
				AddNode(node, Resources.LaufenderMonat, m, TreeNode.ItemType.None);
			}
		}

		private void ProcessOneQstCorrection(TreeNode node, TaxAtSourcePersonType person, CorrectionResultType correction)
		{
			// The correction node is created before its kind is known, so an Item that is neither
			// a reversal nor an awaited correction leaves an empty correction node.
			TreeNode korrektur = AddNode(node, Resources.Korrektur, TreeNode.ItemType.Exclamation);

			if (correction.Item is ReversalResultType)
			{
				ReversalResultType rt = (ReversalResultType) correction.Item;
				ProcessReversalQstCorrection(korrektur, person, rt);
			}
			else if (correction.Item is AwaitCorrectionFromCompanyType)
			{
				ProcessAwaitedQstCorrection(korrektur, (AwaitCorrectionFromCompanyType)correction.Item);
			}
		}

		private void ProcessAwaitedQstCorrection(TreeNode korrektur, AwaitCorrectionFromCompanyType act)
		{
			// Appends to the existing node text instead of adding a child, so the awaited state
			// shows on the correction line itself.
			korrektur.Text = korrektur.Text + " " + Resources.WartenAufKorrekturDerFirma;

			if (!String.IsNullOrEmpty(act.ValidAsOf))
			{
				AddNode(korrektur, Resources.GueltigAb, act.ValidAsOf, TreeNode.ItemType.Info);
			}
			if (act.TaxAtSourceCategory != null)
			{
				// A category whose Item is null yields a code node with a null value.
				AddNode(korrektur, Resources.QstCode, act.TaxAtSourceCategory.Item != null ? act.TaxAtSourceCategory.Item.ToString() : null,
						TreeNode.ItemType.Info);
			}
			AddComments(korrektur, act.Comment);
		}

		private void ProcessReversalQstCorrection(TreeNode korrektur, TaxAtSourcePersonType person, ReversalResultType rt)
		{
			// A reversal is cached for the caller only when it names a month; without one it is
			// displayed but not recorded in Corrections.
			if (!String.IsNullOrEmpty(rt.Month))
			{
				AddNode(korrektur, Resources.Monat, rt.Month, TreeNode.ItemType.Info);
				CacheCorrection(person.EmployeeNumber, rt);
			}
			// Old is added before New so the two states appear in that order; either is skipped
			// when null.
			ProcessQstCorrectionState(korrektur, rt.Old, Resources.Alt);
			ProcessQstCorrectionState(korrektur, rt.New, Resources.Neu);
			AddComments(korrektur, rt.Comment);
		}

		/// <summary>
		/// Appends one entry pairing the person's employee number, which may be null or empty, with
		/// the reversal object itself; repeated reversals are all kept, with no duplicate check.
		/// </summary>
		private void CacheCorrection(string employeeNumber, ReversalResultType rt)
		{
			cytarel.elm.data.data.CachedTasCorrection cor = new cytarel.elm.data.data.CachedTasCorrection
			                               	{
												EmployeeNumber = employeeNumber,
												Correction = rt,
			                               	};
			_parsedInfo.Corrections.Add(cor);
		}

		private void ProcessQstCorrectionState(TreeNode korrektur, TaxAtSourceBaseType state, string label)
		{
			if (state == null)
			{
				return;
			}

			TreeNode stateNode = AddNode(korrektur, label, TreeNode.ItemType.Info);
			AddNode(korrektur, Resources.QstCode,
			        state.TaxAtSourceCategory.Item != null ? state.TaxAtSourceCategory.Item.ToString() : null,
			        TreeNode.ItemType.Info);
			AddNode(stateNode, Resources.SteuerbaresEinkommen, state.TaxableEarning.ToStringExt(), TreeNode.ItemType.Info);
			AddNode(stateNode, Resources.SatzbestimmenderLohn, state.AscertainedTaxableEarning.ToStringExt(),
			        TreeNode.ItemType.Info);
			// Sporadic benefits are shown only when the Specified flag says the value was actually
			// sent.
			if (state.SporadicBenefitsSpecified)
			{
				AddNode(stateNode, Resources.UnregelmaessigeLeistungen, state.SporadicBenefits.ToStringExt(),
				        TreeNode.ItemType.Info);
			}
			AddNode(stateNode, Resources.Quellensteuer, state.TaxAtSource.ToStringExt(), TreeNode.ItemType.Info);
			if (state.GrantTaxAtSourceCode != null)
			{
				AddNode(stateNode, Resources.BewilligterQstCode, TreeNode.ItemType.Info);
			}
		}
	}
}
