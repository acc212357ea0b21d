using cytarel.elm.data.common;
using cytarel.elm.data.data;
using cytarel.elm.transmitter.gui.views.common.converters;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;
using System.Collections.Generic;
using System.Linq;

namespace cytarel.elm.transmitter.gui.views.common
{
    /// <summary>
    /// Builds the display tree for one declaration status: a header node with optional ids, a
    /// status branch grouped by institution type, and optional warning and info branches.
    /// </summary>
    public static class TreeNodeBuilder
    {
        public static TreeNode LoadNodes(JobStatus status)
        {
            TreeNode parentRoot = new TreeNode
            {
                Image = TreeNode.ItemType.Accepted,
                Text = GetTitle(status),
                JobStatus = status,
                IsExpanded = true
            };

            // Job key and declaration id exist only for online submissions, so offline ones skip
            // them.
            if (!status.IsOffline)
            {
                parentRoot.Items.Add(CreateNodePair(TreeNode.ItemType.Info, Resources.Jobkey, status.JobKey));
                parentRoot.Items.Add(CreateNodePair(TreeNode.ItemType.Info, Resources.DeclarationId, status.DeclarationId));
            }

            // Status
            TreeNode root = new TreeNode
            {
                Image = status.JobFinished ? TreeNode.ItemType.Accepted : TreeNode.ItemType.None,
                Text = Resources.Status,
                IsExpanded = true
            };
            // The status node is added before warnings and infos so it is always the first branch
            // after the ids.
            parentRoot.Items.Add(root);

            // Warnings
            TreeNode node = AddTexts(status.Warnings, TreeNode.ItemType.Exclamation, Resources.Warnungen);
            if (node != null)
            {
                parentRoot.Items.Add(node);
            }

            // Informations
            node = AddTexts(status.Infos, TreeNode.ItemType.Info, Resources.Informationen);
            if (node != null)
            {
                parentRoot.Items.Add(node);
            }

            // Institutions go under the status node; offline submissions get only company names
            // without per-receiver details.
            DoInstitutions(root, status.Institutions, !status.IsOffline);

            return parentRoot;
        }

        /// <summary>
        /// Erstellt den Header für den anzuzeigenden Lohnstatus
        /// </summary>
        /// <param name="status">Jobstatus</param>
        /// <returns>Darzustellender Header für den Lohnstatus</returns>
        private static string GetTitle(JobStatus status)
        {
            // The timestamp uses a fixed dd.MM.yyyy HH:mm:ss pattern regardless of culture, e.g.
            // "07.03.2024 14:05:09".
            return Resources.LohnmeldungVom + " " + status.Timestamp.ToString("dd.MM.yyyy HH:mm:ss") + (status.IsOffline ? " (" + Resources.Offline + ")" : string.Empty);
        }

        /// <summary>
        /// Erstellt die Liste für die Institutionen in Tree-Nodes
        /// </summary>
        /// <param name="root">Root</param>
        /// <param name="institutions">Instituionen</param>
        /// <param name="doDetails">Details</param>
        private static void DoInstitutions(TreeNode root, Receivers institutions, bool doDetails)
        {
            // One group node per institution type; receivers of the same type are collected under
            // it in the order they arrive.
            var list = new Dictionary<ElmDetail.InstitutionType, TreeNode>();
            StateToStringConverter converter = new StateToStringConverter();
            foreach (ReceiverStatus state in institutions.ReceiverStates)
            {
                TreeNode node;
                if (!list.TryGetValue(state.Typ, out node))
                {
                    node = new TreeNode
                        {
                            Image = TreeNode.ItemType.Info, 
                            Text = (string)converter.Convert(state.Typ, typeof(string), null, null), 
                            IsExpanded = true
                        };
                    list[state.Typ] = node;
                    // A group node is attached when its type is first seen, so group order follows
                    // the first occurrence in ReceiverStates.
                    root.Items.Add(node);
                }

                AddStatusNode(node, state, doDetails);
            }
        }

