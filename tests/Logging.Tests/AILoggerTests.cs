/*
 * Sends telemetry through the static logger into an in-memory channel and checks the recorded
 * events. Application and mandant information is set before tracking, and the test reads it back
 * from each event's properties. Turning telemetry off stops new events. Once the mandant
 * information is cleared, tracking a command throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DravaLio;
using DravaLio.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using Xunit;

namespace Logging.Tests
{
    public class AILoggerTests
    {
        /// <summary>Keeps what the SDK hands to its channel, so nothing leaves the machine.</summary>
        private sealed class RecordingChannel : ITelemetryChannel
        {
            /// <summary>
            /// Every item the SDK sends is kept here in order.
            /// </summary>
            public readonly List<ITelemetry> Items = new List<ITelemetry>();
            public bool? DeveloperMode { get; set; }
            public string EndpointAddress { get; set; } = "http://127.0.0.1:9/";
            public void Send(ITelemetry item) { Items.Add(item); }
            public void Flush() { }
            public void Dispose() { }
        }

        [Fact]
        public void TrackedEventsCarryApplicationAndMandantInformation()
        {
            var channel = new RecordingChannel();
            TelemetryConfiguration.Active.TelemetryChannel = channel;
            AILogger.SetApplicationInformations("Reporting", "de-CH", "1.0", Applicationmodul.Rewe, "pc-1", AIRessource.Testing, Licencetype.Normal);
            // Assigned again after SetApplicationInformations, so the recording channel is the
            // active one for the events below, whatever that call did to the active configuration.
            TelemetryConfiguration.Active.TelemetryChannel = channel;
            AILogger.SetMandantInformations(Databasetype.MSSQL, "demo", "4711");
            AILogger.EnableTelemetry(true);

            // The event name embeds the mandant id 4711, and the count of 10 appears as
            // CountOfBookings only on this open event.
            AILogger.TrackMandantOpenEvent("01.01.2024", "31.12.2024", 10, 2, 3, 4, 5);
            AILogger.TrackCommandEvent("Drucken", "Kontoblatt");
            // A command name made only of a space produces no event, which is why two events are
            // expected.
            AILogger.TrackCommandEvent(" ", "ignored");

            var events = channel.Items.OfType<EventTelemetry>().ToList();
            Assert.Equal(new[] { "MandantOpen = '4711'", "Drucken" }, events.Select(e => e.Name));
            // The module passed as Rewe is reported as Finance.
            Assert.Equal("Finance", events[0].Properties["ApplicationModul"]);
            Assert.Equal("MSSQL", events[0].Properties["DatabaseType"]);
            Assert.Equal("10", events[0].Properties["CountOfBookings"]);
            Assert.Equal("Kontoblatt", events[1].Properties["CommandArea"]);
            Assert.False(events[1].Properties.ContainsKey("CountOfBookings"));

            // With telemetry off, tracking adds nothing to the channel.
            AILogger.EnableTelemetry(false);
            AILogger.TrackCommandEvent("Drucken", "Kontoblatt");
            Assert.Equal(2, channel.Items.OfType<EventTelemetry>().Count());

            // Cleared mandant information leaves the database type undefined, which no event carries.
            AILogger.EnableTelemetry(true);
            AILogger.ClearMandantInformations();
            Assert.Throws<ArgumentOutOfRangeException>(() => AILogger.TrackCommandEvent("Drucken", "Kontoblatt"));
            // Leaves the static logger disabled for later tests in the same process.
            AILogger.EnableTelemetry(false);
        }
    }
}
