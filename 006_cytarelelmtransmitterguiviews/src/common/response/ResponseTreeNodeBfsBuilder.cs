/*
 * Turns a statistic salary result into a display tree under the root of the parsed info inherited
 * from the base builder. ParseResult attaches top-level infos and warnings, then dispatches on the
 * type of the result's Item: error, processing and success return after their handler, and any
 * other result state is passed on with a completion-required flag taken from the element name. The
 * success path adds the process line, the process notifications, the company with its workplaces,
 * names, owner, address and delegate, and finally the staff list. Helpers return early on null
 * input, so missing optional parts add no nodes.
 */
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;
using System.Linq;
using static cytarel.elm.transmitter.gui.views.data.TreeNode;

namespace cytarel.elm.transmitter.gui.views.common.response
{
    internal class ResponseTreeNodeBfsBuilder : ResponseTreeNodeBuilderBase
    {
        public ResponseTreeNodeBfsBuilder() :base()
        {
        }

        public ResponseTreeNodeBuilder.ParsedInfo ParseResult(StatisticSalaryResultType bfs)
        {
            TreeNode root = _parsedInfo.Root;
            AddInfos(root, bfs.Info);
            AddWarnings(root, bfs.Warning);
            if (bfs.Item is ErrorResponseType err)
            {
                ProcessError(root, err);
                return _parsedInfo;
            }
            if (bfs.Item is StatisticProcessingType per)
            {
                ProcessProcessing(root, per);
                return _parsedInfo;
            }
            if (bfs.Item is StatisticSuccessType suc)
            {
                ProcessBfsSuccess(root, suc);
                return _parsedInfo;
            }

            // Checked last, so the specific types above take precedence should they share this
            // base type.
            if (bfs.Item is ResultStateBaseType minResult)
            {
                ProcessNotSupportedOrCompletionMissing(root, minResult, bfs.ItemElementName == ItemChoiceType23.CompletionRequired);
            }

            // A null or unmatched Item leaves only the top-level infos and warnings.
            return _parsedInfo;
        }

        private void ProcessBfsSuccess(TreeNode root, StatisticSuccessType suc)
        {
            TreeNode node = AddNode(root, Resources.StatusErfolgreich, ItemType.Accepted);
            AddAddresee(node, suc.AddresseeContext);
            // The icon depends on the process value and is used only for the process line, while
            // the parent node is always marked accepted.
            ItemType itemType = GetImage(suc.Process);
            AddNode(node, Resources.Prozessinformationen, suc.Process.ToString(), itemType);
            StatisticNotification processsDescriptions = suc.ProcessDescriptions;
            ProcessStatisticNotofication(node, processsDescriptions);

            ProcessBfsCompany(node, suc.CompanyDescription);
            // Company details come before staff, fixing the order the two subtrees appear under
            // the success node.
            ProcessBfsStaff(node, suc.Staff);
        }

        private void ProcessStatisticNotofication(TreeNode root, StatisticNotification descriptions)
        {
            if (descriptions == null)
                return;

            // Finished texts are shown as accepted and rejected texts as stop, each under its own
            // label, followed by plain infos.
            TreeNode info = AddNode(root, Resources.Informationen, ItemType.Info);
            AddTexts(info, descriptions?.Finished, ItemType.Accepted, Resources.Beendet);
            AddTexts(info, descriptions?.Reject, ItemType.Stop, Resources.Abgelehnt);
            AddInfos(info, descriptions?.Info);
        }

        private void ProcessBfsStaff(TreeNode root, StatisticPersonsType staff)
        {
            if (staff == null)
                return;

            TreeNode staffNote = AddNode(root, Resources.Personal, ItemType.Info);
            // The staff-level notifications are added before the individual persons.
            ProcessStatisticNotofication(staffNote, staff.Descriptions);
            ProcessBfsPersonen(staffNote, staff.Person);
        }

