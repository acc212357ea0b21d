/*
 * View model for a list of transmitted items and their details. It subscribes to its own
 * PropertyChanged event, so changes to SelectedObject and SelectedDetail are forwarded to the
 * ISelectedObjectChanged callback. Before forwarding, it checks that the selection belongs to the
 * current Meldungen or Details collection. It also copies the selected item into new models used
 * for a substitute declaration. LoadNodes turns a JobStatus XML document into a tree for display.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.data.data;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.data;

namespace cytarel.elm.transmitter.gui.views.models
{
    public class VerarbeitungModel : NotifyPropertyChanged
    {
        private readonly ISelectedObjectChanged _changed;
        private ObservableCollection<ElmItem> _meldungen;
        private ElmItem _selectedObject;
        private ElmDetail _selectedDetail;
        private ObservableCollection<TreeNode> _rootNode;        
        private ObservableCollection<ElmDetail> _details;

        public VerarbeitungModel(bool isBvg, ISelectedObjectChanged changed)
        {
            IsBvg = isBvg;
            // The handler runs whenever RaisePropertyChanged fires for this object, so the
            // selection setters reach the callback. Because of this, _changed must be non-null
            // before any selection is set.
            PropertyChanged += Model_PropertyChanged;
            _changed = changed;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                case nameof(SelectedObject):
                    HandleSelectedObjectChanged();
                    break;
                case nameof(SelectedDetail):
                    HandleSelectedDetailChanged();
                    break;
            }
        }

        /// <summary>
        /// A detail change is ignored unless both the item and the detail are present in their
        /// current collections.
        /// </summary>
        private void HandleSelectedDetailChanged()
        {
            if (!IsValidObjectSelected || !IsValidDetailSelected) return;
            _changed.SelectedDetailChanged(SelectedDetail);
        }

        /// <summary>
        /// Nothing is forwarded while Meldungen is null. A null selection is forwarded, which lets
        /// the receiver clear its state. A non-null item that is not in Meldungen is dropped.
        /// </summary>
        private void HandleSelectedObjectChanged()
        {
            if (Meldungen == null) return;
            if(SelectedObject != null)
            {
                if(Meldungen.IndexOf(SelectedObject) < 0)
                {
                    return;
                }
            } 
            _changed.SelectedObjectChanged(SelectedObject);
        }
     

        /// <summary>
        /// IndexOf compares with Equals, so an item counts as valid only while it is in the current
        /// collection.
        /// </summary>
        public bool IsValidObjectSelected
        {
            get
            {
                if (SelectedObject == null || Meldungen == null)
                    return false;
                return Meldungen.IndexOf(SelectedObject) >= 0;
            }
        }

        public bool IsValidDetailSelected
        {
            get
            {                
                if (SelectedDetail == null || Details == null)
                    return false;
                return Details.IndexOf(SelectedDetail) >= 0;
            }
        }

        public bool IsBvg { get; }

        public ObservableCollection<ElmItem> Meldungen
        {
            get => _meldungen;
            set
            {
                if (value != _meldungen)
                {
                    _meldungen = value;
                    RaisePropertyChanged(nameof(Meldungen));
                }
            }
        }

        public ElmItem SelectedObject
        {
            get => _selectedObject;
            set
            {
                if (value != _selectedObject)
                {
                    _selectedObject = value;
                    RaisePropertyChanged(nameof(SelectedObject));
                }
            }
        }

        public ElmDetail SelectedDetail
        {
            get => _selectedDetail;
            set
            {
                if (value != _selectedDetail)
                {
                    _selectedDetail = value;
                    RaisePropertyChanged(nameof(SelectedDetail));
                }
            }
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

        

        public ObservableCollection<ElmDetail> Details
        {
            get => _details;
            set
            {
                if (value != _details)
                {
                    _details = value;
                    RaisePropertyChanged(nameof(Details));
                }
            }
        }

        /// <summary>
        /// Requires SelectedObject to be non-null. It copies the year, six institution flags and
        /// BvgTyp, and sets Month to 0.
        /// </summary>
        public LohnmeldungenModel GetSelectionForSubstitution()
        {
            var m = SelectedObject;
            var model = new LohnmeldungenModel { Year = m.Jahr, Month = 0 };
            model.InstitutionsYear.IsAhv = m.IsAhv;
            model.InstitutionsYear.IsFak = m.IsFak;
            model.InstitutionsYear.IsKtg = m.IsKtg;
            model.InstitutionsYear.IsLaw = m.IsLaw;
            model.InstitutionsYear.IsUvg = m.IsUvg;
            model.InstitutionsYear.IsUvgZ = m.IsUvgZ;
            model.BvgTyp = m.BvgTyp;
            return model;
        }
        /// <summary>
        /// Requires SelectedObject to be non-null. It copies only the contact fields.
        /// </summary>
        public KontaktInfoModel GetKontaktInfoForSubstitution()
        {
            var m = SelectedObject;
            var model = new KontaktInfoModel { Name = m.Name, EMail = m.EMail, Mobile = m.Mobile, Phone = m.Phone };
            return model;
        }

        /// <summary>
        /// Returns a one-node tree for a JobStatus root. Any other document, or a null one, gives
        /// an empty collection with no placeholder node.
        /// </summary>
        public ObservableCollection<TreeNode> LoadNodes(XmlDocument doc)
        {
            if (doc?.DocumentElement?.Name == "JobStatus")
            {
                var status = doc.Deserialize<JobStatus>();
                return new ObservableCollection<TreeNode> { TreeNodeBuilder.LoadNodes(status)};
            }
            return new ObservableCollection<TreeNode>(); 
        }
    }
}
