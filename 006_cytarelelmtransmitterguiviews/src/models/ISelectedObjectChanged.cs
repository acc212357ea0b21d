namespace cytarel.elm.transmitter.gui.views.models
{
    /// <summary> wird genutzt um einen besseren CommandManager-CommandStatus zu erreichen </summary>
    public interface ISelectedObjectChanged
    {
        /// <summary>
        /// Called when the selection changes, so command states can be refreshed right away.
        /// </summary>
        void SelectedObjectChanged(cytarel.elm.data.data.ElmItem item);
        void SelectedDetailChanged(cytarel.elm.data.data.ElmDetail detail);
    }
}
