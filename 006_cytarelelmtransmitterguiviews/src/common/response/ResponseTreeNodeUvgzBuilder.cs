/*
 * Builds a display tree from a UVGZ salary result in the same way as the UVG builder. Infos and
 * warnings go on the root from the inherited _parsedInfo, then one branch is chosen by the runtime
 * type of the result's item. A success adds an accepted node with addressee details and, when a
 * quittance is present, the master total plus one node per category code holding the female and
 * male totals. Error, processing and minimal-state items go to inherited handlers, and the same
 * _parsedInfo is returned on every path.
 */
using System.Linq;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.common.response
{
    internal class ResponseTreeNodeUvgzBuilder : ResponseTreeNodeBuilderBase
    {
        public ResponseTreeNodeBuilder.ParsedInfo ParseResult(UVGZLAACSalaryResultType uvgz)
        {
            var root = _parsedInfo.Root;
            AddInfos(root, uvgz.Info);
            AddWarnings(root, uvgz.Warning);

            // The as-casts are checked in order, and the first matching item type decides the
            // branch.
            var error = uvgz.Item as ErrorResponseType;
            if (error != null)
            {
                ProcessError(root, error);
                return _parsedInfo;
            }

            var processing = uvgz.Item as UVGZLAACProcessingType;
            if (processing != null)
            {
                ProcessProcessing(root, processing);
                return _parsedInfo;
            }

            var success = uvgz.Item as UVGZLAACSuccessType;
            if (success != null)
            {
                ProcessUvgzSuccess(root, success);
                return _parsedInfo;
            }

            var notSupported = uvgz.Item as UVGZLAACMinimalResultStateType;
            if (notSupported != null)
            {
                // The flag marks whether the minimal state came under the Completion element name,
                // which the shared handler uses to separate the two cases.
                ProcessNotSupportedOrCompletionMissing(
                    root,
                    notSupported,
                    uvgz.ItemElementName == ItemChoiceType17.Completion);

                return _parsedInfo;
            }

            // A null or unrecognised item leaves only the infos and warnings on the root.
            return _parsedInfo;
        }

        private void ProcessUvgzSuccess(TreeNode root, UVGZLAACSuccessType suc)
        {
            var success = AddNode(root, Resources.StatusErfolgreich, TreeNode.ItemType.Accepted);
            AddAddresee(success, suc.AddresseeContext);

            // Without a quittance, the success node holds only the addressee details.
            var quittance = suc.UVGZLAACQuittanceWithoutCompletion;
            if (quittance != null)
            {
                var node = AddNode(success, Resources.Quittierung, TreeNode.ItemType.Info);
                AddNode(node, Resources.Gesamttotal, quittance.UVGZLAACMasterTotal.ToStringExt(), TreeNode.ItemType.Info);
                ProcessUvgzCategoryTotals(node, quittance.UVGZLAACCategoryTotals);
            }
        }

        private void ProcessUvgzCategoryTotals(TreeNode root, GenericCategoryTotalType[] categoryTotals)
        {
            // Null or empty category totals add nothing. There is no heading node, so the category
            // nodes sit directly under the quittance node.
            if (categoryTotals == null || !categoryTotals.Any())
            {
                return;
            }

            foreach (var categoryTotal in categoryTotals)
            {
                var node = AddNode(root, Resources.KategorieCode, categoryTotal.CategoryCode, TreeNode.ItemType.Info);
                AddNode(node, Resources.TotalFrauen, categoryTotal.FemaleTotal.ToStringExt(), TreeNode.ItemType.Info);
                AddNode(node, Resources.TotalMaenner, categoryTotal.MaleTotal.ToStringExt(), TreeNode.ItemType.Info);
            }
        }
    }
}
