// Stand-in for the distributor's client proxy and the distributor itself (see SwissdecConnector.cs).
using System;
using System.IO;
using System.Linq;
using cytarel.elm.data.common;
using cytarel.elm.data.data;

namespace cytarel.elm.data.proxy
{
    /// <summary>
    /// Answers every call on the spot from local files instead of sending it to the Swissdec
    /// distributor. DeclareSalary stores the request under a new job key in the distributor folder
    /// of the data-exchange folder. GetStatusFromDeclareSalary reads that request back, and the
    /// result and dialog calls give fixed success or processing answers. The declare, status,
    /// result and dialog answers are also written as response files, and GetGeneratedXmlFile(true)
    /// returns the latest one.
    /// </summary>
    public class ElmProxy
    {
        private readonly string _dataExchange;
        private readonly ElmUrl _url;
        private string _requestFile, _responseFile;

        public ElmProxy(string dataExchange, ElmUrl url)
        {
            _dataExchange = dataExchange;
            _url = url;
        }

        public bool Online { get; set; }

        /// <summary>
        /// The request file written before sending; the signed copy goes beside it.
        /// </summary>
        public string RequestFilename { get; set; }

        /// <summary>
        /// The files this proxy wrote: the request side (false) or the response side (true).
        /// </summary>
        public string GetGeneratedXmlFile(bool response) => response ? _responseFile : _requestFile;

        public DeclareSalaryResponse DeclareSalary(DeclareSalaryRequest request)
        {
            if (RequestFilename != null)
            {
                _requestFile = Path.Combine(Path.GetDirectoryName(RequestFilename),
                    Path.GetFileNameWithoutExtension(RequestFilename) + "_SIGNED.xml");
                File.WriteAllBytes(_requestFile, Helpers.SerializeToBytes(request));
            }
            if (!Online) return null;
            var jobKey = Guid.NewGuid().ToString();
            // The distributor keeps each declared job, by job key, in a folder of its own.
            Directory.CreateDirectory(JobFile(""));
            File.WriteAllBytes(JobFile(jobKey), Helpers.SerializeToBytes(request));
            return Answer("send", new DeclareSalaryResponse { JobKey = jobKey, ResponseContext = Context() });
        }

        public GetStatusFromDeclareSalaryResponse GetStatusFromDeclareSalary(GetStatusFromDeclareSalaryRequest request)
        {
            if (string.IsNullOrEmpty(request.JobKey) || !File.Exists(JobFile(request.JobKey)))
                throw new ApplicationException("unknown job " + request.JobKey);
            var job = Helpers.Deserialize<DeclareSalaryRequest>(File.ReadAllBytes(JobFile(request.JobKey)));
            var a = job.Job.Addressees;
            // The distributor works on a job over time. Here the first status call already reports
            // the job finished, and it gives every institution named in the stored request a
            // success state.
            var state = new JobStateType
            {
                AHVAVS = Accepted(a.AHVAVS), FAKCAF = Accepted(a.FAKCAF), UVGLAA = Accepted(a.UVGLAA),
                UVGZLAAC = Accepted(a.UVGZLAAC), KTGAMC = Accepted(a.KTGAMC), BVGLPP = Accepted(a.BVGLPP),
                TaxAtSource = Accepted(a.TaxAtSource), TaxCrossborder = Accepted(a.TaxCrossborder),
                Tax = a.Tax == null ? null : new[] { new TaxWorkingStateType { ItemElementName = ItemChoiceType10.Success,
                    Item = new TaxStateSuccessType { AddresseeContext = Addressee("Tax"), ResponseState = new ResponseStateType { Code = ResponseCodeType.OK } } } },
                Statistic = a.Statistic == null ? null : new WorkingStateType { ItemElementName = ItemChoiceType9.Success, Item = Success("Statistic") }
            };
            return Answer("status", new GetStatusFromDeclareSalaryResponse
            {
                ResponseContext = Context(), JobFinished = true,
                PlausibilityState = new PlausibilityStateType { Item = new PlausibleNotificationsType { JobState = state } }
            });
        }

