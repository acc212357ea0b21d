/*
 * Maps each IValidator found as a DataContext in the visual trees of the "Fragebogen" item
 * containers to a control, then validates dialog items section by section and paragraph by
 * paragraph. Containers not yet generated when the constructor runs are skipped, so their answers
 * cannot get focus. Validation stops at the first failing answer, shows an error and focuses that
 * answer's control.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.controls;

internal class DialogValidator
{
    private readonly Dictionary<IValidator, FrameworkElement> _controls;

    public DialogValidator(FrameworkElement root)
    {
        _controls = new Dictionary<IValidator, FrameworkElement>();
        LoadRelevantControls(root);
    }

    private void LoadRelevantControls(FrameworkElement root)
    {
        var items = root.FindName("Fragebogen") as ItemsControl;
        if (items == null)
            return;

        foreach (object item in items.Items)
        {
            var container = items.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
            if (container != null)
                LoadControls(container);
        }
    }

    private void LoadControls(FrameworkElement root)
    {
        var validator = root.DataContext as IValidator;
        // The first element with a given validator is kept, but any TextBox or RadioButton below
        // it replaces it, so focus lands on an input where one exists; the last such input visited
        // wins.
        if (validator != null && (root is TextBox || root is RadioButton || !_controls.ContainsKey(validator)))
            _controls[validator] = root;

        var count = VisualTreeHelper.GetChildrenCount(root);
        for (var i = 0; i < count; i++)
        {
            var child  = VisualTreeHelper.GetChild(root, i) as FrameworkElement;
            if (child != null)
                LoadControls(child);
        }
    }

    public bool Validate(DialogItem[] dialogItems)
    {
        if (dialogItems == null || !dialogItems.Any())
            return true;

        return dialogItems.All(ValidateSections);
    }

    private bool ValidateSections(DialogItem item)
    {
        if (item.Sections == null || !item.Sections.Any())
            return true;

        return item.Sections.All(ValidateParagraphs);
    }

    private bool ValidateParagraphs(DialogSection section)
    {
        if (section.Paragraphs == null || !section.Paragraphs.Any())
            return true;

        return section.Paragraphs.All(par => ValidateParagraph(section.Section, par));
    }

    private bool ValidateParagraph(SectionType section, ParagraphType par)
    {
        // Null paragraphs and those that are not answers always pass.
        if (par?.IsAnswerType != true)
            return true;

        var answer = (ParagraphAnswerType)par.Item;

        if (!answer.IsValid())
        {
            MessageBoxExt.ShowError(Resources.AngabeFehlt);
            SetFocusOn(answer);
            return false;
        }

        // Optional answers pass once the answer itself is valid, without checking the inner value.
        if (answer.optionalSpecified && answer.optional)
            return true;

        var mandatory = answer.Item as IHasValueSpecified;
        // Inner values are marked as specified before their own check runs.
        if (mandatory != null)
            mandatory.ValueSpecified = true;

        var item = answer.Item as IValidator;
        if (item?.IsValid() == false)
        {
            MessageBoxExt.ShowError(Resources.AngabeFehlt);
            SetFocusOn(item);
            return false;
        }

        return true;
    }

    private void SetFocusOn(IValidator item)
    {
        FrameworkElement control;
        // A validator with no mapped control still fails validation but gets no focus.
        if (!_controls.TryGetValue(item, out control))
            return;

        control.Focus();
        Keyboard.Focus(control);
    }
}