        /// <summary>
        /// Anhängen eines neuen Treenode an den Wurzelknoten.
        /// </summary>
        /// <param name="root">Der Wurzelknoten, an welchen der neue Treenode angehängt wird.</param>
        /// <param name="text">Anzuzeigender Text</param>
        /// <param name="type">Darzustellendes Bild</param>
        /// <param name="isExpanded">Ausgeklappt oder nicht?</param>
        /// <returns>Erstellter TreeNode</returns>
        private static TreeNode AddNode(TreeNode root, string text, TreeNode.ItemType type = TreeNode.ItemType.None, bool isExpanded = false)
        {
            TreeNode node = new TreeNode { Text = text, Image = type, IsExpanded = isExpanded };
            root.Items.Add(node);
            return node;
        }

        /// <summary>
        /// Erstellt TreeNodes und hängt diese an den Wurzelknoten an
        /// </summary>
        /// <param name="root">Der Wurzelnode, an welchem die TreeNodes dran gehangen werden.</param>
        /// <param name="state">Der Status, welcher mit den zusätzlichen Nodes für den Wurzelknoten bestimmt ist</param>
        /// <param name="doDetails">Nur den Node mit dem Firmennamen erstellen oder auch die Details</param>
        private static void AddStatusNode(TreeNode root, ReceiverStatus state, bool doDetails)
        {
            // The icon is derived once and reused for the company node and its status child so
            // both show the same state.
            TreeNode.ItemType type = GetTreeNodeType(state.Status);
            
            // Name der Firma
            TreeNode node = AddNode(root, state.Companyname, type, true);
            // Without details the company node is left as a leaf with only its state icon.
            if (!doDetails)
            {
                return;
            }

            // Status
            switch (state.Status)
            {
                case ElmDetail.ResponseState.Validating:
                    AddNode(node, Resources.Validierung, type);
                    break;

                case ElmDetail.ResponseState.Processing:
                    AddNode(node, Resources.InBearbeitung, type);
                    break;

                case ElmDetail.ResponseState.Accepted:
                    TreeNode nodeSuccess = GetSuccessNode(state, type);
                    node.Items.Add(nodeSuccess);
                    break;

                case ElmDetail.ResponseState.Error:
                    TreeNode nodeError = AddNode(node, Resources.Error, type, true);
                    // The error branch is added even when there is no message, showing only the
                    // error title.
                    if (!string.IsNullOrEmpty(state.ErrorMessage))
                    {
                        AddNode(nodeError, state.ErrorMessage, type);
                    }

                    break;

                // Delayed and ignored states use fixed icons here, while GetTreeNodeType gives
                // them ItemType.None for the company node.
                case ElmDetail.ResponseState.Delayed:
                    AddNode(node, Resources.Verzoegerung, TreeNode.ItemType.Question);
                    break;

                case ElmDetail.ResponseState.Ignored:
                    AddNode(node, Resources.Ignoriert, TreeNode.ItemType.Exclamation);
                    break;
            }

            // Warnings
            TreeNode nodeAdd = AddTexts(state.Warnings, TreeNode.ItemType.Exclamation, Resources.Warnungen);
            if (nodeAdd != null)
            {
                node.Items.Add(nodeAdd);
            }

            // Informations
            nodeAdd = AddTexts(state.Infos, TreeNode.ItemType.Info, Resources.Informationen);
            if (nodeAdd != null)
            {
                node.Items.Add(nodeAdd);
            }
        }

