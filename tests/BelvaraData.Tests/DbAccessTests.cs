using Belvara.Components;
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
            Assert.Null(DbAccessFactory.TryCreateDbAccess(leer));

            using (var erste = DbAccessFactory.TryCreateDbAccess(fixture.Mandant.MandateFolder))
            using (var zweite = DbAccessFactory.TryCreateDbAccess(fixture.Mandant.MandateFolder))
            {
                Assert.Equal(DalType.Sql, erste.DalType);
                Assert.Equal(OpenSessionResult.OpenSessionSuccessful, erste.TryOpenSessionIfNotOpen());
                Assert.True(erste.TryGetExclusiveLock((ExclusiveLockType)1));
                Assert.False(zweite.TryGetExclusiveLock((ExclusiveLockType)1));
                Assert.True(zweite.TryGetExclusiveLock((ExclusiveLockType)2));
                erste.ReleaseExclusiveLock((ExclusiveLockType)1);
                Assert.True(zweite.TryGetExclusiveLock((ExclusiveLockType)1));
            }
        }
    }
}
