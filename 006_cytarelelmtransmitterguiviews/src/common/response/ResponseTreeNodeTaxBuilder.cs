/*
 * Builds a display tree from a TaxSalaryResultType. Info and warnings are added to
 * _parsedInfo.Root, then the Item's runtime type selects the error, processing, success or
 * not-supported handler, and the filled _parsedInfo is returned. Only the success handler is
 * defined here; the rest are inherited.
 */
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.common.response
{
	class ResponseTreeNodeTaxBuilder : ResponseTreeNodeBuilderBase
	{
		public ResponseTreeNodeBuilder.ParsedInfo ParseResult(TaxSalaryResultType tax)
		{
			TreeNode root = _parsedInfo.Root;

			AddInfos(root, tax.Info);
			AddWarnings(root, tax.Warning);

			if (tax.Item is ErrorResponseType)
			{
				ProcessError(root, (ErrorResponseType) tax.Item);
			}
			else if (tax.Item is TaxProcessingType)
			{
				ProcessProcessing(root, (TaxProcessingType) tax.Item);
			}
			else if (tax.Item is TaxResultSuccessType)
			{
				ProcessTaxSuccess(root, (TaxResultSuccessType) tax.Item);
			}
			else if (tax.Item is TaxNotSupportedType)
			{
				// for backwards compatibility: old version first: NotSupported (1) , then CompletionMissing (2)
				ProcessNotSupportedOrCompletionMissing(root, (TaxNotSupportedType) tax.Item,
				                                       tax.ItemElementName == ItemChoiceType20.CompletionMissing);
			}

			return _parsedInfo;
		}

		private void ProcessTaxSuccess(TreeNode root, TaxResultSuccessType suc)
		{
			TreeNode success = AddNode(root, Resources.StatusErfolgreich, TreeNode.ItemType.Accepted);
			AddAddresee(success, suc.AddresseeContext);
			// The Kanton node is added as a bare label with no value.
			AddNode(success, Resources.Kanton, TreeNode.ItemType.Info);

			TaxQuittanceType q = suc.TaxQuittance;
			// Without a quittance the tree ends after the success, addressee and Kanton nodes.
			if (q == null)
			{
				return;
			}

			// The quittance lists three counts, for annuity, salary and ownership-right detail
			// tags, each formatted through ToStringExt.
			TreeNode quittance = AddNode(success, Resources.Quittierung, TreeNode.ItemType.Info);
				AddNode(quittance, Resources.AnzahlRentenbescheinigungen,
				        q.NumberOfTaxAnnuityTags.ToStringExt(), TreeNode.ItemType.Info);
				AddNode(quittance, Resources.AnzahlLohnausweise, q.NumberOfTaxSalaryTags.ToStringExt(),
				        TreeNode.ItemType.Info);
				AddNode(quittance, Resources.AnzahlMitarbeiterbeteiligungen,
				        q.NumberOfOwnershipRightDetailTags.ToStringExt(), TreeNode.ItemType.Info);
		}
	}
}
