/*
 * Extends Window in three ways: the hosted view's data context can veto closing, a helper sets a
 * dialog result and closes, and a ShowDialog variant picks an owner window from a given element
 * before showing modally.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.controls
{
    public class WindowExt : Window
    {
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            FrameworkElement ctrl = Content as FrameworkElement;

            if (ctrl != null)
            {
                // When the content's DataContext implements ICanClose, its answer alone decides
                // the close and base.OnClosing is skipped; otherwise base handling runs as usual.
                ICanClose can = ctrl.DataContext as ICanClose;

                if (can != null)
                {
                    e.Cancel = !can.CanClose();
                    return;
                }
            }
            base.OnClosing(e);
        }

        public static void CloseWindowWithResult(object parameter, bool? result)
        {
            Window wnd = parameter as Window;

            if (wnd != null)
            {
                // Setting DialogResult only works on a window opened with ShowDialog; on any other
                // window it throws.
                wnd.DialogResult = result;
                wnd.Close();
            }
        }

        /// <summary>
        /// With no application there is no owner, and a null element gives the main window.
        /// Otherwise the window holding the element, or the main window, becomes owner only if it
        /// is visible and measured; failing that, a visible main window is used. Any exception,
        /// such as one thrown when the owner cannot be assigned, is shown in a message box and null
        /// is returned instead of a result.
        /// </summary>
        public new bool? ShowDialog(DependencyObject dependencyObject)
        {
            try
            {
                if (Application.Current == null)
                {
                    Owner = null;
                }
                else if (dependencyObject != null)
                {
                    var parent = GetWindow(dependencyObject) ?? Application.Current.MainWindow;
                    if (parent != null &&
                        (parent is WindowExt ||
                         parent is Window))
                    {
                        if (parent.IsMeasureValid && parent.IsVisible)
                        {
                            Owner = parent;
                        }
                        else
                        {
                            if (Application.Current != null && 
                                Application.Current.MainWindow != null && 
                                Application.Current.MainWindow.IsVisible)
                            {
                                Owner = Application.Current.MainWindow;
                            }
                        }
                    }
                    else
                    {
                        return base.ShowDialog();
                    }
                }
                else
                {
                    Owner = Application.Current.MainWindow;
                }
                return base.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }
    }
}
