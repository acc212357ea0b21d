/*
 * Builds a JobStatus for a salary-declaration job, naming each institution the job is addressed
 * to. GetTable walks the job's eight addressee lists first. For each institutionIDRef it finds the
 * matching entry among the company's own institution identifications and builds a display name,
 * collecting these into one map. ParseJob then hands that map and each addressee list to
 * JobStatus.LoadReceiversFrom, and adds fixed-name receivers for tax and statistics. The public
 * ParseJob finally copies the job key and declaration id from the response.
 */
using System.Collections.Generic;
using cytarel.elm.data;
using cytarel.elm.data.common;
using static cytarel.elm.data.data.ElmDetail;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.common
{
    /// <summary>
    /// Holds no state: every call builds its own lookup map, so separate calls share no data.
    /// </summary>
    public static class CompanyTable
    {
        /// <summary>
        /// Reads the institutions and the job from the request without null checks, so request,
        /// SalaryDeclaration, Company and Job must all be set. The response may be null; the
        /// null-conditional then skips the whole chain, EmptyIfNull included, so JobKey and
        /// DeclarationId stay null rather than empty.
        /// </summary>
        public static JobStatus ParseJob(DeclareSalaryRequest request, DeclareSalaryResponse response)
        {
            CustomerIdentificationType institutions = request.SalaryDeclaration.Company.Institutions;
            JobType job = request.Job;
            // The map must be complete before ParseJob runs, because the receiver loading reads
            // its names from it.
            Dictionary<string, string> map = GetTable(job, institutions);
            JobStatus js = ParseJob(job, institutions, map);
            js.JobKey = response?.JobKey.EmptyIfNull();
            js.DeclarationId = response?.ResponseContext?.DeclarationID.EmptyIfNull();
            return js;
        }

        private static JobStatus ParseJob(JobType job, CustomerIdentificationType institutions, Dictionary<string, string> map)
        {
            JobStatus js = new JobStatus();

            // Each call passes one addressee list, its InstitutionType and the name map built by
            // GetTable.
            js.LoadReceiversFrom(job.Addressees.AHVAVS, InstitutionType.AHV, map);
            js.LoadReceiversFrom(job.Addressees.FAKCAF, InstitutionType.FAK, map);
            js.LoadReceiversFrom(job.Addressees.UVGLAA, InstitutionType.UVG, map);
            js.LoadReceiversFrom(job.Addressees.UVGZLAAC, InstitutionType.UVGZ, map);
            js.LoadReceiversFrom(job.Addressees.KTGAMC, InstitutionType.KTG, map);
            js.LoadReceiversFrom(job.Addressees.BVGLPP, InstitutionType.BVG, map);
            js.LoadReceiversFrom(job.Addressees.TaxAtSource, InstitutionType.QST, map);
            js.LoadReceiversFrom(job.Addressees.TaxCrossborder, InstitutionType.TaxCrossborder, map);
            // Tax and Statistic are not looked up in the map; when either addressee is non-null,
            // one receiver with a fixed resource name is added for it.
            if (job.Addressees.Tax != null)
            {
                ReceiverStatus state = new ReceiverStatus()
                    {
                        Typ = InstitutionType.TAX,
                        Companyname = Resources.Steuern
                    };
                js.Institutions.ReceiverStates.Add(state);
            }
            if (job.Addressees.Statistic != null)
            {
                ReceiverStatus state = new ReceiverStatus()
                    {
                        Typ = InstitutionType.Statistik,
                        Companyname = Resources.Statistik
                    };
                js.Institutions.ReceiverStates.Add(state);
            }
            return js;
        }

        /// <summary>
        /// All eight lists share one map keyed by institutionIDRef alone, so an id reference that
        /// appears under two types keeps the name written later in this sequence. For example, an
        /// id present in both AHVAVS and TaxAtSource ends up with whatever the TaxAtSource lookup
        /// returned.
        /// </summary>
        private static Dictionary<string, string> GetTable(JobType job, CustomerIdentificationType institutions)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();

            ProcessControlsMultiType(map, job.Addressees.AHVAVS, InstitutionType.AHV, institutions);
            ProcessControlsMultiType(map, job.Addressees.UVGLAA, InstitutionType.UVG, institutions);
            ProcessControlsMultiType(map, job.Addressees.UVGZLAAC, InstitutionType.UVGZ, institutions);
            ProcessControlsMultiType(map, job.Addressees.KTGAMC, InstitutionType.KTG, institutions);
            ProcessControlsMultiType(map, job.Addressees.BVGLPP, InstitutionType.BVG, institutions);
            ProcessControlsMultiType(map, job.Addressees.FAKCAF, InstitutionType.FAK, institutions);
            ProcessControlsMultiType(map, job.Addressees.TaxAtSource, InstitutionType.QST, institutions);
            ProcessControlsMultiType(map, job.Addressees.TaxCrossborder, InstitutionType.TaxCrossborder, institutions);

            return map;
        }

        private static void ProcessControlsMultiType(Dictionary<string, string> map, ControlsMultiType[] items, InstitutionType id, CustomerIdentificationType institutions)
        {
            // A missing addressee list adds nothing instead of throwing.
            if (items == null)
            {
                return;
            }
            foreach (ControlsMultiType item in items)
            {
                string idref = item.institutionIDRef;
                string name = GetInstitution(idref, id, institutions);
                // The indexer overwrites a duplicate id reference instead of throwing, and it
                // stores null when GetInstitution finds no match. A null institutionIDRef would
                // make it throw ArgumentNullException.
                map[idref] = name;
            }
        }

        /// <summary>
        /// Scans the company's identification list for the given type and compares institutionID to
        /// idref with ordinal string equality. AHV and FAK names are a resource prefix plus a
        /// branch number, QST and TaxCrossborder names are a canton prefix plus CantonID, and the
        /// insurance types use the insurer's company name.
        /// </summary>
        private static string GetInstitution(string idref, InstitutionType type, CustomerIdentificationType institutions)
        {
            switch (type)
            {
                case InstitutionType.AHV:
                    if (institutions.AHVAVS != null)
                    {
                        foreach (AHVAVSCustomerIdentificationType item in institutions.AHVAVS)
                        {
                            if (item.institutionID == idref)
                            {
                                // Example: an entry whose AKCCBranchNumber is 12 gives the
                                // Ausgleichskasse resource text, a space and 12; the char is
                                // concatenated as text.
                                return Resources.Ausgleichskasse + ' ' + item.AKCCBranchNumber;
                            }
                        }
                    }
                    break;
                case InstitutionType.UVG:
                    if (institutions.UVGLAA != null)
                    {
                        foreach (BaseCustomerIdentificationMultiType item in institutions.UVGLAA)
                        {
                            if (item.institutionID == idref)
                            {
                                return item.InsuranceCompanyName;
                            }
                        }
                        // Unlike the other types, a present UVGLAA list with no matching id falls
                        // back to the Suva resource name; only a null UVGLAA list yields null.
                        return Resources.Suva;
                    }
                    break;
                case InstitutionType.UVGZ:
                    if (institutions.UVGZLAAC != null)
                    {
                        foreach (BaseCustomerIdentificationMultiType item in institutions.UVGZLAAC)
                        {
                            if (item.institutionID == idref)
                            {
                                return item.InsuranceCompanyName;
                            }
                        }
                    }
                    break;
                case InstitutionType.KTG:
                    if (institutions.KTGAMC != null)
                    {
                        foreach (BaseCustomerIdentificationMultiType item in institutions.KTGAMC)
                        {
                            if (item.institutionID == idref)
                            {
                                return item.InsuranceCompanyName;
                            }
                        }
                    }
                    break;
                case InstitutionType.BVG:
                    if (institutions.BVGLPP != null)
                    {
                        foreach (BVGLPPCustomerIdentificationMultiType item in institutions.BVGLPP)
                        {
                            if (item.institutionID == idref)
                            {
                                return item.InsuranceCompanyName;
                            }
                        }
                    }
                    break;
                case InstitutionType.FAK:
                    if (institutions.FAKCAF != null)
                    {
                        foreach (FAKCAFCustomerIdentificationType item in institutions.FAKCAF)
                        {
                            if (item.institutionID == idref)
                            {
                                return Resources.Familienausgleichskasse + ' ' + item.FAKCAFBranchNumber;
                            }
                        }
                    }
                    break;
                case InstitutionType.QST:
                    if (institutions.TaxAtSource != null)
                    {
                        foreach (TaxAtSourceCustomerIdentificationType item in institutions.TaxAtSource)
                        {
                            if (item.institutionID == idref)
                            {
                                return Resources.Kanton + ' ' + item.CantonID;
                            }
                        }
                    }
                    break;
                case InstitutionType.TaxCrossborder:
                    if (institutions.TaxCrossborder != null)
                    {
                        // TaxCrossborder entries use the same element type as TaxAtSource, so both
                        // resolve to a canton name.
                        foreach (TaxAtSourceCustomerIdentificationType item in institutions.TaxCrossborder)
                        {
                            if (item.institutionID == idref)
                            {
                                return Resources.Kanton + ' ' + item.CantonID;
                            }
                        }
                    }
                    break;
            }
            // Reached for a missing list, an unmatched id, or a type with no case here, such as
            // TAX or Statistik.
            return null;
        }
    }
}
