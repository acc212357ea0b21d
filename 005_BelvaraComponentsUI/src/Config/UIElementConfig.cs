/*
 * Holds the saved state of one window: a Name attribute that serves as its lookup key, its size,
 * position and window state, and the serialized DataContext properties. Each value is a plain
 * field behind an XML-mapped property, filled by UIConfig when a window is saved and read back or
 * recentered from there.
 */
using DravaLio;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;

namespace Belvara.Components.UI.Config
{
    /// <summary>
    /// kapselt gespeicherte UI Einstellungen eines bestimmten UIElements.
    /// </summary>
    [Serializable]
    public class UIElementConfig
    {
        /* Member Variables */
        private string name = string.Empty;
        /// <summary>
        /// Width and Height come from the window's ActualWidth and ActualHeight;
        /// ResetWindowsPosition derives XPos and YPos from them.
        /// </summary>
        private double width;
        private double height;
        private double xPos;
        private double yPos;
        private WindowState state;
        /// <summary>
        /// Starts empty rather than null; SetWindowConfig replaces the whole list on each save.
        /// </summary>
        private List<UIPersistentData> persistentData = new List<UIPersistentData>();

        /* Member Getter/Setter */
        [XmlAttribute]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [XmlElement]
        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        [XmlElement]
        public double Height
        {
            get { return height; }
            set { height = value; }
        }

        [XmlElement]
        public double XPos
        {
            get { return xPos; }
            set { xPos = value; }
        }

        [XmlElement]
        public double YPos
        {
            get { return yPos; }
            set { yPos = value; }
        }

        [XmlElement]
        public WindowState WindowState
        {
            get { return state; }
            set { state = value; }
        }

        /// <summary>
        /// permanente Daten eines UIElements
        /// </summary>
        [XmlArray]
        public List<UIPersistentData> PersistentData
        {
            get { return persistentData; }
            set { persistentData = value; }
        }
    }
}
