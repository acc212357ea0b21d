/*
 * View model for the result of a salary declaration response. LoadNodes checks the XML root name,
 * deserializes the response and passes it to ProcessResponse. ProcessResponse builds a tree with
 * ResponseTreeNodeBuilder and publishes the tree, institution, message count, transmission date
 * and pending corrections. Input that is null or cannot be parsed goes to Reset instead, which
 * shows a one-node placeholder tree. Each property setter raises PropertyChanged only when its
 * value actually changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.data.data;
using cytarel.elm.transmitter.gui.views.common.response;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.models
{
    public class ResultsModel : NotifyPropertyChanged
    {
        private ObservableCollection<TreeNode> _rootNode;
        private DateTime? _transmissionDate;       
        private string _institution;        
        private bool _correctionsPending;
        private uint? _anzahlMeldungen;

        public ResultsModel(ElmItem item, ElmDetail detail)
        {            
            MainItem = item;
            Detail = detail;
        }              

        public ObservableCollection<TreeNode> RootNode
        {
            get => _rootNode;
            set
            {
                if (value != _rootNode)
                {
                    _rootNode = value;
                    RaisePropertyChanged(nameof(RootNode));
                }
            }
        }

        public DateTime? TransmissionDate
        {
            get => _transmissionDate;
            set
            {
                if (value != _transmissionDate) 
                {
                    _transmissionDate = value;
                    RaisePropertyChanged(nameof(TransmissionDate));
                }
            }
        }        

        public string Institution
        {
            get => _institution;
            set
            {
                if (value != _institution)
                {
                    _institution = value;
                    RaisePropertyChanged(nameof(Institution));
                }
            }
        }
        
        public bool CorrectionsPending
        {
            get => _correctionsPending;
            set
            {
                if (value != _correctionsPending)
                {
                    _correctionsPending = value;
                    RaisePropertyChanged(nameof(CorrectionsPending));
                }
            }
        }

        public uint? AnzahlMeldungen
        {
            get => _anzahlMeldungen;
            set
            {
                if (value != _anzahlMeldungen)
                {
                    _anzahlMeldungen = value;
                    RaisePropertyChanged(nameof(AnzahlMeldungen));
                }
            }
        }        
      
        public GetResultFromDeclareSalaryResponse LoadedResponse { get; private set; }
        public List<CachedTasCorrection> Corrections { get; private set; }

        /// <summary>
        /// The tree is set to a placeholder node instead of an empty collection, so the view can
        /// show why nothing is listed.
        /// </summary>
        private void Reset()
        {
            RootNode = GetEmptyTree();
            TransmissionDate = null;
            Institution = string.Empty;
            AnzahlMeldungen = null;
            CorrectionsPending = false;
            LoadedResponse = null;
            Corrections = null;
        }

        public void ProcessResponse(GetResultFromDeclareSalaryResponse result)
        {
            // LoadedResponse is set before the null check, but both failure paths call Reset,
            // which clears it again.
            LoadedResponse = result;
            if(result == null)
            {
                Reset();
                return;
            }

            ResponseTreeNodeBuilder builder = new ResponseTreeNodeBuilder();
            ResponseTreeNodeBuilder.ParsedInfo parsedData = builder.LoadNodes(result);

            if (parsedData == null)
            {
                Reset();
                return;
            }

            // A parse without a root node still shows the placeholder tree rather than an empty
            // one.
            RootNode = parsedData.Root != null ? new ObservableCollection<TreeNode> { parsedData.Root } : GetEmptyTree();
            Institution = parsedData.Institution.EmptyIfNull();
            AnzahlMeldungen = parsedData.AnzahlMeldungen;
            TransmissionDate = parsedData.TransmissionDate;
            Corrections = parsedData.Corrections;
            // This relies on the builder returning a non-null Corrections list. CorrectionsPending
            // is true as soon as the list has one entry.
            CorrectionsPending = parsedData.Corrections.Any();
        }

        public ElmItem MainItem { get; }
        public ElmDetail Detail { get; }
        /// <summary>
        /// Each flag is false when Detail is null.
        /// </summary>
        public bool IsAhv => Detail?.InstitutionTyp == ElmDetail.InstitutionType.AHV;
        public bool IsBvg => Detail?.InstitutionTyp == ElmDetail.InstitutionType.BVG;
        public bool IsQst => Detail?.InstitutionTyp == ElmDetail.InstitutionType.QST;

        public void LoadNodes(XmlDocument doc)
        {
            // The root element name must match exactly, so any other document, or a null one,
            // resets the model.
            if (doc?.DocumentElement?.Name == "GetResultFromDeclareSalaryResponse")
            {
                var result = doc.Deserialize<GetResultFromDeclareSalaryResponse>();
                ProcessResponse(result);
            }
            else
            {
                Reset();
            }                 
        }
        /// <summary>
        /// Returns a new collection on each call, so the RootNode reference comparison sees a
        /// change and raises PropertyChanged.
        /// </summary>
        private static ObservableCollection<TreeNode> GetEmptyTree()
        {
            var rootNode = new ObservableCollection<TreeNode>();
            var subNode = new TreeNode { Image = TreeNode.ItemType.Info, Text = Resources.KeinXmlFileInElmTabelleGefunden };
            rootNode.Add(subNode);
            return rootNode;
        }  
    }
}
