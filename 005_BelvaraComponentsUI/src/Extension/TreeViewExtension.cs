using Belvara.Components.Utility;
using System.Linq;

namespace Belvara.Components.UI.Extension
{
    using DravaLio;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public static class TreeViewExtension
    {
        public static void SelectItemAndMakeVisible(this TreeView treeViewControl, TreeNodePath nodePath)
        {
            // Expanding only the parent path leaves the target itself collapsed; a null result
            // means the path had no parent, so the target is top level.
            var lastParentItem = ExpandTree(treeViewControl, nodePath.TreeNodePathByRemovingLastIndex());

            if (lastParentItem == null)
            {
                //for top level items, a specific access methode is required
                int indexOfTopLevelItem = nodePath.Path.First();
                // Only the first path entry is used here, so a top-level target is looked up by
                // position in the tree's own item list.
                var topLevelItem = treeViewControl.Items[indexOfTopLevelItem];
                // When the top-level container does not exist yet, it is realized first and the
                // selection is tried again.
                if (!TrySelectTopLevelItem(treeViewControl, topLevelItem))
                {
                    RealizeTreeViewItem(treeViewControl, indexOfTopLevelItem);
                    TrySelectTopLevelItem(treeViewControl, topLevelItem);
                }
                return;
            }

            int lastItemIndex = nodePath.LastIndex;

            // The container exists only if the parent's panel already generated it; expanding
            // alone does not guarantee that under virtualization.
            TreeViewItem itemToSelect = lastParentItem.ItemContainerGenerator.ContainerFromIndex(lastItemIndex) as TreeViewItem;
            if (itemToSelect == null)
            {
                itemToSelect = RealizeTreeViewItem(lastParentItem, lastItemIndex);
            }

            // Focus comes before selection and scrolling so the selected item also receives
            // keyboard input.
            itemToSelect.Focus();
            itemToSelect.IsSelected = true;
            itemToSelect.BringIntoView();
        }

        /// <summary>
        /// Every item along the path is expanded in order, since a child's container can only be
        /// generated once its parent is expanded. Returns null for an empty path.
        /// </summary>
        public static TreeViewItem ExpandTree(this TreeView treeViewControl, TreeNodePath nodePath)
        {
            ItemsControl current = treeViewControl;
            TreeViewItem lastItem = null;
            int pathLength = nodePath.Length;
            foreach (var index in nodePath.Path)
            {
                lastItem = current.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
                if (lastItem == null)
                {
                    //If the item is not created yet (virtualizing - only new items get created), we have to realize it by our own
                    lastItem = RealizeTreeViewItem(current, index);
                }

                // Expanding here is what lets the next level's containers be created on the
                // following iteration.
                lastItem.IsExpanded = true;
                current = lastItem;
            }
            return lastItem;
        }

        /// <summary>
        /// Force a TreeViewItem to create a child instance.
        /// </summary>
        /// <param name="container">An object projecting a list of items (either a TreeView or a TreeViewItem).</param>
        /// <param name="indexOfItemToRealize">The items position in <paramref name="container"/>'s list.</param>
        /// <returns>The container of the item, whether it already existed or was newly created.</returns>
        public static TreeViewItem RealizeTreeViewItem(ItemsControl container, int indexOfItemToRealize)
        {
            //Check if the passed index is valid:
            if (indexOfItemToRealize < 0 || indexOfItemToRealize >= container.Items.Count)
            {
                string error = string.Format("RealizeTreeViewItem: Invalid index position {0}", indexOfItemToRealize);
                DravaLio.GetLogger(typeof(TreeViewExtension)).Error(error);
                throw new ArgumentOutOfRangeException("indexOfItemToRealize", indexOfItemToRealize, error);
            }

            //First, check if we are missing CONTAINERS:
            TreeViewItem itemContainer = container.ItemContainerGenerator.ContainerFromIndex(indexOfItemToRealize) as TreeViewItem;

            // see if the item we are trying to realize is already available
            if (itemContainer != null)
            {
                return itemContainer;
            }

            // ok, at this point it is clear that we are missing at least a NODE. So let's create one - by making it's parent realize it's children
            // (since we are already missing the parent, let's make this one realized also)

            TreeViewItem parent = container as TreeViewItem;
            // A collapsed parent generates no child containers, so it must be expanded first; a
            // TreeView itself has no expansion state.
            if (parent != null && !parent.IsExpanded)
            {
                parent.IsExpanded = true; // this makes the parent realize its children (empty or not)
            }

            // make a call to retrieve the ItemsHost (if it is not available, WPF will create one)
            container.ApplyTemplate();
            System.Windows.Controls.ItemsPresenter itemsPresenter =
                container.Template.FindName("ItemsHost", container) as ItemsPresenter;
            if (itemsPresenter != null)
            {
                itemsPresenter.ApplyTemplate();
            }
            else
            {
                // if the ItemsHost itself is not available - let's take another approach...
                // search the visual tree for the presenter, updating the layout if it is not there yet
                itemsPresenter = UIHelper.GetVisualChild<ItemsPresenter>(container);
                if (itemsPresenter == null)
                {
                    // A layout pass builds the visual tree when the presenter was not found, so
                    // the search is repeated once.
                    container.UpdateLayout();

                    itemsPresenter = UIHelper.GetVisualChild<ItemsPresenter>(container);
                }
            }

            // As of this point, the parent is expanded and it has nodes (realized) AND the items (custom objects) are available in "Children"
            // But the parent's children are NOT realized (coz virtualized)
            // SO, in the next lines we are making it realize by bringing the item into view
            Panel itemsHostPanel = VisualTreeHelper.GetChild(itemsPresenter, 0) as Panel;
            VirtualizingPanel virtualizingPanel = itemsHostPanel as VirtualizingPanel;

            // Get the children of the items host panel
            UIElementCollection children = itemsHostPanel.Children;

            if (virtualizingPanel != null)
            {
                // let the virtualizing panel create the container by bringing the index into view
                virtualizingPanel.BringIndexIntoViewPublic(indexOfItemToRealize);
                itemContainer = container.ItemContainerGenerator.ContainerFromIndex(indexOfItemToRealize) as TreeViewItem;
            }
            else
            {
                // Without virtualization every container already exists, so bringing it into view
                // only scrolls.
                itemContainer = container.ItemContainerGenerator.ContainerFromIndex(indexOfItemToRealize) as TreeViewItem;
                itemContainer.BringIntoView();
            }

            return itemContainer;
        }

        private static bool TrySelectTopLevelItem(TreeView treeViewControl, object itemToSelect)
        {
            // Looks up the container by data item rather than by index; null while it has not been
            // generated.
            TreeViewItem itemContainer = treeViewControl.ItemContainerGenerator.ContainerFromItem(itemToSelect) as TreeViewItem;

            if (itemContainer != null)
            {
                itemContainer.Focus();
                itemContainer.IsSelected = true;
                itemContainer.BringIntoView();
                return true;
            }

            return false;
        }
    }
}