        private void ProcessBfsPersonen(TreeNode root, StatisticPersonType[] person)
        {
            // A null or empty person array adds no child node.
            if (person?.Any() != true)
                return;

            TreeNode personalNode = AddNode(root, Resources.Personal, ItemType.Info);
            foreach (StatisticPersonType item in person)
            {
                AddStatisticPerson(personalNode, item);
            }
        }

        private void AddStatisticPerson(TreeNode node, StatisticPersonType staff)
        {
            // The employee number is the node's value and becomes the parent for that person's
            // insurance number and description codes.
            TreeNode per = AddNode(node, Resources.PersonalNr, staff.EmployeeNumber, ItemType.Info);
            if (staff.SocialInsuranceIdentification != null)
                AddNode(per, Resources.SozialVersNr, staff.SocialInsuranceIdentification.ToString(), ItemType.None);

            // Each description code becomes a bare node under a shared Informationen node; the
            // node is created only when at least one code exists.
            if (staff.DescriptionCode?.Any() == true)
            {
                var code = AddNode(per, Resources.Informationen, ItemType.Info);
                foreach (string item in staff.DescriptionCode)
                {
                    AddNode(code, item, ItemType.None);
                }
            }
        }

        private void ProcessBfsCompany(TreeNode root, CompanyDescriptionType company)
        {
            if (company == null)
                return;

            // Workplaces are attached to root, so they appear as a sibling of the company node
            // rather than inside it.
            TreeNode companyNode = AddNode(root, Resources.Unternehmen, ItemType.Info);
            ProcessWorkplaces(root, company.Workplace);
            ProcessCompanyName(companyNode, company.Name);
            ProcessCompanyOwner(companyNode, company.Owner);
            ProcessAddress(companyNode, company.Address);
            ProcessDelegate(companyNode, company.Delegate);
        }

        private void ProcessDelegate(TreeNode root, DelegateType delgate)
        {
            if (delgate == null)
                return;

            // The delegate is labelled by its UIDBFS value, with its name, address and owner
            // nested beneath.
            TreeNode idDelegate = AddNode(root, Resources.Identifikation, delgate.UIDBFS, ItemType.Info);
            ProcessCompanyName(idDelegate, delgate.Name);
            ProcessAddress(idDelegate, delgate.Address);
            ProcessCompanyOwner(idDelegate, delgate.Owner);
        }

        private void ProcessWorkplaces(TreeNode root, WorkplaceType[] workplace)
        {
            // A null or empty workplace array adds no Arbeitsorte node.
            if (workplace?.Any() != true)
                return;

            TreeNode workplaceNode = AddNode(root, Resources.Arbeitsorte, ItemType.Info);
            foreach (WorkplaceType item in workplace)
            {
                ProcessWorkplace(workplaceNode, item);
            }
        }

        private void ProcessWorkplace(TreeNode root, WorkplaceType place)
        {
            // Each workplace is keyed by its workplace ID, with the BUR number taken from its Item
            // and the extended address and working times nested below.
            TreeNode idNode = AddNode(root, Resources.Identifikation, place.workplaceID, ItemType.Info);
            AddNode(idNode, Resources.BurNummer, place.Item, ItemType.Info);
            AddressExtensionType adresse = place.AddressExtended;
            ProcessAdresse(idNode, adresse);
            ProcessWorkingTime(idNode, place.CompanyWorkingTime);
        }

