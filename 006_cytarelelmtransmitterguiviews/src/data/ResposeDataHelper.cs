/*
 * Turns a deserialized dialog response into a bindable status object and tracks which receivers a
 * transmission job has. DialogStatus finds the institution-specific dialog item and splits it into
 * success, processing, error and not-supported parts. It then regroups success dialog messages
 * into sections and paragraphs, filling each answer with its default value. JobStatus collects
 * ReceiverStatus entries through LoadReceiversFrom into Receivers. Receivers serializes only the
 * flat list and rebuilds a per-institution view on every read.
 */
using cytarel.elm.data;
using cytarel.elm.data.data;
using cytarel.elm.transmitter.gui.views.controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using static cytarel.elm.data.data.ElmDetail;

namespace cytarel.elm.transmitter.gui.views.data
{
    /// <summary>
    /// View state for one institution's dialog response; instances are only built through Create,
    /// so InitStatus has always run before any property is read.
    /// </summary>
    public class DialogStatus : NotifyPropertyChanged
    {
        public static DialogStatus Create(DialogType dlg)
        {
            return new DialogStatus(dlg); 
        }

        /// <summary>
        /// Starts true and changes only through SaveEnabled, which raises no change notification.
        /// </summary>
        private bool _saveEnabled = true;

        private DialogStatus(DialogType dlg)
        {
            // Dialog keeps the inner choice item, not the DialogType wrapper, so bindings see the
            // institution-specific type.
            Dialog = dlg.Item;
            InitStatus(dlg);
        }