        /// <summary>
        /// Erstellt den darzustellenden Tree-Node bei Status Erfolg.
        /// </summary>
        /// <param name="state">Der entsprechende Status.</param>
        /// <param name="itemType">Das entsprechende Icon.</param>
        /// <returns>Den darzustellenden Node.</returns>
        private static TreeNode GetSuccessNode(ReceiverStatus state, TreeNode.ItemType itemType)
        {
            TreeNode nodeSuccess = new TreeNode
                                       {
                                           Text = Resources.Akzeptiert,
                                           Image = itemType,
                                           IsExpanded = true
                                       };

            string title;
            // The title reports whether any of the URL, key or password is present.
            if (!string.IsNullOrEmpty(state.Compurl) ||
                !string.IsNullOrEmpty(state.Compkey) ||
                !string.IsNullOrEmpty(state.Comppwd))
            {
                title = Resources.InformationenFuerDieWeitereVerarbeitung;
            }
            else
            {
                title = Resources.KeineZusaetzlichenInformationenVerfuegbar;
            }

            TreeNode nodeInformation = AddNode(nodeSuccess, title, itemType, true);
            TreeNode nodeParent = null;
            if (!string.IsNullOrEmpty(state.Compurl))
            {
                // The literal "Dialog" marks a questionnaire shown in-app instead of a URL to
                // open.
                if (state.Compurl == "Dialog")
                {
                    // html dialog
                    nodeParent = AddNode(nodeInformation, Resources.Fragebogen, TreeNode.ItemType.Dialog, true);
                }
                else
                {
                    // url browser
                    nodeParent = AddNode(nodeInformation, state.Compurl, TreeNode.ItemType.IE, true);
                }
            }

            if (!string.IsNullOrEmpty(state.Compkey))
            {
                // Key and password hang under the URL node when one exists, otherwise directly
                // under the information node.
                AddNode(nodeParent ?? nodeInformation, state.Compkey, TreeNode.ItemType.Key);
            }

            if (!string.IsNullOrEmpty(state.Comppwd))
            {
                AddNode(nodeParent ?? nodeInformation, state.Comppwd, TreeNode.ItemType.Lock);
            }

            // A receiver can be accepted yet still carry an error message, shown as an extra node.
            if (!string.IsNullOrEmpty(state.ErrorMessage))
            {
                TreeNode nodeFehler = CreateNodePair(TreeNode.ItemType.Stop, Resources.Fehler, state.ErrorMessage);
                nodeSuccess.Items.Add(nodeFehler);
            }
            
            return nodeSuccess;
        }

        /// <summary>
        /// Gibt anhand des übergebenen Status das entsprechende TreeNode-Icon zurück.
        /// </summary>
        /// <param name="state">Der entsprechende Status.</param>
        /// <returns>Das darzustellende Treenode-Icon.</returns>
        private static TreeNode.ItemType GetTreeNodeType(ElmDetail.ResponseState state)
        {
            TreeNode.ItemType type;

            switch (state)
            {
                case ElmDetail.ResponseState.Validating:
                    type = TreeNode.ItemType.Question;
                    break;

                case ElmDetail.ResponseState.Processing:
                    type = TreeNode.ItemType.Exclamation;
                    break;

                case ElmDetail.ResponseState.Accepted:
                    type = TreeNode.ItemType.Accepted;
                    break;

                case ElmDetail.ResponseState.Error:
                    type = TreeNode.ItemType.Stop;
                    break;

                // States without a specific icon, including delay and ignore, fall back to None.
                default:
                    type = TreeNode.ItemType.None;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Erstellt den Wurzelknoten und hängt alle Texte der übergebenen Liste als Tree-Nodes an.
        /// </summary>
        /// <param name="texts">Die anzuzeigenden Informationen</param>
        /// <param name="itemType">Das anzuzeigende Icon</param>
        /// <param name="title">Der anzuzeigende Text</param>
        private static TreeNode AddTexts(List<string> texts, TreeNode.ItemType itemType, string title)
        {
            // Returns null for null or empty lists so callers can skip adding an empty heading
            // node.
            if (texts == null || !texts.Any())
            {
                return null;
            }

            TreeNode nodeInfo = new TreeNode
            {
                Image = itemType,
                IsExpanded = true,
                Text = title
            };

            foreach (string info in texts )
            {
                TreeNode node2 = new TreeNode
                {
                    Image = itemType,
                    Text = info
                };

                nodeInfo.Items.Add(node2);
            }

            return nodeInfo;
        }

        /// <summary>
        /// Es wurde festgelegt, dass ein Tree-Node zwei Texte (z.B. Jobkey oder DeclartionId) darstellen soll.
        /// Dies soll in dieser Funktion umgesetzt werden.
        /// </summary>
        /// <param name="type">Das anzuzeigende Icon</param>
        /// <param name="text1">Der erste anzuzeigende Text</param>
        /// <param name="text2">Der zweite anzuzeigende Text</param>
        /// <returns>Gibt den entsprechenden Treenode zurück.</returns>
        private static TreeNode CreateNodePair(TreeNode.ItemType type, string text1, string text2)
        {
            // Null texts become empty so the node always has a text value.
            return new TreeNode
            {
                Image = type,
                Text = Helpers.EmptyIfNull(text1),
                IsExpanded = true,
                Items =
                {
                    new TreeNode
                    {
                        Image = type,
                        Text = Helpers.EmptyIfNull(text2)
                    }
                }
            };
        }
    }
}
