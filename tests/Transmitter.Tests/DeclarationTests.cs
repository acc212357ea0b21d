/*
 * Tests the objects the transmitter builds from a salary declaration and from dialog answers:
 * receivers parsed from a job, identification domains, dialog state, selection parameters taken
 * from the view models, report plugin names and a number tolerance. Many checks first pass the
 * object through Helpers.SerializeToBytes and Helpers.Deserialize, so they test what storage gives
 * back. The shared Request and Questionnaire builders supply the input, and DialogExtensions reads
 * the first answer of the questionnaire.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.data.data;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.data.helper;
using cytarel.elm.transmitter.gui.views.models;
using cytarel.elm.transmitter.gui.views.tools;
using Xunit;

namespace Transmitter.Tests
{
    /// <summary>
    /// What the transmitter builds from a declaration before and after sending it.
    /// </summary>
    public class DeclarationTests
    {
        /// <summary>
        /// The AHV addressee #AK1 matches the company's AHV institution, whose branch is 12. The
        /// UVG addressee #UV9 matches none, because the company lists only #UV1. The empty
        /// Statistic element adds a third addressee.
        /// </summary>
        static DeclareSalaryRequest Request() => new DeclareSalaryRequest
        {
            Job = new JobType
            {
                Addressees = new AddresseeType
                {
                    AHVAVS = new[] { new ControlsMultiType { institutionIDRef = "#AK1" } },
                    UVGLAA = new[] { new ControlsMultiType { institutionIDRef = "#UV9" } },
                    Statistic = new EmptyType()
                }
            },
            SalaryDeclaration = new SalaryDeclarationType
            {
                Company = new CompanyType
                {
                    Institutions = new CustomerIdentificationType
                    {
                        AHVAVS = new[] { new AHVAVSCustomerIdentificationType { institutionID = "#AK1", AKCCBranchNumber = "12", AKCCCustomerNumber = "C7" } },
                        UVGLAA = new[] { new BaseCustomerIdentificationMultiType { institutionID = "#UV1", InsuranceCompanyName = "Andere" } }
                    }
                }
            }
        };

        [Fact]
        public void Parse_job_lists_one_receiver_per_addressee_with_its_name()
        {
            var status = CompanyTable.ParseJob(Request(), new DeclareSalaryResponse { JobKey = "J1", ResponseContext = new ResponseContextType { DeclarationID = "D1" } });

            var r = status.Institutions.ReceiverStates;
            // ParseJob produces one receiver per addressee, in the order AHV, UVG, Statistik.
            Assert.Equal(new[] { ElmDetail.InstitutionType.AHV, ElmDetail.InstitutionType.UVG, ElmDetail.InstitutionType.Statistik }, r.Select(o => o.Typ).ToArray());
            // The name of a matched receiver ends with the branch number of its institution, here
            // " 12".
            Assert.EndsWith(" 12", r[0].Companyname);
            // An unmatched accident insurer falls back to the Suva text.
            Assert.Equal(cytarel.elm.transmitter.gui.views.Properties.Resources.Suva, r[1].Companyname);
            // The job key and the declaration id are copied from the response, and the job counts
            // as online.
            Assert.Equal(("J1", "D1", false), (status.JobKey, status.DeclarationId, status.IsOffline));
            // The summary survives the round trip through the database.
            var back = Helpers.Deserialize<JobStatus>(Helpers.SerializeToBytes(status));
            // After storage the receiver's InstitutionId is "AK1", without the '#' the addressee
            // reference carries.
            Assert.Equal("AK1", back.Institutions.ReceiverStates[0].InstitutionId);
        }

        [Fact]
        public void Domain_is_built_from_the_stored_institutions()
        {
            // The institutions are stored and read back first, so GetDomain works on the
            // deserialized copy.
            var stored = Helpers.Deserialize<Institutions>(Helpers.SerializeToBytes(new Institutions { ElmInstitutions = Request().SalaryDeclaration.Company.Institutions }));
            var detail = new ElmDetail { InstitutionTyp = ElmDetail.InstitutionType.AHV, InstitutionId = "AK1", Key = "k", Pwd = "p" };

            var domain = DialogMessageProcessor.GetDomain(detail, stored.ElmInstitutions);

            Assert.Equal(ItemChoiceType11.AHVAVS, domain.ItemElementName);
            var ahv = Assert.IsType<AHVAVSIdentificationType>(domain.Item);
            // The key and password come from the detail, while the branch and customer numbers
            // come from the stored AHV institution whose id matches.
            Assert.Equal(("k", "p", "12", "C7"), (ahv.Key, ahv.Password, ahv.Institution.AKCCBranchNumber, ahv.Institution.AKCCCustomerNumber));
            detail.InstitutionId = "AK2";
            // For an id with no stored institution, GetDomain still returns a domain, but its Item
            // is null.
            Assert.Null(DialogMessageProcessor.GetDomain(detail, stored.ElmInstitutions).Item);
            // The tax domain needs no stored institution at all.
            detail.InstitutionTyp = ElmDetail.InstitutionType.TAX;
            Assert.IsType<TaxIdentificationType>(DialogMessageProcessor.GetDomain(detail, null).Item);
        }

        /// <summary>
        /// A successful UVG dialog with one message, story "S-1", whose single paragraph holds a
        /// string answer with a default.
        /// </summary>
        static DialogType Questionnaire() => new DialogType
        {
            Item = new UVGLAADialogType
            {
                Item = new UVGLAASuccessDialogType
                {
                    AddresseeContext = new AddresseeContextType { InstitutionName = "Suva" },
                    DialogMessages = new[]
                    {
                        new DialogMessageType
                        {
                            StoryID = "S-1", Title = "Fragen",
                            Paragraph = new[] { new ParagraphType { ID = 1, Item = new ParagraphAnswerType { Item = new AnswerStringType { Default = "ja" } } } }
                        }
                    }
                }
            }
        };

        [Fact]
        public void Questionnaire_answers_and_processing_dialog()
        {
            var dialog = Helpers.Deserialize<DialogType>(Helpers.SerializeToBytes(Questionnaire()));

            Assert.True(DialogTypeHelper.GetIsSuccess(dialog));
            // GetStoryId returns true and hands back the story id through its out parameter.
            Assert.True(DialogTypeHelper.GetStoryId(dialog, out var story));
            Assert.Equal("S-1", story);
            Assert.True(dialog.DialogHasAnswer());
            // The answers are stored on their own and read back before the next reply.
            var answers = ((UVGLAASuccessDialogType)((UVGLAADialogType)dialog.Item).Item).DialogMessages;
            Assert.Equal("S-1", Helpers.Deserialize<DialogMessageType[]>(Helpers.SerializeToBytes(answers))[0].StoryID);

            // The processing dialog carries the given date, and GetExpectedResultAvailability
            // returns it after the reply's round trip. For the original success dialog the same
            // call returns false.
            var processing = DialogTypeHelper.CreateProcessingDialog(dialog, new DateTime(2024, 5, 1));
            Assert.True(DialogTypeHelper.IsProcessing(processing));
            var reply = Helpers.Deserialize<ReplyDialogResponse>(Helpers.SerializeToBytes(new ReplyDialogResponse { Dialog = processing }));
            Assert.True(ReplyDialogResponseHelper.GetExpectedResultAvailability(reply, out var expected));
            Assert.Equal(new DateTime(2024, 5, 1), expected);
            Assert.False(ReplyDialogResponseHelper.GetExpectedResultAvailability(new ReplyDialogResponse { Dialog = dialog }, out _));
        }

        [Fact]
        public void Monthly_selection_sends_the_chosen_persons_and_cantons()
        {
            // IsGeschaeftBereich is false, so BereichId "B7" is not passed on and the parameter
            // gets "0". Tab 1 is the monthly tab, so Month 3 is kept.
            var model = new LohnmeldungenModel { Year = 2024, Month = 3, SelectedTab = 1, IsGeschaeftBereich = false, BereichId = "B7" };
            model.InstitutionsMonth.IsQst = true;
            model.Kantone[Kantone.Kanton.ZH] = true;
            model.EmaPersons = new ObservableCollection<Person> { new Person { MitarbeiterId = "1", IsSelected = true }, new Person { MitarbeiterId = "2" } };

            // Only persons with IsSelected set are sent (here "1" of "1" and "2"), and the only
            // canton flag set gives QstCantons "ZH".
            var p = model.ToSalarySelectionParameter();

            Assert.Equal((2024, 3, "0", true, false), (p.Year, p.Month, p.BereichId, p.IsQst, p.IsAhv));
            Assert.Equal(new[] { "1" }, p.EmaPersons);
            Assert.Equal("ZH", p.QstCantons.ToString());
            // The yearly tab declares the year only.
            model.SelectedTab = 0;
            Assert.Equal(0, model.ToSalarySelectionParameter().Month);
        }

        [Fact]
        public void Bvg_selection_takes_year_and_contract_from_the_calculation()
        {
            // The model's Year 2020 is ignored: year, institution, circle and area come from the
            // calculation whose Id matches BerechnungId, here b2 with 2023.
            var model = new BvgMeldungenModel
            {
                Year = 2020, BerechnungId = "b2",
                Berechnungen = new ObservableCollection<BvgBerechnung> { new BvgBerechnung { Id = "b2", Year = 2023, InstitutionId = "I", KreisId = "K", BereichId = "B" } }
            };

            var p = model.ToSalarySelectionParameter();

            Assert.Equal((2023, "I", "K", "B"), (p.Year, p.InstitutionId, p.BuchungKreis, p.BereichId));
        }

        [Fact]
        public void Each_receiver_prints_with_its_report()
        {
            Assert.Equal(ViewgenPluginName.UvgReport, ViewgenStarter.GetPluginName(ElmDetail.InstitutionType.UVG));
            Assert.Equal(ViewgenPluginName.UvgzReport, ViewgenStarter.GetPluginName(ElmDetail.InstitutionType.UVGZ));
            Assert.Equal(ViewgenPluginName.FakReport, ViewgenStarter.GetPluginName(ElmDetail.InstitutionType.FAK_ZG));
            // BVG has no report of its own here and prints with the AHV proof of insurance report.
            Assert.Equal(ViewgenPluginName.AhvProofOfInsuranceReport, ViewgenStarter.GetPluginName(ElmDetail.InstitutionType.BVG));
        }

        [Fact]
        public void Numbers_are_near_within_the_inclusive_bound()
        {
            // A difference of 0.00001 still counts as near and 0.00002 does not. Doubles 1e-9
            // apart also count as near.
            Assert.True(1.00001m.IsNear(1m));
            Assert.False(1.00002m.IsNear(1m));
            Assert.True(0.1.IsNear(0.1 + 1e-9));
        }
    }

    /// <summary>
    /// The casts assume a UVG success dialog and throw InvalidCastException for any other dialog.
    /// Only the first paragraph of the first message is read.
    /// </summary>
    static class DialogExtensions
    {
        public static bool DialogHasAnswer(this DialogType dialog) =>
            ((UVGLAASuccessDialogType)((UVGLAADialogType)dialog.Item).Item).DialogMessages[0].Paragraph[0].IsAnswerType;
    }
}