        /// <summary>
        /// Each branch matches the runtime type of dlg.Item and casts its inner Item to that
        /// institution's success, processing and error types. An as-cast yields null when the item
        /// is a different type, so at most one of these fits for a given response. If no branch
        /// matches, Typ keeps its default value, every part stays null and DialogItems is null.
        /// </summary>
        private void InitStatus(DialogType dlg)
        {
            if (dlg.Item is UVGLAADialogType uvgLaaType)
            {
                Typ = InstitutionType.UVG;
                var success = uvgLaaType.Item as UVGLAASuccessDialogType;
                Success = success;
                Processing = uvgLaaType.Item as UVGLAAProcessingType;
                Error = uvgLaaType.Item as ErrorResponseType;
                // NotSupported is only tried when the item is neither success nor processing, so
                // TypedOperation prefers those two.
                if (Success == null && Processing == null)
                {
                    NotSupported = uvgLaaType.Item as UVGLAAMinimalResultStateType;
                }

                DialogItems = ConsolidateDialogMessages(success?.DialogMessages);
            }
            else if (dlg.Item is UVGZLAACDialogType uvgzLaaType)
            {
                Typ = InstitutionType.UVGZ;
                var success = uvgzLaaType.Item as UVGZLAACSuccessDialogType;
                Success = success;
                Processing = uvgzLaaType.Item as UVGZLAACProcessingType;
                Error = uvgzLaaType.Item as ErrorResponseType;
                if (Success == null && Processing == null)
                {
                    NotSupported = uvgzLaaType.Item as UVGZLAACMinimalResultStateType;
                }
                DialogItems = ConsolidateDialogMessages(success?.DialogMessages);
            }
            else if (dlg.Item is TaxAtSourceDialogType taxAtSource)
            {
                // Both tax-at-source element names share one dialog type, so the element name
                // decides the type: taxAtSourceDialogDE gives QST, and any other name gives
                // TaxCrossborder.
                Typ = dlg.ItemElementName == ItemChoiceType26.taxAtSourceDialogDE ? InstitutionType.QST : InstitutionType.TaxCrossborder;
                var success = taxAtSource.Item as TaxAtSourceSuccessDialogType;
                Success = success;
                Processing = taxAtSource.Item as TaxAtSourceProcessingType;
                Error = taxAtSource.Item as ErrorResponseType;
                if (Success == null && Processing == null)
                {
                    NotSupported = taxAtSource.Item as TaxAtSourceMinimalResultStateType;
                }
                DialogItems = ConsolidateDialogMessages(success?.DialogMessages);
            }
            else if (dlg.Item is TaxDialogType taxType)
            {
                Typ = InstitutionType.TAX;
                var success = taxType.Item as TaxSuccessDialogType;
                Success = success;
                Processing = taxType.Item as TaxProcessingType;
                Error = taxType.Item as ErrorResponseType;
                if (Success == null && Processing == null)
                {
                    NotSupported = taxType.Item as TaxNotSupportedType;
                }
                DialogItems = ConsolidateDialogMessages(success?.DialogMessages);
            }
            else if (dlg.Item is StatisticDialogType statisticType)
            {
                Typ = InstitutionType.Statistik;
                var success = statisticType.Item as StatisticSuccessDialogType;
                Success = success;
                Processing = statisticType.Item as StatisticProcessingType;
                Error = statisticType.Item as ErrorResponseType;
                if (Success == null && Processing == null)
                {
                    // Statistic responses cast to the general ResultStateBaseType rather than to a
                    // statistic-specific minimal state type.
                    NotSupported = statisticType.Item as ResultStateBaseType;
                }

                DialogItems = ConsolidateDialogMessages(success?.DialogMessages);
            }
            else if (dlg.Item is KTGAMCDialogType ktgType)
            {
                Typ = InstitutionType.KTG;
                var success = ktgType.Item as KTGAMCSuccessDialogType;
                Success = success;
                Processing = ktgType.Item as KTGAMCProcessingType;
                Error = ktgType.Item as ErrorResponseType;
                if (Success == null && Processing == null)
                {
                    NotSupported = ktgType.Item as KTGAMCMinimalResultStateType;
                }

                DialogItems = ConsolidateDialogMessages(success?.DialogMessages);
            }
            else if (dlg.Item is FAKCAFDialogType fakType)
            {
                Typ = InstitutionType.FAK;
                var success = fakType.Item as FAKCAFSuccessDialogType;
                Success = success;
                Processing = fakType.Item as FAKCAFProcessingType;
                Error = fakType.Item as ErrorResponseType;
                if (Success == null && Processing == null)
                {
                    NotSupported = fakType.Item as FAKCAFMinimalResultStateType;
                }

                DialogItems = ConsolidateDialogMessages(success?.DialogMessages);
            }
            else if (dlg.Item is BVGLPPDialogType bvgType)
            {
                Typ = InstitutionType.BVG;
                var success = bvgType.Item as BVGLPPSuccessDialogType;
                Success = success;
                Processing = bvgType.Item as BVGLPPProcessingType;
                Error = bvgType.Item as ErrorResponseType;
                if (Success == null && Processing == null)
                {
                    NotSupported = bvgType.Item as BVGLPPMinimalResultStateType;
                }

                DialogItems = ConsolidateDialogMessages(success?.DialogMessages);
            }
            else if (dlg.Item is AHVAVSDialogType ahvType)
            {
                Typ = InstitutionType.AHV;
                var success = ahvType.Item as AHVAVSSuccessDialogType;
                Success = success;
                Processing = ahvType.Item as AHVAVSProcessingType;
                Error = ahvType.Item as ErrorResponseType;
                if (Success == null && Processing == null)
                {
                    NotSupported = ahvType.Item as AHVAVSMinimalResultStateType;
                }

                DialogItems = ConsolidateDialogMessages(success?.DialogMessages);
            }
            // The panel opens when there is something to show but no questions to answer. For
            // example, a processing response has DialogItems null and TypedOperation set, so it
            // expands. A success response with messages does not expand. An unmatched item has
            // TypedOperation null, so it does not expand either.
            IsInsttutionExpanded = DialogItems == null && TypedOperation != null;
        }

