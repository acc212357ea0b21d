/*
 * Builds the display tree for a cross-border tax salary result, using the same error, processing,
 * success and minimal-state dispatch as the other builders. The success branch adds the addressee
 * and, when present, a receipt node with canton, period and taxable earning.
 */
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.common.response
{
    internal class ResponseTreeNodeCrossBuilder : ResponseTreeNodeBuilderBase
    {
        public ResponseTreeNodeBuilder.ParsedInfo ParseResult(TaxCrossborderSalaryResultType cross)
        {
            var root = _parsedInfo.Root;
            AddInfos(root, cross.Info);
            AddWarnings(root, cross.Warning);
            if (cross.Item is ErrorResponseType err)
            {
                ProcessError(root, err);
            }
            else if (cross.Item is TaxAtSourceProcessingType processing)
            {
                ProcessProcessing(root, processing);
            }
            else if (cross.Item is TaxCrossborderResultSuccessType suc)
            {
                ProcessCrossSuccess(root, suc);
            }
            else if (cross.Item is TaxAtSourceMinimalResultStateType min)
            {
                // The not-supported text is chosen only when the choice element name is
                // NotSupported; otherwise the missing-completion text is shown.
                ProcessNotSupportedOrCompletionMissing(root, min, cross.ItemElementName == ItemChoiceType22.NotSupported);
            }
            return  _parsedInfo;
        }

        private void ProcessCrossSuccess(TreeNode root, TaxCrossborderResultSuccessType suc)
        {
            var success = AddNode(root, Resources.StatusErfolgreich, TreeNode.ItemType.Accepted);
            AddAddresee(success, suc.AddresseeContext);
            ProcessCrossTotals(success, suc.TaxCrossborderQuittanceWithoutCompletion);
        }

        private void ProcessCrossTotals(TreeNode root, TaxCrossborderTotalsConsumerType quitt)
        {
            // A missing receipt leaves the success node with only the addressee under it.
            if (quitt == null)
            { return; }

            var quittung = AddNode(root, Resources.QuittungCross, TreeNode.ItemType.Info);
            AddNode(quittung, Resources.Kanton, quitt.TaxAtSourceCanton.ToString(), TreeNode.ItemType.Info);

            // The period is shown as the from and until dates joined by ' - ', each formatted as
            // day.month.four-digit year.
            var period = quitt.Period.from.ToString(@"dd.MM.yyyy") + " - " + quitt.Period.until.ToString(@"dd.MM.yyyy");
            AddNode(quittung, Resources.Periode, period, TreeNode.ItemType.Info);
            AddNode(quittung, Resources.SteuerbaresEinkommen, Helpers.ToStringExt(quitt.TaxableEarning), TreeNode.ItemType.Info);
        }
    }
}
