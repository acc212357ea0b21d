/*
 * Builds a display tree from a KTGAMCSalaryResultType. Info and warning entries go onto the shared
 * root held in _parsedInfo, then the runtime type of the result's Item selects the error,
 * processing, success or minimal-state handler. Only the success handler is defined here; the
 * others are inherited. ParseResult returns the same _parsedInfo it filled, so the caller reads
 * the tree from it.
 */
using System.Linq;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.common.response
{
	class ResponseTreeNodeKtgBuilder : ResponseTreeNodeBuilderBase
	{
		public ResponseTreeNodeBuilder.ParsedInfo ParseResult(KTGAMCSalaryResultType ktg)
		{
			TreeNode root = _parsedInfo.Root;

			AddInfos(root, ktg.Info);
			AddWarnings(root, ktg.Warning);

			// If Item is none of the four checked types, the tree holds only the info and warning
			// entries added above.
			if (ktg.Item is ErrorResponseType)
			{
				ProcessError(root, (ErrorResponseType)ktg.Item);
			}
			else if (ktg.Item is KTGAMCProcessingType)
			{
				ProcessProcessing(root, (KTGAMCProcessingType) ktg.Item);
			}
			else if (ktg.Item is KTGAMCSuccessType)
			{
				ProcessKtgSuccess(root, (KTGAMCSuccessType) ktg.Item);
			}
			else if (ktg.Item is KTGAMCMinimalResultStateType)
			{
				// for backwards compatibility: old version first: NotSupported (1) , then CompletionMissing (2)
				ProcessNotSupportedOrCompletionMissing(root, (KTGAMCMinimalResultStateType) ktg.Item,
				                                       ktg.ItemElementName == ItemChoiceType18.CompletionMissing);
			}

			return _parsedInfo;
		}

		private void ProcessKtgSuccess(TreeNode root, KTGAMCSuccessType suc)
		{
			TreeNode success = AddNode(root, Resources.StatusErfolgreich, TreeNode.ItemType.Accepted);
            AddAddresee(success, suc.AddresseeContext);

			KTGAMCTotalsConsumerType q = suc.KTGAMCQuittanceWithoutCompletion;
			if (q != null)
			{
				TreeNode quittance = AddNode(success, Resources.Quittierung, TreeNode.ItemType.Info);
				TreeNode categories = AddNode(quittance, Resources.KategorieTotale, TreeNode.ItemType.Info);
				// The categories node is added even when there are no category totals, so it can
				// appear empty; each category code gets its female and male totals as child nodes.
				if (q.KTGAMCCategoryTotals != null && q.KTGAMCCategoryTotals.Any())
				{
					foreach (GenericCategoryTotalType c in q.KTGAMCCategoryTotals)
					{
						TreeNode category = AddNode(categories, Resources.KategorieCode, c.CategoryCode,
						                            TreeNode.ItemType.Info);
						AddNode(category, Resources.TotalFrauen, c.FemaleTotal.ToStringExt(),
						        TreeNode.ItemType.Info);
						AddNode(category, Resources.TotalMaenner, c.MaleTotal.ToStringExt(),
						        TreeNode.ItemType.Info);
					}
				}
				AddNode(quittance, Resources.Gesamttotal, q.KTGAMCMasterTotal.ToStringExt(),
				        TreeNode.ItemType.Info);
			}
			else
			{
				AddNode(success, Resources.KeineWeiterenInfos, TreeNode.ItemType.Info);
			}
		}
	}
}
