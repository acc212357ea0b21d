/*
 * Report data source that loads bank connections for a given PkID, using the sub-ledger type
 * passed in at construction. The sorting, positioning and process-code operations inherited from
 * the report base throw NotSupportedException, so callers can use only the two lookup methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belvara.Business.Domain;
using Belvara.Components.Reporting;
using Belvara.DAL.Database;
using Belvara.DAL.DbAccess;
using Belvara.Components;

namespace Belvara.Addin.Reporting.ReportData
{
    class Bankverbindung : ReportDataBase<Business.Domain.Bankverbindung>
    {
        private DbAccess dbAccess;
        private string[] resultSetFieldListBankverbindung;
        NebenbuecherTyp nebenbuchType;

        public override ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            throw new NotSupportedException();
        }

        public override bool SetPositionByChild(IReportData reportData)
        {
            throw new NotSupportedException();
        }

        public Bankverbindung(DbAccess dbAccess, string[] resultSetFieldListPk, NebenbuecherTyp nebenbuchType)
            : base(ProcessDataCodeInterpreter.ProcessDataTable.None)
        {
            this.dbAccess = dbAccess;
            resultSetFieldListBankverbindung = resultSetFieldListPk;
            this.nebenbuchType = nebenbuchType;
        }

        public override void SetSortingBy(string sortField)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<Business.Domain.Bankverbindung> GetBankverbindungen(int PkID)
        {
            // A new finder is created on each call, and the result is ordered by IBAN ascending.
            IEnumerable<Business.Domain.Bankverbindung> BankverbindungGefiltert = DalObjectFactory.CreateBankverbindungFinder(dbAccess, nebenbuchType).FindAllByPkId(PkID).OrderBy(x => x.KontoNummerIBAN);
            return BankverbindungGefiltert;

        }

        public Business.Domain.Bankverbindung GetStandardBankverbindung(int PkID)
        {
            IEnumerable<Business.Domain.Bankverbindung> Bankverbindungen = GetBankverbindungen(PkID);
            // Takes the first entry, in IBAN order, whose PkID equals the argument, or null when
            // there is none.
            return Bankverbindungen.Where(x => x.PkID == PkID).FirstOrDefault();
        }
    }
}
