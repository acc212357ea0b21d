/*
 * Turns an AHVAVS salary result into a display tree under the root of the parsed info inherited
 * from the base builder. ParseResult first attaches the result's top-level infos and warnings. It
 * then branches on the runtime type of the result's Item: error, processing and success each get
 * their own handler and return at once. A minimal result state is handed on with a flag telling
 * whether the element name marked it as completion required. The success path walks a mixed item
 * list and delegates totals and persons to helpers, each adding a labelled parent node filled with
 * child nodes.
 */
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;
using System;
using System.Linq;
using static cytarel.elm.transmitter.gui.views.data.TreeNode;

namespace cytarel.elm.transmitter.gui.views.common.response
{
    internal class ResponseTreeNodeAhvBuilder : ResponseTreeNodeBuilderBase
    {
        public ResponseTreeNodeAhvBuilder() : base() { }

        public ResponseTreeNodeBuilder.ParsedInfo ParseResult(AHVAVSSalaryResultType ahv)
        {
            // The root is taken from the inherited parsed info, not created here, so calling
            // ParseResult twice on one instance appends both results to the same tree.
            TreeNode root = _parsedInfo.Root;
            AddInfos(root, ahv.Info);
            AddWarnings(root, ahv.Warning);
            // Each branch returns after handling, so at most one status subtree is added even
            // though the infos and warnings above are always attached first.
            if(ahv.Item is ErrorResponseType err)
            {
                ProcessError(root, err);
                return _parsedInfo;
            }
            if (ahv.Item is AHVAVSProcessingType per)
            {
                ProcessProcessing(root, per);
                return _parsedInfo;
            }
            if (ahv.Item is AHVAVSSuccessType suc)
            {
                ProcessAhvSuccess(root, suc);
                return _parsedInfo;
            }

            // Reached only when Item matched none of the three types above; the flag is true only
            // for the CompletionRequired element name, so any other element name carrying a
            // minimal state is treated as not supported.
            if(    ahv.Item is AHVAVSMinimalResultStateType minResult)
            {
                ProcessNotSupportedOrCompletionMissing(root, minResult, ahv.ItemElementName == ItemChoiceType14.CompletionRequired);
            }

            // Also reached when Item is null or of an unmatched type, leaving only the infos and
            // warnings in the tree.
            return _parsedInfo;
        }

        private void ProcessAhvSuccess(TreeNode root, AHVAVSSuccessType suc)
        {
            TreeNode node = AddNode(root, Resources.StatusErfolgreich, ItemType.Accepted);
            AddAddresee(node, suc.AddresseeContext);

            // A null or empty Items array leaves just the success node and its addressee.
            if (suc.Items?.Any() != true)
                return; 

            // Items mixes several types; children appear in array order, and entries of any type
            // not tested below are skipped without a node.
            foreach (object item in suc.Items)
            {
                if(item is DateTime upTo)
                {
                    // The format writes two-digit day and month and a four-digit year, with dots
                    // as literal separators.
                    string mutationsTextDate = Resources.MutationenBeruecksichtigtBis + " " + upTo.ToString("dd.MM.yyyy");
                    AddNode(node, mutationsTextDate, ItemType.Info);
                }
                else if (item is AHVAVSSummaryType summary)
                {
                    AddNode(node, Resources.AnzahlPersonen, summary.NumberOfPersonTags.ToStringExt(), ItemType.Info);
                }
                else if (item is AHVAVSTotalsConsumerType totals)
                {
                    ProcessAhvTotale(node, totals);
                } else if(item is AHVAVSPersonsType personal)
                {
                    ProcessAhvPersonal(node, personal);
                }
            }
        }

        protected void ProcessAhvPersonal(TreeNode root, AHVAVSPersonsType personal)
        {
            // A null or empty person list adds no Personal node at all, rather than an empty one.
            if (personal.Person?.Any() != true)
                return;

            TreeNode personalNode = AddNode(root, Resources.Personal, ItemType.Info);

            foreach (AHVAVSPersonType person in personal.Person)
            {
                ProcessAhvPerson(personalNode, person);
            }
        }

