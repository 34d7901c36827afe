using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DeviceService;
using iTransGo.Helpers;

namespace iTransGo.Models
{
    /// <summary>
    /// A node of the selection tree, bindable for a TreeView: a data category with its size and
    /// children. Selecting a node selects everything below it; a parent is selected when all its
    /// children are.
    /// </summary>
    public abstract class DataTreeNode : INotifyPropertyChanged
    {
        public delegate void NodeChangedEventHandler(DataTreeNode node);

        public event PropertyChangedEventHandler PropertyChanged;

        bool isSelected;
        NodeChangedEventHandler onChildrenChangedInParent;

        public string NameKey { get; set; }

        public string imagesource { get; set; }

        public ObservableCollection<DataTreeNode> children { get; set; }

        public long DataSize { get; set; }

        /// <summary>
        /// Every node below this one by its key; filled by the constructor that takes a manager.
        /// </summary>
        public Dictionary<string, DataTreeNode> ChildTable { get; } = new Dictionary<string, DataTreeNode>();

        public bool HasChild
        {
            get { return children != null && children.Count > 0; }
        }

        public string Name
        {
            get { return LanguageHelper.GetInstance().GetString(NameKey); }
        }

        /// <summary>
        /// Empty for a node without a size (-1).
        /// </summary>
        public string SizeText
        {
            get { return DataSize < 0 ? "" : string.Format(LanguageHelper.GetInstance().GetString("mainwindow_bytes"), DataSize); }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value) return;
                foreach (DataTreeNode child in children)
                {
                    child.IsSelected = value;
                }
                isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                onChildrenChangedInParent?.Invoke(this);
            }
        }

        protected DataTreeNode()
        {
        }

        protected DataTreeNode(string nodeNameKey, DeviceManager manager, NodeChangedEventHandler OnChildrenChangedInParent, long nodeDataSize, string pImageSource)
        {
            NameKey = nodeNameKey;
            DataSize = nodeDataSize;
            imagesource = pImageSource;
            onChildrenChangedInParent = OnChildrenChangedInParent;
            InitChildren(nodeNameKey, manager);
            foreach (DataTreeNode child in children)
            {
                ChildTable[child.NameKey] = child;
                foreach (KeyValuePair<string, DataTreeNode> below in child.ChildTable)
                {
                    ChildTable[below.Key] = below.Value;
                }
            }
        }

        /// <summary>
        /// Creates children, each given OnChildrenChanged to report its changes here.
        /// </summary>
        protected abstract void InitChildren(string nodeNameKey, DeviceManager manager);

        protected void OnChildrenChanged(DataTreeNode child)
        {
            bool all = children.All(c => c.IsSelected);
            if (all == isSelected) return;
            isSelected = all;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            onChildrenChangedInParent?.Invoke(this);
        }
    }
}
