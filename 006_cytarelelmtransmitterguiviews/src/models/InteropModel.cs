/*
 * Compares the test values reported by Distributor and Transmitter, plus a clock offset; each OK
 * property is computed on each read.
 */
using System;

namespace cytarel.elm.transmitter.gui.views.models
{
    public class InteropModel
    {
        public Tests Distributor { get; } = new Tests();

        public Tests Transmitter { get; } = new Tests();

        public TimeSpan Zeitabweichung { get; set; }

        public bool IsUmlautOK => Distributor.Umlaut == Transmitter.Umlaut;

        public bool IsAdditionOK => Distributor.Addition == Transmitter.Addition;

        public bool IsSubtraktionOK => Distributor.Subtraktion == Transmitter.Subtraktion;

        /// <summary>
        /// Only the upper bound is checked: a span of minus three hours gives TotalHours -3, which
        /// is below 1 and passes.
        /// </summary>
        public bool IsZeitabweichungOK => Zeitabweichung.TotalHours < 1;

        public class Tests
        {
            public string Umlaut { get; set; }

            public decimal Addition { get; set; }

            public decimal Subtraktion { get; set; }
        }
    }
}