        private void ProcessAhvPerson(TreeNode root, AHVAVSPersonType person)
        {
            // The icon is computed once and reused for both the person node and its process line,
            // so the two always match.
            ItemType itemType = GetImage4Person(person.Process);
            TreeNode personNode = AddNode(root, Resources.Person, itemType);
            AddNode(personNode, Resources.Prozessinformationen, person.Process.ToString(), itemType);
            AddNode(personNode, Resources.PersonalNr, person.EmployeeNumber, ItemType.None);
            AddNode(personNode, Resources.Name, person.Lastname, ItemType.None);
            AddNode(personNode, Resources.Vorname, person.Firstname, ItemType.None);
            // The Specified flags mark whether the optional value was present; when false the
            // field holds only its default and no node is written.
            if (person.DateOfBirthSpecified)
                AddNode(personNode, Resources.Geburtsdatum, person.DateOfBirth.ToString("dd.MM.yyyy"), ItemType.None);
            if (person.SexSpecified)
                AddNode(personNode, Resources.Geschlecht, person.Sex.ToString(), ItemType.None);
            if (person.SocialInsuranceIdentification != null)
                AddNode(personNode, Resources.SozialVersNr, person.SocialInsuranceIdentification.ToString(), ItemType.None);
            AddNode(personNode, Resources.Staatsangehoerigkeit, person.Nationality, ItemType.None);
            // Declarations are placed before the person's infos and warnings, which come last
            // under the person node.
            ProcessAhvDeclarations(personNode, person.DeclarationCategory);
            AddInfos(personNode, person.Info);
            AddWarnings(personNode, person.Warning);
        }

        private void ProcessAhvDeclarations(TreeNode root, AHVAVSDeclarationCategoryType category)
        {
            if (category == null)
                return;

            // Entry, mutations and withdrawal are each optional and get their own child only when
            // present; a category with none of them still shows its header node.
            TreeNode categories = AddNode(root, Resources.Deklarationskategorie_Ema, ItemType.Info);
            if (category.Entry != null ) {
                TreeNode entry = AddNode(categories, Resources.Eintritt, ItemType.Accepted);
                ProcessAhvDeclaration(entry, category.Entry);
            }

            // Every mutation's date goes under one shared Mutationen node, one child per item in
            // array order.
            if (category.Mutation?.Any() == true)
            {
                TreeNode entry = AddNode(categories, Resources.Mutationen, ItemType.Info);
                foreach (var item in category.Mutation)
                {
                    ProcessAhvDeclaration(entry, item);
                }
            }

            if (category.Withdrawal != null)
            {
                TreeNode withdraw = AddNode(categories, Resources.Austritt, ItemType.Stop);
                ProcessAhvDeclaration(withdraw, category.Withdrawal);
            }
        }

        private void ProcessAhvDeclaration(TreeNode node, DeclarationCategoryDetailBaseType entry)
        {
            AddNode(node, Resources.Am, entry.ValidAsOf.ToString("dd.MM.yyyy"), ItemType.None);
        }

        /// <summary>
        /// Maps the person's process to an icon: entry is accepted, withdrawal is stop, mutation is
        /// info, and any other value falls back to question.
        /// </summary>
        private ItemType GetImage4Person(ProcessType process)
        {
            switch (process)
            {
                case ProcessType.InsuranceEntry: return ItemType.Accepted;
                case ProcessType.InsuranceWithdrawal: return ItemType.Stop;
                case ProcessType.InsuranceMutation: return ItemType.Info;
                default: return ItemType.Question;
            }
        }

        private void ProcessAhvTotale(TreeNode root, AHVAVSTotalsConsumerType cons)
        {
            TreeNode summar = AddNode(root, Resources.Quittierung, ItemType.Info);
            // The AHV and ALV totals are always written; only the two FLG totals below depend on
            // their Specified flags.
            AddNode(summar, Resources.TotalAhvLohn, cons.TotalAHVAVSIncomes.ToStringExt(), ItemType.None);
            AddNode(summar, Resources.TotalAhvFreieLohnsummen, cons.TotalAHVAVSOpen.ToStringExt(), ItemType.None);

            AddNode(summar, Resources.TotalAlvLohn, cons.TotalALVACIncomes.ToStringExt(), ItemType.None);
            AddNode(summar, Resources.TotalAlvzLohn, cons.TotalALVZACSIncomes.ToStringExt(), ItemType.None);
            AddNode(summar, Resources.TotalAlvFreieLohnsummen, cons.TotalALVACOpen.ToStringExt(), ItemType.None);

            if (cons.TotalFLGLFAIncomesSpecified)
            {
                AddNode(summar, Resources.TotalFamilienzulagenLandwirtschaft, cons.TotalFLGLFAIncomes.ToStringExt(), ItemType.None);
            }
            if (cons.TotalFLGLFAFamilyIncomeSupplementSpecified)
            {
                AddNode(summar, Resources.TotalFamilienzulagenLandwirtschaftMonat, cons.TotalFLGLFAFamilyIncomeSupplement.ToStringExt(), ItemType.None);
            }
        }
    }
}
