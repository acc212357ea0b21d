/*
 * Keeps saved window settings as a list of per-window entries and moves them between live WPF
 * windows and that list, keyed by the window type's namespace plus the window's Name.
 * SetWindowConfig asks the window to push its UI state into its DataContext, then records size,
 * position, state and the XML text of every DataContext property marked UIConfigSerializable.
 * ConfigureWindowDataContext later reads that text back into the matching writable properties.
 * ResetWindowsPosition edits only the stored entries, centering each on the primary screen.
 */
using DravaLio;
using Belvara.Components.UI.Attribute;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;

namespace Belvara.Components.UI.Config
{
    /// <summary>
    /// UIConfig Wurzelkonfigurationsklasse enthaelt UIElements.
    /// </summary>
    [Serializable]
    public class UIConfig
    {
        /* Member Variables */
        private DateTime lastSaveDate;
        /// <summary>
        /// Lookups by name use SingleOrDefault, so two entries with the same Name make
        /// GetUiElementConfig throw instead of picking one.
        /// </summary>
        private List<UIElementConfig> uiElements = new List<UIElementConfig>();

        /* Member Getter/Setter */
        /// <summary>
        /// Gets or sets the last save date.
        /// </summary>
        /// <value>
        /// The last save date.
        /// </value>
        [XmlElement]
        public DateTime LastSaveDate
        {
            get { return lastSaveDate; }
            set { lastSaveDate = value; }
        }

        /// <summary>
        /// kapsselt erstellte UIElementConfigs
        /// </summary>
        [XmlArray]
        public List<UIElementConfig> UIElements
        {
            get { return uiElements; }
            set { uiElements = value; }
        }

        /* Methods */

        /// <summary>
        /// liefert die zum IUIConfigWindow zugehoerige UIElementConfig
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public UIElementConfig GetWindowConfig(IUIConfigWindow window)
        {
            // Uses the same key that SetWindowConfig stores under, so a window finds only the
            // entry saved for its own type namespace and Name.
            string windowConfigName = UIElementNameForWindow(window);
            return GetUiElementConfig(windowConfigName);
        }
        public UIElementConfig GetUiElementConfig(string uiElementName)
        {
            // Returns null when no entry matches and throws InvalidOperationException when several
            // do. SetWindowConfig adds an entry only when this finds none, so duplicates can come
            // only from a list assigned through UIElements.
            return uiElements.SingleOrDefault(x => x.Name == uiElementName);
        }

        /// <summary>
        /// schreibt die UIPersistentData des Datacontextes in das window
        /// </summary>
        /// <param name="window"></param>
        public void ConfigureWindowDataContext(IUIConfigWindow window)
        {
            UIElementConfig config = GetWindowConfig(window);
            if (config == null) return;

            // Entries are matched to properties by name alone; the stored MandantGUID is not
            // consulted while restoring.
            foreach (UIPersistentData persistentData in config.PersistentData)
            {
                PropertyInfo property = window.WpfWindow.DataContext.GetType().GetProperty(persistentData.Name);
                if (null == property) continue; // UI Config out dated

                UIConfigSerializable attribute;
                bool isSerializable = UIConfigSerializable.TryGetSerializableAttribute(property, out attribute);
                // Both the marker attribute and a setter are required, so a property that lost its
                // attribute or became read-only keeps its current value.
                if (isSerializable && property.CanWrite)
                {
                    // The stored text is read back with the declared property type, so a value
                    // saved under a derived runtime type whose root element does not match is skipped.
                    XmlSerializer serializer = new XmlSerializer(property.PropertyType);
                    MemoryStream stream = new MemoryStream(UTF8Encoding.UTF8.GetBytes(persistentData.Data.ToCharArray()));
                    using (XmlReader reader = XmlReader.Create(stream))
                    {
                        // Text whose root element does not fit the declared type is skipped;
                        // continue leaves the using block, so the reader is still disposed.
                        if (!serializer.CanDeserialize(reader)) continue;
                        object deserializedObject = serializer.Deserialize(reader);
                        property.SetValue(window.WpfWindow.DataContext, deserializedObject, null);
                    }
                }
            }
        }