        /// <summary>
        /// Returns null, not an empty array, for null or empty input. Each message becomes a
        /// DialogItem with one DialogSection per declared section. A message without sections gets
        /// a single section whose Section is null.
        /// </summary>
        private DialogItem[] ConsolidateDialogMessages(DialogMessageType[] messages)
        {
            if (messages == null || !messages.Any())
            {
                return null;
            }

            var dlgMessages = messages.Select(o =>
                    new DialogItem { DialogMessage = o, Sections = o.Section?.Select(s=> new DialogSection{Section = s}).ToArray() })
                .ToArray();

            foreach (var dlgMessage in dlgMessages)
            {
                if (dlgMessage?.Sections == null)
                {
                    dlgMessage.Sections = new DialogSection[1];
                    dlgMessage.Sections[0] = new DialogSection();
                    dlgMessage.Sections[0].Paragraphs = new ParagraphType[dlgMessage.DialogMessage.Paragraph.Length];
                    dlgMessage.Sections[0].Paragraphs = dlgMessage.DialogMessage.Paragraph;
                }
                // Paragraphs are reassigned here for every section, replacing whatever was set
                // above. A paragraph goes to the section whose sectionID equals its sectionIDRef.
                // For the synthetic section, Section is null, so only paragraphs with a null
                // sectionIDRef match. Example: sections A and B with paragraph refs A, A, B and
                // null give A two paragraphs and B one, and the null-ref paragraph is not placed
                // in any section.
                foreach (var dialogSection in dlgMessage.Sections)
                {
                    dialogSection.Paragraphs = dlgMessage.DialogMessage.Paragraph.Where(p => p.sectionIDRef == dialogSection.Section?.sectionID).Select(ProcessParagraph).ToArray();
                }
            }
            return dlgMessages;
        }

        /// <summary>
        /// Builds a DialogValidator over the visual root and returns its verdict on the current
        /// DialogItems. DialogItems may be null here.
        /// </summary>
        public bool ValidateDialogItems(FrameworkElement root)
        {
            var validator = new DialogValidator(root);
            return validator.Validate(DialogItems);
        }

        /// <summary>
        /// Mutates the paragraph in place and returns the same instance, so it can be used directly
        /// in the Select above.
        /// </summary>
        private ParagraphType ProcessParagraph(ParagraphType paragraph)
        {
            if (paragraph.Item is ParagraphAnswerType answerType)
            {
                HandleAnswerType(answerType.Item);
            }
            return paragraph;
        }

        /// <summary>
        /// Prefills each answer's Value from its Default. Amount, boolean, date, date-time, double
        /// and yes/no/unknown answers copy only when DefaultSpecified is true. Integer and string
        /// answers copy without checking a DefaultSpecified flag, so their Value is always replaced
        /// by Default. Items of other types are left unchanged.
        /// </summary>
        private static void HandleAnswerType(object item)
        {
            if (item is AnswerAmountType amountType && amountType.DefaultSpecified)
            {
                amountType.Value = amountType.Default;
            }
            if (item is AnswerBooleanType booleanType && booleanType.DefaultSpecified)
            {
                booleanType.Value = booleanType.Default;
            }
            if (item is AnswerDateType dateType && dateType.DefaultSpecified)
            {
                dateType.Value = dateType.Default;
            }
            if (item is AnswerDateTimeType dateTimeType && dateTimeType.DefaultSpecified)
            {
                dateTimeType.Value = dateTimeType.Default;
            }
            if (item is AnswerDoubleType dbl && dbl.DefaultSpecified)
            {
                dbl.Value = dbl.Default;
            }
            if (item is AnswerIntegerType intType)
            {
                intType.Value = intType.Default;
            }
            if (item is AnswerStringType strType)
            {
                strType.Value = strType.Default;
            }
            if (item is AnswerYesNoUnknownType yesNoUnknownType && yesNoUnknownType.DefaultSpecified)
            {
                yesNoUnknownType.Value = yesNoUnknownType.Default;
            }
        }

        public InstitutionType Typ { get; set; }
        public ErrorResponseType Error { get; set; }
        public object Dialog { get; }        
        public object Success { get; set; }
        public object Processing { get; set; }
        public object NotSupported { get; set; }
        public DialogItem[] DialogItems { get; set; }
        /// <summary>
        /// Gives the first non-null of Success, Processing and NotSupported. Error is not included,
        /// so an error-only response has a null TypedOperation.
        /// </summary>
        public object TypedOperation => Success ?? Processing ?? NotSupported;
        

