/*
 * Builds the display tree for a BVGLPP salary result. ParseResult first adds the top-level infos
 * and warnings. It then branches on the runtime type of Item to an error, processing, success or
 * minimal-state path. The success path nests the addressee, the changes-considered date and the
 * staff, then each person's details and contributions, with infos and warnings attached at each of
 * these levels.
 */
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.common.response
{
    internal class ResponseTreeNodeBvgBuilder : ResponseTreeNodeBuilderBase
    {
        public ResponseTreeNodeBuilder.ParsedInfo ParseResult(BVGLPPSalaryResultType bvg)
        {
            var root = _parsedInfo.Root;
            AddInfos(root, bvg.Info);
            AddWarnings(root, bvg.Warning);
            // Item is tested against each type in turn; an Item of none of these types leaves only
            // the top-level notifications under the root.
            if (bvg.Item is ErrorResponseType err)
            {
                ProcessError(root, err);
            }
            else if (bvg.Item is BVGLPPProcessingType processing)
            {
                ProcessProcessing(root, processing);
            }
            else if (bvg.Item is BVGLPPSuccessType suc)
            {
                ProcessBvgSuccess(root, suc);
            }
            else if (bvg.Item is BVGLPPMinimalResultStateType min)
            {
                // ItemElementName records which choice element carried the minimal state. Only the
                // NotSupported choice counts as not supported; any other counts as a missing
                // completion release.
                ProcessNotSupportedOrCompletionMissing(root, min, bvg.ItemElementName == ItemChoiceType19.NotSupported);
            }
            return  _parsedInfo;
        }
        private void ProcessBvgSuccess(TreeNode root, BVGLPPSuccessType suc)
        {
            var success = AddNode(root, Resources.StatusErfolgreich, TreeNode.ItemType.Accepted);
            AddAddresee(success, suc.AddresseeContext);
            // ChangesConsideredUpTo is always written, with no Specified check, formatted as
            // day.month.four-digit year.
            AddNode(success, Resources.AenderungenBeruecksichtigtBis, suc.ChangesConsideredUpTo.ToString(@"dd.MM.yyyy"), TreeNode.ItemType.Info);
            ProcessBvgStaff(success, suc.Staff);
            AddInfos(success, suc.Info);
            AddWarnings(success, suc.Warning);
        }

        private void ProcessBvgStaff(TreeNode root, ContributionsPersonType[] staff)
        {
           // A null or empty staff array adds no Personal heading.
           if (staff is not { Length: > 0 })
            { return; }

            var persons = AddNode(root, Resources.Personal, TreeNode.ItemType.Info);
            foreach (var p in staff)
            {
                ProcessBvgPerson(persons, p);
            }
        }

        private void ProcessBvgPerson(TreeNode root, ContributionsPersonType person)
        {
            // The person node is labelled with its processing status, and its image comes from
            // GetStatusImage, so accepted and declined persons stand out in the list.
            var personNode = AddNode(root, Resources.Status, person.Process.ToString(), GetStatusImage(person.Process));
            // A null insurance identification still creates this node with an empty value, because
            // the label overload never skips.
            AddNode(personNode, Resources.SozialVersNr, person.SocialInsuranceIdentification?.ToString(), TreeNode.ItemType.Info);
            AddNode(personNode, Resources.Name, person.Lastname);
            AddNode(personNode, Resources.Vorname, person.Firstname);
            AddNode(personNode, Resources.Geburtsdatum, person.DateOfBirth.ToString(@"dd.MM.yyyy"));
            AddNode(personNode, Resources.Geschlecht, person.Sex.ToString());
            ProcessCivilStatus(personNode, person.CivilStatus);
            ProcessBvgContributions(personNode, person.Contributions);

            AddInfos(personNode, person.Info);
            AddWarnings(personNode, person.Warning);
        }

        private void ProcessBvgContributions(TreeNode root, BVGLPPContributionType[] contributions)
        {
            if (contributions is not { Length: > 0 })
            { return; }

            var beitrag = AddNode(root, Resources.Beitraege, TreeNode.ItemType.Info);
            foreach (var c in contributions)
            {
                ProcessBvgContribution(beitrag, c);
            }
        }

        private void ProcessBvgContribution(TreeNode root, BVGLPPContributionType contribution)
        {
            var beitrag = AddNode(root, Resources.BvgCode, contribution.BVGLPPCode, TreeNode.ItemType.Info);
            // Optional dates and amounts are shown only when their Specified flags are set, so an
            // absent value produces no node rather than a zero.
            if (contribution.ValidAsOfSpecified)
            {
                AddNode(beitrag, Resources.GueltigAb, contribution.ValidAsOf.ToString(@"dd.MM.yyyy"));
            }
            if (contribution.EmployeeContributionSpecified)
            {
                AddNode(beitrag, Resources.BeitragDesArbeitnehmers, Helpers.ToStringExt(contribution.EmployeeContribution));
            }
            if (contribution.EmployerContributionSpecified)
            {
                AddNode(beitrag, Resources.BeitragDesArbeitgebers, Helpers.ToStringExt(contribution.EmployerContribution));
            }
            if (contribution.ThirdPartyContributionSpecified)
            {
                AddNode(beitrag, Resources.BeitragEinerDrittpartei, Helpers.ToStringExt(contribution.ThirdPartyContribution));
            }

            AddInfos(beitrag, contribution.Info);
            AddWarnings(beitrag, contribution.Warning);
        }

        /// <summary>
        /// Maps Accepted to the accepted image and Declined to the stop image; any other process
        /// value falls to the question image.
        /// </summary>
        private TreeNode.ItemType GetStatusImage(BVGLPPProcessType process)
        {
            switch(process)
            {
                case BVGLPPProcessType.Accepted:
                    return TreeNode.ItemType.Accepted;
                case BVGLPPProcessType.Declined:
                    return TreeNode.ItemType.Stop;
                default:
                    return TreeNode.ItemType.Question;
            }
        }
    }
}