        public GetResultFromDeclareSalaryResponse GetResultFromDeclareSalary(GetResultFromDeclareSalaryRequest request)
        {
            var ctx = Addressee(request.Domain.ItemElementName.ToString());
            object result;
            switch (request.Domain.ItemElementName)
            {
                case ItemChoiceType11.AHVAVS: result = new AHVAVSSalaryResultType { ItemElementName = ItemChoiceType14.Success, Item = new AHVAVSSuccessType { AddresseeContext = ctx } }; break;
                case ItemChoiceType11.FAKCAF: result = new FAKCAFSalaryResultType { ItemElementName = ItemChoiceType15.Success, Item = new FAKCAFSuccessType { AddresseeContext = ctx } }; break;
                case ItemChoiceType11.UVGLAA: result = new UVGLAASalaryResultType { ItemElementName = ItemChoiceType16.Success, Item = new UVGLAASuccessType { AddresseeContext = ctx } }; break;
                case ItemChoiceType11.UVGZLAAC: result = new UVGZLAACSalaryResultType { ItemElementName = ItemChoiceType17.Success, Item = new UVGZLAACSuccessType { AddresseeContext = ctx } }; break;
                case ItemChoiceType11.KTGAMC: result = new KTGAMCSalaryResultType { ItemElementName = ItemChoiceType18.Success, Item = new KTGAMCSuccessType { AddresseeContext = ctx } }; break;
                case ItemChoiceType11.BVGLPP: result = new BVGLPPSalaryResultType { ItemElementName = ItemChoiceType19.Success, Item = new BVGLPPSuccessType { AddresseeContext = ctx, ChangesConsideredUpTo = DateTime.Today } }; break;
                case ItemChoiceType11.Tax: result = new TaxSalaryResultType { ItemElementName = ItemChoiceType20.Success, Item = new TaxResultSuccessType { AddresseeContext = ctx } }; break;
                case ItemChoiceType11.TaxAtSource: result = new TaxAtSourceSalaryResultType { ItemElementName = ItemChoiceType21.Success, Item = new TaxAtSourceResultSuccessType { AddresseeContext = ctx } }; break;
                case ItemChoiceType11.TaxCrossborder: result = new TaxCrossborderSalaryResultType { ItemElementName = ItemChoiceType22.Success, Item = new TaxCrossborderResultSuccessType { AddresseeContext = ctx } }; break;
                default: result = new StatisticSalaryResultType { ItemElementName = ItemChoiceType23.Success, Item = new StatisticSuccessType { AddresseeContext = ctx } }; break;
            }
            return Answer("result", new GetResultFromDeclareSalaryResponse { ResponseContext = Context(), SalaryResult = new SalaryResultType { Item = result } });
        }

        /// <summary>
        /// The stand-in asks no questions: every dialog answers that the result is being prepared.
        /// </summary>
        public GetDialogResponse GetDialog(GetDialogRequest request) =>
            Answer("dialog", new GetDialogResponse { ResponseContext = Context(), Dialog = Processing(request.Domain) });

        public ReplyDialogResponse ReplyDialog(ReplyDialogRequest request) =>
            Answer("dialog", new ReplyDialogResponse { ResponseContext = Context(), Dialog = Processing(request.Domain) });

        public PingResponse Ping(PingRequest request) => new PingResponse { SystemDateTime = DateTime.Now };

        public CheckInteroperabilityResponse CheckInteroperability(CheckInteroperabilityRequest request) =>
            new CheckInteroperabilityResponse
            {
                AdditionResult = request.FirstOperand + request.SecondOperand,
                SubtractionResult = request.FirstOperand - request.SecondOperand,
                UmlautString = request.UmlautString?.ToLower(),
                SystemDateTime = DateTime.Now
            };

        private string JobFile(string jobKey) => Path.Combine(_dataExchange, "distributor", jobKey + (jobKey == "" ? "" : ".xml"));

        private T Answer<T>(string kind, T response)
        {
            _responseFile = Path.Combine(_dataExchange, "response_" + kind + "_" + DateTime.Now.Ticks + ".xml");
            File.WriteAllBytes(_responseFile, Helpers.SerializeToBytes(response));
            return response;
        }

        private static ResponseContextType Context() =>
            new ResponseContextType { DeclarationID = Guid.NewGuid().ToString(), ResponseID = Guid.NewGuid().ToString(), TransmissionDate = DateTime.Now };

