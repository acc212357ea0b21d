/*
 * A detail row: account summary rows carry the account PkID and nest their open-item rows, while
 * item rows keep that list empty.
 */
using System.Collections.Generic;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Base;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.DebiKrediDetail
{
    public class DebiKrediDetailZeile : ZeileBase
    {
        public int PKID { get; set; }

        public List<DebiKrediDetailZeile> OffenePostenDetailZeilen { get; set; } = new List<DebiKrediDetailZeile>();
    }
}
