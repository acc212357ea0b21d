/*
 * Contract with one method that reports whether the implementer may be closed now.
 */
namespace cytarel.elm.transmitter.gui.views.common
{
    public interface ICanClose
    {
        bool CanClose();
    }
}
