/*
 * Builds a display tree from a UVG salary result. ParseResult first attaches infos and warnings to
 * the root held in the inherited _parsedInfo. It then adds nodes for whichever error, processing,
 * success or minimal-state item the result carries. The success branch adds an accepted status
 * node with addressee details and a quittance subtree with the master total, counts of women and
 * men, and per-branch totals split by sex. Each helper receives a parent node and adds children
 * through the inherited AddNode, and the same _parsedInfo is returned on every path.
 */
using System.Linq;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.common.response
{
    internal class ResponseTreeNodeUvgBuilder : ResponseTreeNodeBuilderBase
    {
        public ResponseTreeNodeBuilder.ParsedInfo ParseResult(UVGLAASalaryResultType uvg)
        {
            // Infos and warnings are added first, whatever type the item turns out to be.
            var root = _parsedInfo.Root;
            AddInfos(root, uvg.Info);
            AddWarnings(root, uvg.Warning);

            // The item is tested against each expected type in turn with as-casts; the first match
            // builds its branch and returns.
            var error = uvg.Item as ErrorResponseType;
            if (error != null)
            {
                ProcessError(root, error);
                return _parsedInfo;
            }

            var processing = uvg.Item as UVGLAAProcessingType;
            if (processing != null)
            {
                ProcessProcessing(root, processing);
                return _parsedInfo;
            }

            var success = uvg.Item as UVGLAASuccessType;
            if (success != null)
            {
                ProcessUvgSuccess(root, success);
                return _parsedInfo;
            }

            var notSupported = uvg.Item as UVGLAAMinimalResultStateType;
            if (notSupported != null)
            {
                // The flag tells the shared handler whether the minimal state arrived under the
                // Completion element name or under another choice.
                ProcessNotSupportedOrCompletionMissing(
                    root,
                    notSupported,
                    uvg.ItemElementName == ItemChoiceType16.Completion);

                return _parsedInfo;
            }

            // A null item, or one of none of these types, leaves only the infos and warnings on
            // the root.
            return _parsedInfo;
        }

        private void ProcessUvgSuccess(TreeNode root, UVGLAASuccessType suc)
        {
            var success = AddNode(root, Resources.StatusErfolgreich, TreeNode.ItemType.Accepted);
            AddAddresee(success, suc.AddresseeContext);

            // When there is no quittance, the success node holds only the addressee details.
            var quittance = suc.UVGLAAQuittanceWithoutCompletion;
            if (quittance != null)
            {
                var node = AddNode(success, Resources.Quittierung, TreeNode.ItemType.Info);
                AddNode(node, Resources.Gesamttotal, quittance.UVGLAAMasterTotal.ToStringExt(), TreeNode.ItemType.Info);
                AddNode(node, Resources.AnzahlFrauen, quittance.NumberOfFemalePersons, TreeNode.ItemType.Info);
                AddNode(node, Resources.AnzahlMaenner, quittance.NumberOfMalePersons, TreeNode.ItemType.Info);

                ProcessUvgBranchTotale(node, quittance.UVGLAABranchTotals);
            }
        }

        private void ProcessUvgBranchTotale(TreeNode root, UVGLAABranchTotalType[] branchTotals)
        {
            // Null or empty branch totals add no heading node, so no empty section appears.
            if (branchTotals == null || !branchTotals.Any())
            {
                return;
            }

            var node = AddNode(root, Resources.UvgBetriebsteilTotale, TreeNode.ItemType.Info);
            foreach (var branchTotal in branchTotals)
            {
                // Each branch gets a code node, with its female totals and then its male totals
                // nested beneath it.
                var code = AddNode(node, Resources.UvgCode, branchTotal.UVGLAACode, TreeNode.ItemType.Info);
                AddSexTotal(code, branchTotal.FemaleTotals, Resources.TotalFrauen);
                AddSexTotal(code, branchTotal.MaleTotals, Resources.TotalMaenner);
            }
        }

        private void AddSexTotal(TreeNode root, UVGLAAGenericTotalType totals, string label)
        {
            // Missing totals for one sex skip only that sub-node; the other sex and the code node
            // remain.
            if (totals == null)
            {
                return;
            }

            var node = AddNode(root, label, TreeNode.ItemType.Info);
            AddNode(node, Resources.TotalBUV_NBUV, totals.NBUBUANPAPTotal.ToStringExt(), TreeNode.ItemType.Info);
            AddNode(node, Resources.TotalBUV, totals.BUAPTotal.ToStringExt(), TreeNode.ItemType.Info);
        }
    }
}