        private bool _isInsttutionExpanded;

        public bool IsInsttutionExpanded
        {
            get => _isInsttutionExpanded;
            // Raises PropertyChanged on every assignment, even when the value is unchanged.
            set
            {
                _isInsttutionExpanded = value;
                RaisePropertyChanged(nameof(IsInsttutionExpanded));
            }
        }
        public bool SaveEnabled
        {
            get => _saveEnabled;
            set=> _saveEnabled = value;
        }
    }

    /// <summary>
    /// Persisted with XmlSerializer. IsOffline is computed from DeclarationId and is excluded from
    /// the XML.
    /// </summary>
    public class JobStatus
    {
        public string JobKey { get; set; }
        public string DeclarationId { get; set; }
        public bool JobFinished { get; set; }
        /// <summary>
        /// A job counts as offline when it has no DeclarationId, whether that value is null or
        /// empty.
        /// </summary>
        [XmlIgnore]public bool IsOffline => string.IsNullOrEmpty(DeclarationId);
        /// <summary>
        /// Default is the local time at construction. Deserialization overwrites it when the XML
        /// carries a value.
        /// </summary>
        public DateTime Timestamp { get; set; } = DateTime.Now;
        public Receivers Institutions { get; set; } = new Receivers();

        public List<string> Warnings { get; set; } = new List<string>();
        public List<string> Infos { get; set; } = new List<string>();

        /// <summary>
        /// Appends one ReceiverStatus per entry, in array order, without checking for duplicates.
        /// Company names come from map through the indexer, so an institutionIDRef missing from map
        /// throws KeyNotFoundException. A null or empty arr adds nothing.
        /// </summary>
        public void LoadReceiversFrom(ControlsMultiType[] arr, InstitutionType type, Dictionary<string, string> map)
        {
            if (arr == null || !arr.Any()) return;
            foreach (var o in arr)
            {
                var status = new ReceiverStatus{Typ = type, Idref = o.institutionIDRef, Companyname = map[o.institutionIDRef] }; 
                this.Institutions.ReceiverStates.Add(status);
            }
        }
    }

    /// <summary>
    /// Only ReceiverStates is serialized. Each per-type property runs Aggregate on every read and
    /// returns a new object, so edits to its Items array do not change ReceiverStates.
    /// </summary>
    public class Receivers
    {
        public List<ReceiverStatus> ReceiverStates { get; set; } = new List<ReceiverStatus>();

        [XmlIgnore]
        public AggregatedReceiver Ahv => Aggregate(InstitutionType.AHV);
        [XmlIgnore]
        public AggregatedReceiver Uvg => Aggregate(InstitutionType.UVG);
        [XmlIgnore]
        public AggregatedReceiver UvgZ => Aggregate(InstitutionType.UVGZ);
        [XmlIgnore]
        public AggregatedReceiver Fak => Aggregate(InstitutionType.FAK);
        [XmlIgnore]
        public AggregatedReceiver Bvg => Aggregate(InstitutionType.BVG);
        /// <summary>
        /// Law groups the TAX entries.
        /// </summary>
        [XmlIgnore]
        public AggregatedReceiver Law => Aggregate(InstitutionType.TAX);
        [XmlIgnore]
        public AggregatedReceiver Qst => Aggregate(InstitutionType.QST);
        [XmlIgnore]
        public AggregatedReceiver Statistik => Aggregate(InstitutionType.Statistik);
        [XmlIgnore]
        public AggregatedReceiver Ktg => Aggregate(InstitutionType.KTG);
        [XmlIgnore]
        public AggregatedReceiver TaxCrossborder => Aggregate(InstitutionType.TaxCrossborder);

        /// <summary>
        /// Filters with Where, which keeps list order, and returns an empty Items array when no
        /// entry has the type.
        /// </summary>
        private AggregatedReceiver Aggregate(InstitutionType typ)
        {
            return new AggregatedReceiver { Typ = typ, Items = ReceiverStates.Where(o => o.Typ == typ).ToArray() };
        }
    }
}
