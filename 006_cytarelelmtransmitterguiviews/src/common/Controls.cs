/*
 * Shows a view as a modal WindowExt dialog. The generic entry point builds the control from an
 * optional factory or from its parameterless constructor. The extension overload then wraps it in
 * a window owned by the application's main window, applies size rules and a title, and blocks
 * until the dialog closes. A second extension overload takes a native window handle as the owner
 * instead.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;
using cytarel.elm.transmitter.gui.views.controls;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.common
{
    public static class Controls
    {
        public static bool? ShowDialog<T>(double width = 600, double height = 500, Func<T> create = null) where T : class
        {
            return ShowDialog(CreateControl<T>(create), width, height);
        }

        /// <summary>
        /// A negative width maximizes the window and ignores height, while a null width or height
        /// leaves that dimension at the window default. A null width compares false against zero,
        /// so it goes to the sizing branch. The owner is the main window, so Application.Current
        /// must exist.
        /// </summary>
        public static bool? ShowDialog<T>(this T control, double? width = 600, double? height = 500) where T : class
        {
            WindowExt wnd = new WindowExt
            {
                Content = control,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false,
                Owner = System.Windows.Application.Current.MainWindow
            };
            if (width < 0)
            {
                wnd.WindowState = WindowState.Maximized;
            }
            else
            {
                if (width != null)
                {
                    wnd.Width = (double)width;
                }
                if (height != null)
                {
                    wnd.Height = (double)height;
                }
            }
            SetUpTitle(wnd, control);

            return wnd.ShowDialog();
        }

		public static System.Nullable<bool> ShowDialog<T>(this T control, System.IntPtr owner, System.Nullable<double> width = 600d, System.Nullable<double> height = 500d) where T : class
        {
            WindowExt wnd = new WindowExt {
                Content = control,
                WindowStartupLocation = WindowStartupLocation.CenterOwner, 
                ShowInTaskbar = false
            };
            // WindowInteropHelper lets a window known only by its native handle act as the
            // dialog's owner.
            var helper = new WindowInteropHelper(wnd);
            helper.Owner = owner;

            if (width < 0)
            {
                wnd.WindowState = WindowState.Maximized;
            }
            else
            {
                if (width != null)
                {
                    wnd.Width = (double)width;
                }
                if (height != null)
                {
                    wnd.Height = (double)height;
                }
            }

            SetUpTitle(wnd, control);
            return wnd.ShowDialog();
        }

        private static void SetUpTitle(WindowExt wnd, object control)
        {
            FrameworkElement fe = control as FrameworkElement;

            if (fe != null)
            {
                // && binds tighter than ||, so the title is bound when Tag holds a non-empty
                // string or when Tag is itself data-bound. The one-way binding follows later Tag
                // changes. A FrameworkElement that meets neither condition leaves the title unset;
                // only content that is not a FrameworkElement gets the default resource title.
                if (fe.Tag as string != null &&
                    !string.IsNullOrEmpty(fe.Tag as string) ||
                    fe.GetBindingExpression(FrameworkElement.TagProperty) != null)
                {
                    Binding newBinding = new Binding();
                    newBinding.Source = control;
                    newBinding.Path = new System.Windows.PropertyPath("Tag");
                    newBinding.Mode = BindingMode.OneWay;

                    wnd.SetBinding(Window.TitleProperty, newBinding);
                }
            }
            else
            {
                wnd.Title = Resources.Title;
            }
        }

        private static T CreateControl<T>(Func<T> create) where T : class
        {
            // A factory that returns null falls back to Activator.CreateInstance, which needs a
            // public parameterless constructor on T and throws otherwise.
            T control = create == null ? null : create();

            if (control == null)
            {
                control = Activator.CreateInstance<T>();
            }
            return control;
        }

        /// <summary>
        /// Same as the generic ShowDialog, but the dialog result is discarded.
        /// </summary>
        public static void ShowView<T>(double width = 600, double height = 500, Func<T> create = null) where T : class
        {
            ShowDialog(width, height, create);
        }
    }
}