        private static AddresseeContextType Addressee(string name) =>
            new AddresseeContextType { InstitutionName = name, RequestID = "0", ResponseID = Guid.NewGuid().ToString(), TransmissionDate = DateTime.Now };

        private static SuccessResponseType Success(string institution) => new SuccessResponseType
        {
            AddresseeContext = Addressee(institution),
            ResponseState = new ResponseStateType { Code = ResponseCodeType.OK },
            Result = new CompletionAndResultType { Credentials = new CredentialsType { Key = Guid.NewGuid().ToString("N"), Password = "result" } }
        };

        private static WorkingStateMultiType[] Accepted(ControlsMultiType[] addressees) =>
            addressees?.Select(o => new WorkingStateMultiType
            {
                institutionIDRef = o.institutionIDRef, ItemElementName = ItemChoiceType9.Success, Item = Success(o.institutionIDRef)
            }).ToArray();

        private static DialogType Processing(DomainIdentificationType domain)
        {
            var p = new { AddresseeContext = Addressee(domain.ItemElementName.ToString()), ExpectedAvailability = DateTime.Today.AddDays(1) };
            object dialog;
            switch (domain.ItemElementName)
            {
                case ItemChoiceType11.AHVAVS: dialog = new AHVAVSDialogType { Item = new AHVAVSProcessingType { AddresseeContext = p.AddresseeContext, ExpectedAvailability = p.ExpectedAvailability, ExpectedAvailabilitySpecified = true } }; break;
                case ItemChoiceType11.FAKCAF: dialog = new FAKCAFDialogType { Item = new FAKCAFProcessingType { AddresseeContext = p.AddresseeContext, ExpectedAvailability = p.ExpectedAvailability, ExpectedAvailabilitySpecified = true } }; break;
                case ItemChoiceType11.UVGLAA: dialog = new UVGLAADialogType { Item = new UVGLAAProcessingType { AddresseeContext = p.AddresseeContext, ExpectedAvailability = p.ExpectedAvailability, ExpectedAvailabilitySpecified = true } }; break;
                case ItemChoiceType11.UVGZLAAC: dialog = new UVGZLAACDialogType { Item = new UVGZLAACProcessingType { AddresseeContext = p.AddresseeContext, ExpectedAvailability = p.ExpectedAvailability, ExpectedAvailabilitySpecified = true } }; break;
                case ItemChoiceType11.KTGAMC: dialog = new KTGAMCDialogType { Item = new KTGAMCProcessingType { AddresseeContext = p.AddresseeContext, ExpectedAvailability = p.ExpectedAvailability, ExpectedAvailabilitySpecified = true } }; break;
                case ItemChoiceType11.BVGLPP: dialog = new BVGLPPDialogType { Item = new BVGLPPProcessingType { AddresseeContext = p.AddresseeContext, ExpectedAvailability = p.ExpectedAvailability, ExpectedAvailabilitySpecified = true } }; break;
                case ItemChoiceType11.Tax: dialog = new TaxDialogType { Item = new TaxProcessingType { AddresseeContext = p.AddresseeContext, ExpectedAvailability = p.ExpectedAvailability, ExpectedAvailabilitySpecified = true } }; break;
                case ItemChoiceType11.TaxAtSource:
                case ItemChoiceType11.TaxCrossborder:
                    var tas = new DialogType { Item = new TaxAtSourceDialogType { Item = new TaxAtSourceProcessingType { AddresseeContext = p.AddresseeContext, ExpectedAvailability = p.ExpectedAvailability, ExpectedAvailabilitySpecified = true } } };
                    tas.ItemElementName = domain.ItemElementName == ItemChoiceType11.TaxAtSource ? ItemChoiceType26.taxAtSourceDialogDE : ItemChoiceType26.TaxCrossborder;
                    return tas;
                default: dialog = new StatisticDialogType { Item = new StatisticProcessingType { AddresseeContext = p.AddresseeContext, ExpectedAvailability = p.ExpectedAvailability, ExpectedAvailabilitySpecified = true } }; break;
            }
            return new DialogType { Item = dialog };
        }
    }
}