        private void ProcessWorkingTime(TreeNode root, CompanyWorkingTimeIDType[] workingTime)
        {
            if (workingTime?.Any() != true)
                return;

            TreeNode timesNode = AddNode(root, Resources.Arbeitszeit, ItemType.Info);
            foreach (CompanyWorkingTimeIDType item in workingTime)
            {
                // Only three working-time kinds are recognised: hours, hours with lessons, and
                // lessons; any other item type gets no node.
                if(item.Item is WeeklyHoursIDType h)
                {
                    TreeNode hNode = AddNode(timesNode, Resources.Identifikation, h.companyWeeklyHoursID, ItemType.Info);
                    AddNode(hNode, Resources.AnzahlStundenProWoche, h.Value.ToStringExt(), ItemType.None);
                } else if (item.Item is WeeklyHoursAndLessonsIDType hl)
                {
                    // The combined kind writes two children, hours first and then lessons.
                    TreeNode hNode = AddNode(timesNode, Resources.Identifikation, hl.companyWeeklyHoursAndLessonsID, ItemType.Info);
                    AddNode(hNode, Resources.AnzahlStundenProWoche, hl.WeeklyHours.ToStringExt(), ItemType.None);
                    AddNode(hNode, Resources.AnzahlLektionenProWoche, hl.WeeklyLessons.ToStringExt(), ItemType.None);
                }
                else if(item.Item is WeeklyLessonsIDType l)
                {
                    TreeNode lNode = AddNode(timesNode, Resources.Identifikation, l.companyWeeklyLessonsID, ItemType.Info);
                    AddNode(lNode, Resources.AnzahlLektionenProWoche, l.Value.ToStringExt(), ItemType.None);
                }
            }
        }

        private void ProcessAdresse(TreeNode node, AddressExtensionType adresse)
        {
            // Address lines are added as bare nodes without labels; joined lines use a single
            // space, so a missing part leaves a lone space in the text.
            AddNode(node, adresse.ComplementaryLine, ItemType.None);
            AddNode(node, adresse.Street, ItemType.None);

            AddNode(node, adresse.ZIPCode + " " + adresse.City, ItemType.None);
            AddNode(node, adresse.Locality, ItemType.None);
            AddNode(node, adresse.Country + " " + adresse.City, ItemType.None);
            // The canton is shown only when its Specified flag is set, since otherwise it holds
            // just the enum default.
            if (adresse.CantonSpecified)
            {
                AddNode(node, Resources.Kanton, adresse.Canton.ToString(), ItemType.None);
            }
        }

        private void ProcessAddress(TreeNode root, AddressType address)
        {
            if (address == null)
                return;

            // Each address line becomes an unlabelled child of one Adresse node, in the order
            // complementary line, street, postbox, ZIP with city, locality, country.
            TreeNode adr = AddNode(root, Resources.Adresse, ItemType.Info);
            AddNode(adr, address.ComplementaryLine, ItemType.None);
            AddNode(adr, address.Street, ItemType.None);
            AddNode(adr, address.Postbox, ItemType.None);
            AddNode(adr, address.ZIPCode + " " + address.City, ItemType.None);
            AddNode(adr, address.Locality, ItemType.None);
            AddNode(adr, address.Country, ItemType.None);
        }

        private void ProcessCompanyOwner(TreeNode node, CompanyOwnerType owner)
        {
            if (owner == null)
                return;

            // The owner is written as last name, a space, then first name in a single node.
            AddNode(node, Resources.Besitzer, owner.Lastname + " " + owner.Firstname, ItemType.Info);
        }

        private void ProcessCompanyName(TreeNode node, CompanyNameType companyName)
        {
            if (companyName == null)
                return;

            // The HRRC name is the node's value and any complementary lines are nested under it in
            // array order.
            TreeNode complementary = AddNode(node, Resources.Name, companyName.HRRCName,  ItemType.Info);
            if(companyName?.ComplementaryLine?.Any() == true)
            {
                foreach (string item in companyName.ComplementaryLine)
                {
                    AddNode(complementary, item, ItemType.None);
                }
            }
        }

        /// <summary>
        /// Created maps to accepted and cancelled to stop; every other process value falls back to
        /// question.
        /// </summary>
        private ItemType GetImage(StatisticProcessType process)
        {
            switch (process)
            {
                case StatisticProcessType.Created:
                    return ItemType.Accepted;
                case StatisticProcessType.Cancelled:
                    return ItemType.Stop;
                default:
                    return ItemType.Question;
            }
        }

    }
}
