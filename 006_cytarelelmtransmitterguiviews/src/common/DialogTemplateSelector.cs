/*
 * Picks a WPF data template for an item by resource key: first a resource named after the item's
 * exact type name, otherwise the template keyed by the first listed type the item is assignable
 * to.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using cytarel.elm.data;

namespace cytarel.elm.transmitter.gui.views.common
{
    public class DialogTemplateSelector : DataTemplateSelector
    {
        private static readonly List<Type> Templates = new List<Type> {
		    typeof (IHasInstitution),
			typeof (IHasSummaryText),
			typeof (TaxAtSourceMinimalResultStateType),
		};

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement ctrl = container as FrameworkElement;

            if (ctrl != null && item != null)
            {
                return RetrieveDataTemplate(ctrl, item.GetType());
            }
            return null;
        }

        private DataTemplate RetrieveDataTemplate(FrameworkElement fe, Type type)
        {
            DataTemplate dtm = fe.TryFindResource(type.Name) as DataTemplate;

            if (dtm != null)
            {
                return dtm;
            }
            // List order sets priority, so an item implementing both IHasInstitution and
            // IHasSummaryText gets the IHasInstitution template. FindResource throws when that
            // resource is absent, unlike TryFindResource above.
            foreach (Type t in Templates)
            {
                if (t.IsAssignableFrom(type))
                {
                    return fe.FindResource(t.Name) as DataTemplate;
                }
            }
            return null;
        }
    }
}
