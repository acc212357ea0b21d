/*
 * Collects a transaction's protocol lines: ProtocolComposer holds the list and the current
 * section, and the helper methods switch the section or append an item tagged with it. Since an
 * item copies the section current when it is added, a section must be started before its items are
 * added.
 */
using System.Collections.Generic;

namespace Belvara.Business.Transaction
{
    public enum ProtocolSectionType
    {
        Verarbeitung,
    }

    public enum ProtocolLevel
    {
        Info,
        Warnung,
        Fehler,
    }

    /// <summary>One line of a transaction's protocol.</summary>
    public class ProtocolItem
    {
        public ProtocolSectionType Section { get; set; }
        public ProtocolLevel Level { get; set; }
        public string Text { get; set; }

        public override string ToString()
        {
            // E.g. "Verarbeitung Fehler: text".
            return Section + " " + Level + ": " + Text;
        }
    }

    /// <summary>Collects the protocol of a transaction, section by section.</summary>
    public class ProtocolComposer
    {
        public ProtocolComposer()
        {
            Items = new List<ProtocolItem>();
        }

        public List<ProtocolItem> Items { get; private set; }

        /// <summary>
        /// Defaults to the first enum value, Verarbeitung.
        /// </summary>
        public ProtocolSectionType CurrentSection { get; set; }
    }

    public static class BusinessTransactionHelper
    {
        public static void ProtocolStartNewSection(ProtocolComposer protocolComposer, ProtocolSectionType sectionType)
        {
            protocolComposer.CurrentSection = sectionType;
        }

        public static void ProtocolAddProtocolItem(ProtocolComposer protocolComposer, string text, ProtocolLevel level = ProtocolLevel.Info)
        {
            // The section is copied now, so a later section change does not relabel this item.
            protocolComposer.Items.Add(new ProtocolItem { Section = protocolComposer.CurrentSection, Level = level, Text = text });
        }
    }
}
