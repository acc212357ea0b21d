using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// Document header in the VHEAD table; the columns are those of HEAD.
	/// </summary>
	public class Vhead : Head
	{
		public Vhead(IDatabase pDatabase) : base(pDatabase)
		{
			m_TableName = "VHEAD";
		}
	}
}
