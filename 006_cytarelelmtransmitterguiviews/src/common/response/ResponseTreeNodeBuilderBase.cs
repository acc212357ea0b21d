/*
 * Shared tree-building helpers for the response builders. The constructor creates the ParsedInfo
 * with an expanded Info root. Derived ParseResult methods hang status, error, addressee and
 * notification nodes beneath it through AddNode and AddTexts. AddAddresee also records the
 * institution name in that same ParsedInfo as a side effect. Every node made through AddNode
 * starts expanded, while the notification leaves built in AddTextsIntern leave IsExpanded unset.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.common.response
{
    public class ResponseTreeNodeBuilderBase
    {
        /// <summary>
        /// Its Root is the tree that derived builders fill, and AddAddresee writes Institution
        /// here; derived classes return this object from ParseResult.
        /// </summary>
        protected readonly ResponseTreeNodeBuilder.ParsedInfo _parsedInfo;

        protected ResponseTreeNodeBuilderBase()
        {
           _parsedInfo = new ResponseTreeNodeBuilder.ParsedInfo
           {
               Root = new TreeNode
               {
                   Image      = TreeNode.ItemType.Info,
                   Text       = Resources.Resultat,
                   IsExpanded = true
               }
           };
        }

        /// <summary>
        /// The flag picks the status text: true shows the not-supported message and false the
        /// missing-completion-release message. Either one is shown with an exclamation image, and
        /// the addressee goes beneath it.
        /// </summary>
        protected void ProcessNotSupportedOrCompletionMissing(TreeNode root, ResultStateBaseType min, bool notSupported)
        {
            var status = notSupported ? Resources.NotSupported : Resources.CompletionReleaseIsMissing;
            var statusNode = AddNode(root, Resources.Status, status, TreeNode.ItemType.Exclamation);
            AddAddresee(statusNode, min.AddresseeContext);
        }

        protected void ProcessProcessing(TreeNode root, IHasExpectedAvailability pro)
        {
            var nodeProcessing = AddNode(root, Resources.StatusInBearbeitung, TreeNode.ItemType.Info);
            AddAddresee(nodeProcessing, pro.AddresseeContext);
            if (pro.ExpectedAvailabilitySpecified)
            {
                // The expected date is added only when its Specified flag is set, formatted as
                // day.month.four-digit year.
                AddNode(nodeProcessing, Resources.RueckmeldungAm, pro.ExpectedAvailability.ToString(@"dd.MM.yyyy"));
            }
        }

        protected void AddAddresee(TreeNode node, AddresseeContextType addressee)
        {
            if (addressee != null)
            {
                AddNode(node, Resources.Institution, addressee.InstitutionName, TreeNode.ItemType.Info);
                // Overwritten on each call, so the last addressee processed wins; it stays empty
                // when no addressee is present.
                _parsedInfo.Institution = addressee.InstitutionName;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected TreeNode AddNode(TreeNode root, string label, string text, TreeNode.ItemType image = TreeNode.ItemType.None)
        {
            // The text is never empty once the ': ' separator is appended, so this overload always
            // creates and returns a node. A null text yields a node that reads only the label and
            // the separator.
            return AddNode(root, label + ": " + text, image);
        }

        protected TreeNode AddNode(TreeNode root, string text, TreeNode.ItemType image)
        {
            // Null or empty text adds nothing and returns null, so callers that use the return
            // value as a parent must pass non-empty text.
            if (string.IsNullOrEmpty(text))
            { return null; }
            var node = new TreeNode
            {
                Image      = image,
                Text       =  text,
                IsExpanded = true
            };
            root.Items.Add(node);
            return node;
        }

        protected void ProcessError(TreeNode root, ErrorResponseType err)
        {
            var stopNode = new TreeNode
            {
                Image      = TreeNode.ItemType.Stop,
                Text       = Resources.StatusFehler,
                IsExpanded = true
            };
            root.Items.Add(stopNode);
            // Detail and end-user information go straight under the stop node; either one is
            // skipped when empty, through AddNode's empty-text check.
            AddNode(stopNode, new SafeErrorResponseType(err).DetailInformation,      TreeNode.ItemType.Stop);
            AddNode(stopNode, new SafeErrorResponseType(err).EndUserInformation,     TreeNode.ItemType.Stop);
            var faultInfo = err.FaultInformation?.FaultState;
            if (faultInfo != null)
            {
                // The fault code gets its own node, with the errors, infos and warnings grouped
                // beneath it.
                var fault = AddNode(stopNode, Resources.Fehler, faultInfo.Code.ToString(), TreeNode.ItemType.Stop);
                AddTexts(fault, faultInfo.Error, TreeNode.ItemType.Stop, Resources.Error);
                AddInfos(fault, faultInfo.Info);
                AddWarnings(fault, faultInfo.Warning);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected void AddWarnings(TreeNode node, IList<NotificationType> texts)
        {
            AddTexts(node, texts, TreeNode.ItemType.Exclamation, Resources.Warnungen);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected void AddInfos(TreeNode node, IList<NotificationType> texts)
        {
            AddTexts(node, texts, TreeNode.ItemType.Info, Resources.Informationen);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected void AddComments(TreeNode node, IList<NotificationType> texts)
        {
            AddTexts(node, texts, TreeNode.ItemType.Info, Resources.Kommentar);
        }


        protected void AddTexts(TreeNode node, IList<NotificationType> texts, TreeNode.ItemType itemType, string title)
        {
            var warnings = AddTextsIntern(texts, itemType, title);

            if (warnings != null)
            {
                // A null parent drops the group silently instead of throwing.
                if (node?.Items != null)
                {
                    node.Items.Add(warnings);
                }
            }
        }

        private TreeNode AddTextsIntern(IList<NotificationType> texts, TreeNode.ItemType itemType, string title)
        {
            // Null or empty lists produce no group node, so no empty heading appears in the tree.
            if (texts is not { Count: > 0 })
            { return null; }

            var node = new TreeNode
            {
                Image      = itemType,
                IsExpanded = true,
                Text       = title
            };
            foreach (var warn in texts)
            {
                // Each notification becomes a leaf that has the group's image and uses its
                // Description as text.
                node.Items.Add(new TreeNode
                {
                    Image = itemType,
                    Text  = warn.Description
                });
            }
            return node;
        }

        protected void ProcessCivilStatus(TreeNode persNode, CivilStatusAndDateType civilStatus)
        {
            if (civilStatus != null)
            {
                var text = civilStatus.Status.ToString();
                if (civilStatus.ValidAsOfSpecified)
                {
                    // The validity date is appended directly after the status name, with no space
                    // before the parenthesis, as Status(label dd.MM.yyyy).
                    text += "(" + Resources.GueltigAbLCase + " " + civilStatus.ValidAsOf.ToString(@"dd.MM.yyyy")+ ")";
                }
                AddNode(persNode, Resources.Zivilstand, text);
            }
        }
    }
}
