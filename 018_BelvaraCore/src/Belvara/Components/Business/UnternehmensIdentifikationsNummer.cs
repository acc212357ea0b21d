namespace Belvara.Components.Business
{
    /// <summary>The Swiss company identification number (UID), e.g. CHE-123.456.789.</summary>
    public class UnternehmensIdentifikationsNummer
    {
        public UnternehmensIdentifikationsNummer(string uid)
        {
            UID = uid;
        }

        public string UID { get; private set; }

        public override string ToString()
        {
            return UID;
        }
    }
}
