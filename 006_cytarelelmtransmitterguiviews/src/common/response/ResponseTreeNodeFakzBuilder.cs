/*
 * Builds the display tree for a FAKCAF salary result, deriving from the AHV builder so that it can
 * hand person data to the inherited ProcessAhvPersonal. ParseResult dispatches Item in the same
 * way as the other builders. The success path walks a mixed Items array and renders each entry by
 * its runtime type, in array order. The entries can be a mutations date, a person-count summary,
 * persons, or per-canton totals.
 */
using System;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.common.response
{
    internal class ResponseTreeNodeFakzBuilder : ResponseTreeNodeAhvBuilder
    {
        public ResponseTreeNodeBuilder.ParsedInfo ParseResult(FAKCAFSalaryResultType fak)
        {
            var root = _parsedInfo.Root;
            AddInfos(root, fak.Info);
            AddWarnings(root, fak.Warning);
            if (fak.Item is ErrorResponseType err)
            {
                ProcessError(root, err);
            }
            else if (fak.Item is FAKCAFProcessingType processing)
            {
                ProcessProcessing(root, processing);
            }
            else if (fak.Item is FAKCAFSuccessType suc)
            {
                ProcessFakSuccess(root, suc);
            }
            else if (fak.Item is FAKCAFMinimalResultStateType min)
            {
                ProcessNotSupportedOrCompletionMissing(root, min, fak.ItemElementName == ItemChoiceType15.NotSupported);
            }
            return  _parsedInfo;
        }

        private void ProcessFakSuccess(TreeNode root, FAKCAFSuccessType suc)
        {
            var success = AddNode(root, Resources.StatusErfolgreich, TreeNode.ItemType.Accepted);
            AddAddresee(success, suc.AddresseeContext);
            // A null or empty Items array leaves the success node with only the addressee under
            // it.
            if (suc.Items == null || suc.Items.Length == 0)
            {
                return;
            }
            foreach (var item in suc.Items)
            {
                // Entries of any type not matched here are skipped silently, and the order of the
                // array decides the order of the nodes.
                if (item is DateTime d)
                {
                    // Unlike the label overload of AddNode, this joins the label and the date with
                    // a single space rather than ': '.
                    var txt = Resources.MutationenBeruecksichtigtBis + @" " + d.ToString(@"dd.MM.yyyy");
                    AddNode(success, txt, TreeNode.ItemType.Info);
                }
                else if (item is AHVAVSSummaryType s)
                {
                    AddNode(success,Resources.AnzahlPersonen, Helpers.ToStringExt(s.NumberOfPersonTags), TreeNode.ItemType.Info);
                }
                else if (item is AHVAVSPersonsType a)
                {
                    ProcessAhvPersonal(success, a);
                }
                else if (item is FAKCAFTotalsConsumerType t)
                {
                    ProcessFakTotals(success, t);
                }
            }
        }

        private void ProcessFakTotals(TreeNode root, FAKCAFTotalsConsumerType ct)
        {
            // A null or empty per-canton array adds no totals heading.
            if (ct.TotalFAKCAFPerCanton is not { Length: > 0 })
            {  return;}

            var totalProKanton = AddNode(root, Resources.TotalFakProKanton, TreeNode.ItemType.Info);
            foreach (var c in ct.TotalFAKCAFPerCanton)
            {
                // Each canton gets its own node, with its contributory-salary and
                // family-supplement totals as child nodes.
                var kanton = AddNode(totalProKanton, Resources.Kanton, c.Canton, TreeNode.ItemType.Info);
                AddNode(kanton, Resources.TotalFakingLohn, Helpers.ToStringExt(c.TotalFAKCAFContributorySalary));
                AddNode(kanton, Resources.TotalFamilienzulagen, Helpers.ToStringExt(c.TotalFAKCAFFamilyIncomeSupplement));
            }
        }
    }
}