        /// <summary>
        /// Diese Methode uebernimmt die Einstellungen des uebergebenen Fensters in diese Konfiguration.
        /// </summary>
        public bool SetWindowConfig(IUIConfigWindow window, string mandantGUID)
        {
            // An unnamed window would yield only the namespace and a dot as its key, shared by
            // every unnamed window there, so it is not saved and false is returned.
            if (string.IsNullOrEmpty(window.WpfWindow.Name))
                return false;

            string uiElementName = UIElementNameForWindow(window);
            try
            {
                UIElementConfig uiElementConfigForWindow = GetWindowConfig(window);
                if (uiElementConfigForWindow == null)
                {
                    uiElementConfigForWindow = new UIElementConfig
                    {
                        Name = uiElementName
                    };
                    // The new entry joins the list before the later steps run; if one of them
                    // throws, the catch block removes it again.
                    this.uiElements.Add(uiElementConfigForWindow);
                }

                // Runs before the DataContext is read in the last assignment, so the persisted
                // properties include the window's latest UI state.
                window.SaveUISettingsToDataContext();

                uiElementConfigForWindow.Height = window.WpfWindow.ActualHeight;
                uiElementConfigForWindow.Width = window.WpfWindow.ActualWidth;
                uiElementConfigForWindow.XPos = window.WpfWindow.Left;
                uiElementConfigForWindow.YPos = window.WpfWindow.Top;
                uiElementConfigForWindow.WindowState = window.WpfWindow.WindowState;
                uiElementConfigForWindow.PersistentData = GetPersistentDataFromDataContext(window.WpfWindow, mandantGUID);

                return true;
            }
            catch (Exception exception)
            {
                string message = string.Format("Error setting UI element {0} for mandate {1}", uiElementName, mandantGUID);
                DravaLio.DravaLio.GetLogger(typeof(Settings)).Error(message, exception);
                // On any failure the window's entry is dropped, whether it was created above or
                // already existed, and the method returns false.
                UIElementConfig uiElementConfigForWindow = GetWindowConfig(window);
                if (uiElementConfigForWindow != null)
                {
                    uiElements.Remove(uiElementConfigForWindow);
                }
            }
            return false;
        }

        /// <summary>
        /// ermittelt den namen eines UIElements innerhalb der konfiguration
        /// der Name eines UIElements ist sein "fully qualified classname".
        /// </summary>
        /// <param name="window"></param>
        /// <returns>string</returns>
        public static string UIElementNameForWindow(IUIConfigWindow window)
        {
            // Example: a window type in namespace A.B whose WPF window is named Main gives
            // A.B.Main. The class name is not part of the key, so the WPF Name must tell windows
            // of one namespace apart.
            return window.GetType().Namespace + "." + window.WpfWindow.Name;
        }

        /// <summary>
        /// Resets all windows of this config to visible position
        /// </summary>
        public void ResetWindowsPosition()
        {
            foreach (UIElementConfig element in uiElements)
            {
                element.WindowState = WindowState.Normal;

                double screenWidth = SystemParameters.PrimaryScreenWidth;
                double screenHeight = SystemParameters.PrimaryScreenHeight;

                var windowWidth = element.Width;
                var windowHeight = element.Height;

                // With a 1920 by 1080 primary screen and an 800 by 600 window, XPos becomes 560
                // and YPos 240; a window larger than the screen gets negative coordinates.
                element.XPos = screenWidth / 2 - windowWidth / 2;
                element.YPos = screenHeight / 2 - windowHeight / 2;
            }
        }

        /// <summary>
        /// liefert die PersistentDaten aus dem Datacontext des uiElements
        /// </summary>
        /// <param name="uiElement"></param>
        /// <returns>List<UIPersistentData></returns>
        private List<UIPersistentData> GetPersistentDataFromDataContext(object uiElement, string mandantGUID)
        {
            List<UIPersistentData> persistentDatas = new List<UIPersistentData>();

            // Reflection on the name DataContext lets any object be passed; one without that
            // property, or with a null DataContext, yields an empty list.
            PropertyInfo dataContextProperty = uiElement.GetType().GetProperty("DataContext");
            if (null == dataContextProperty) return persistentDatas;

            object dataContext = dataContextProperty.GetValue(uiElement, null);
            if (dataContext == null) return persistentDatas;

            // Alle als serialisierbar markierten Properties permanent speichern
            foreach (PropertyInfo property in dataContext.GetType().GetProperties())
            {
                UIConfigSerializable attribute;
                bool isSerializable = UIConfigSerializable.TryGetSerializableAttribute(property, out attribute);
                if (isSerializable)
                {
                    object propertyObject = property.GetValue(dataContext, null);
                    // Null values are not stored, so on restore such a property keeps whatever
                    // value the DataContext already has.
                    if (null != propertyObject)
                    {
                        XmlSerializer serializer = new XmlSerializer(propertyObject.GetType());
                        MemoryStream stream = new MemoryStream();
                        serializer.Serialize(stream, propertyObject);
                        // GetBuffer returns the whole internal buffer, which can be longer than
                        // the bytes written; its unused zero-byte tail decodes to '\0' characters,
                        // trimmed on the next line.
                        string objectAsString = Encoding.UTF8.GetString(stream.GetBuffer(), 0, stream.GetBuffer().Length);
                        objectAsString = objectAsString.Trim('\0');

                        var mandantGUIDStorable = string.Empty;
                        // Only properties whose attribute sets MandantSpezifisch carry the given
                        // mandantGUID; the others store an empty string.
                        if (attribute.MandantSpezifisch) mandantGUIDStorable = mandantGUID;

                        persistentDatas.Add(new UIPersistentData
                        {
                            Name = property.Name,
                            Data = objectAsString,
                            MandantGUID = mandantGUIDStorable
                        });
                    }
                }
            }

            return persistentDatas;
        }
    }
}
