/*
 * Gives DialogType an extension method Parse that forwards to DialogStatus.Create, so callers
 * write dialog.Parse() to get a DialogStatus.
 */
using System.Windows;
using cytarel.elm.data;
using cytarel.elm.transmitter.gui.views.Properties;
using cytarel.elm.transmitter.gui.views.data;
using DialogType = cytarel.elm.data.DialogType;

namespace cytarel.elm.transmitter.gui.views.common
{
    public static class DialogMessageParser
    {
        public static DialogStatus Parse(this DialogType dialog)
        {
            return DialogStatus.Create(dialog);
        }
    }
}
