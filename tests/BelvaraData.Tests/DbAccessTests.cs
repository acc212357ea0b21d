/*
 * Opens sessions on the shared demo mandate through the DAL factory, and on a folder without a
 * mandate, where the factory returns null. It checks that an exclusive lock of one type blocks a
 * second session while another type stays free. It also checks that the previous year's mandate is
 * opened from the stored settings. The fixture's mandate is only read, and the lock test needs two
 * sessions on the same folder at once.
 */
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Filter;
using Belvara.DAL.DbAccess;
using System.IO;
using Xunit;

namespace BelvaraData.Tests
{
    /// <summary>The session as the native DAL wrapper (004) opens it: by mandate folder, with exclusive locks.</summary>
    public class DbAccessTests : IClassFixture<DemoMandantFixture>
    {
        private readonly DemoMandantFixture fixture;

        public DbAccessTests(DemoMandantFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void SessionByFolder_ExclusiveLockIsHeldByOneSessionUntilReleased()
        {
            string leer = Path.Combine(Path.GetTempPath(), "BelvaraDataTests", "KeinMandant");
            Directory.CreateDirectory(leer);
            // With no mandate in the folder there is no session. CheckIfExists finds no database
            // there, even under the demo database's name.
            Assert.Null(DbAccessFactory.TryCreateDbAccess(leer));
            Assert.False(DbAccessFactory.CheckIfExists(leer, fixture.Mandant.DatabaseName));
            Assert.True(DbAccessFactory.CheckIfExists(fixture.Mandant.MandateFolder, fixture.Mandant.DatabaseName));
            Assert.False(DbAccessFactory.CheckIfExists(fixture.Mandant.MandateFolder, "KeineSolcheDatenbank"));

            // Only the first of the two sessions is opened explicitly, and the second takes its
            // locks without that call.
            using (var erste = DbAccessFactory.TryCreateDbAccess(fixture.Mandant.MandateFolder))
            using (var zweite = DbAccessFactory.TryCreateDbAccess(fixture.Mandant.MandateFolder))
            {
                Assert.Equal(DalType.Sql, erste.DalType);
                Assert.Equal(OpenSessionResult.OpenSessionSuccessful, erste.TryOpenSessionIfNotOpen());
                Assert.True(erste.TryGetExclusiveLock((ExclusiveLockType)1));
                // A lock type held by the first session is refused to the second, while a
                // different type is granted.
                Assert.False(zweite.TryGetExclusiveLock((ExclusiveLockType)1));
                Assert.True(zweite.TryGetExclusiveLock((ExclusiveLockType)2));
                erste.ReleaseExclusiveLock((ExclusiveLockType)1);
                // After release, the same type is free for the other session.
                Assert.True(zweite.TryGetExclusiveLock((ExclusiveLockType)1));
            }
        }

        [Fact]
        public void PreviousYearsMandate_IsOpenedFromTheSettings_OrIsNullWithoutIt()
        {
            using (var dbAccess = DbAccessFactory.CreateDbAccess(fixture.Mandant))
            {
                // The settings point to the previous year's mandate, whose bookings are then read
                // through its own session.
                var einstellungen = DalObjectFactory.CreateEinstellungFinder(dbAccess).FindAll();
                using (var vorjahr = dbAccess.CreateDbAccessVorjahresMandant(einstellungen))
                {
                    Assert.Equal(2025, vorjahr.MandateConfiguration.MandateFiscalYear);
                    Assert.Equal(5, DalObjectFactory.CreateBuchungFinder(vorjahr).FindAll(new Filter()).Count);
                }
                // Empty settings leave nothing to open, and the result is null.
                Assert.Null(dbAccess.CreateDbAccessVorjahresMandant(new Einstellungen()));
            }
        }
    }
}
