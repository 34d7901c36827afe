/*
 * Builds the fixed tree of data categories used for selection: a root holding a single select-all
 * node, which in turn holds twelve category nodes with their icons. One constructor forwards to
 * DataTreeNode with a DeviceManager. InitChildren, an override of DataTreeNode, fills in children
 * whose sizes are read from that manager and whose changes are reported through OnChildrenChanged.
 * The other constructor builds the same shape with no manager, sizes or callbacks. The category
 * nodes get no children, and IsCheckBoxEnabled and ImageShow are derived from NameKey and
 * imagesource.
 */
using DeviceService;
using System.Collections.ObjectModel;

namespace iTransGo.Models
{
    /// <summary>
    /// iOS<--->iOS TreeNode, add children nodes
    /// </summary>
    public class iToiDataTreeNode : DataTreeNode
    {
        /// <summary>
        /// Passes everything to the DataTreeNode constructor. nodeDataSize defaults to -1, and
        /// pImageSource defaults to an empty string, which makes ImageShow collapse the icon.
        /// </summary>
        public iToiDataTreeNode(string nodeNameKey, DeviceManager manager, DataTreeNode.NodeChangedEventHandler OnChildrenChangedInParent = null, long nodeDataSize = -1, string pImageSource = "")
            : base(nodeNameKey, manager, OnChildrenChangedInParent, nodeDataSize, pImageSource)
        {
        }

        /// <summary>
        /// Builds a tree without a DeviceManager. It sets NameKey and imagesource directly and
        /// creates children by the same switch as InitChildren, but with no manager, size or change
        /// callback, so only the key and icon are set on each node here.
        /// </summary>
        public iToiDataTreeNode(string nodeNameKey, string pImageSource = "")
        {
            this.NameKey = nodeNameKey;
            this.imagesource = pImageSource;
            // Each node starts with an empty collection. Only the root and select-all cases add to
            // it; any other key, known or not, leaves it empty.
            this.children = new ObservableCollection<DataTreeNode>();
            switch (nodeNameKey)
            {
                //root
                case "datatree_root":
                    iTransGo.Helpers.LogHelper.WriteLog("fake ios to ios datatree_root Construct!");
                    // The root has a single child, the select-all node, with no icon.
                    children.Add(new iToiDataTreeNode("datatree_selectalldata", ""));
                    break;
                //Select All Data
                case "datatree_selectalldata":
                    iTransGo.Helpers.LogHelper.WriteLog("fake ios to ios datatree_selectalldata Construct!");

                    // Adds twelve category nodes in display order: contacts, notes, calendar,
                    // bookmarks, photos, videos, music, books, apps, then messages, call history
                    // and voice notes. Each recursive call lands in one of the leaf cases below
                    // and so ends with no children.
                    children.Add(new iToiDataTreeNode("datatree_communicationdata_contacts", "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_contacts.png"));

                    children.Add(new iToiDataTreeNode("datatree_personaldata_notes", "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_note.png"));
                    children.Add(new iToiDataTreeNode("datatree_personaldata_schedules", "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_calendar.png"));
                    children.Add(new iToiDataTreeNode("datatree_personaldata_safariremarks", "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_safari.png"));

                    children.Add(new iToiDataTreeNode("datatree_mediadata_photos", "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_photo.png"));
                    children.Add(new iToiDataTreeNode("datatree_mediadata_videos", "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_video.png"));
                    children.Add(new iToiDataTreeNode("datatree_mediadata_musics", "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_music.png"));
                    children.Add(new iToiDataTreeNode("datatree_mediadata_ibooks", "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_ibooks.png"));
                    children.Add(new iToiDataTreeNode("datatree_appdata", "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_app.png"));

                    children.Add(new iToiDataTreeNode("datatree_communicationdata_messages", "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_msg.png"));
                    children.Add(new iToiDataTreeNode("datatree_communicationdata_callinghistory", "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_call.png"));
                    children.Add(new iToiDataTreeNode("datatree_personaldata_voicenotes", "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_voice.png"));
                    break;
                //Communication datas
                case "datatree_communicationdata_messages":
                    // Leaf cases only write a log line and add no children.
                    iTransGo.Helpers.LogHelper.WriteLog("fake ios to ios datatree_communicationdata_messages Construct!");
                    break;
                case "datatree_communicationdata_contacts":
                    iTransGo.Helpers.LogHelper.WriteLog("fake ios to ios datatree_communicationdata_contacts Construct!");
                    break;
                case "datatree_communicationdata_callinghistory":
                    iTransGo.Helpers.LogHelper.WriteLog("fake ios to ios datatree_communicationdata_callinghistory Construct!");
                    break;
                //Personal datas
                case "datatree_personaldata_notes":
                    iTransGo.Helpers.LogHelper.WriteLog("fake ios to ios datatree_personaldata_notes Construct!");
                    break;
                case "datatree_personaldata_schedules":
                    iTransGo.Helpers.LogHelper.WriteLog("fake ios to ios datatree_personaldata_schedules Construct!");
                    break;
                case "datatree_personaldata_voicenotes":
                    iTransGo.Helpers.LogHelper.WriteLog("fake ios to ios datatree_personaldata_voicenotes Construct!");
                    break;
                case "datatree_personaldata_safariremarks":
                    iTransGo.Helpers.LogHelper.WriteLog("fake ios to ios datatree_personaldata_safariremarks Construct!");
                    break;
                //Media datas
                case "datatree_mediadata_photos":
                    iTransGo.Helpers.LogHelper.WriteLog("fake ios to ios datatree_mediadata_photos Construct!");
                    break;
                case "datatree_mediadata_videos":
                    iTransGo.Helpers.LogHelper.WriteLog("fake ios to ios datatree_mediadata_videos Construct!");
                    break;
                case "datatree_mediadata_musics":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_mediadata_musics Construct!");
                    break;
                // Ringtones and datatree_more are handled here, but neither list above creates
                // such a node.
                case "datatree_mediadata_ringtones":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_mediadata_ringtones Construct!");
                    break;
                case "datatree_mediadata_ibooks":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_mediadata_ibooks Construct!");
                    break;
                //Application Data
                case "datatree_appdata":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_appdata Construct!");
                    break;

                case "datatree_more":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_more Construct!");
                    break;
            }
        }
        
        /// <summary>
        /// Rebuilds this node's children for a tree backed by a DeviceManager. The structure
        /// matches the manager-less constructor, but each child gets the manager, this node's
        /// OnChildrenChanged as its parent callback, and a size read from the manager.
        /// </summary>
        protected override void InitChildren(string nodeNameKey, DeviceManager manager)
        {
            // Assigns a new collection, so calling this again drops any earlier children rather
            // than adding to them.
            this.children = new ObservableCollection<DataTreeNode>();
            switch (nodeNameKey)
            {
                //root
                case "datatree_root":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_root Construct!");
                    // The select-all node is created with no size argument, so it takes the -1
                    // default.
                    children.Add(new iToiDataTreeNode("datatree_selectalldata", manager, OnChildrenChanged));
                    break;
                //Select All Data
                case "datatree_selectalldata":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_selectalldata Construct!");

                    // Each size getter on the manager is called once per rebuild, in the order the
                    // children are added, so the device is queried for every category each time
                    // this runs.
                    children.Add(new iToiDataTreeNode("datatree_communicationdata_contacts", manager, OnChildrenChanged, manager.GetContactsSize(), "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_contacts.png"));

                    children.Add(new iToiDataTreeNode("datatree_personaldata_notes", manager, OnChildrenChanged, manager.GetNotesSize(), "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_note.png"));
                    children.Add(new iToiDataTreeNode("datatree_personaldata_schedules", manager, OnChildrenChanged, manager.GetCalendarsSize(), "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_calendar.png"));
                    children.Add(new iToiDataTreeNode("datatree_personaldata_safariremarks", manager, OnChildrenChanged, manager.GetBookmarksSize(), "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_safari.png"));

                    children.Add(new iToiDataTreeNode("datatree_mediadata_photos", manager, OnChildrenChanged, manager.GetPhotosSize(), "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_photo.png"));
                    children.Add(new iToiDataTreeNode("datatree_mediadata_videos", manager, OnChildrenChanged, manager.GetVideoSize(), "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_video.png"));
                    children.Add(new iToiDataTreeNode("datatree_mediadata_musics", manager, OnChildrenChanged, manager.GetMusicSize(), "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_music.png"));
                    children.Add(new iToiDataTreeNode("datatree_mediadata_ibooks", manager, OnChildrenChanged, manager.GetIBookSize(), "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_ibooks.png"));
                    // App data gets a queried size, yet IsCheckBoxEnabled still returns false for
                    // it.
                    children.Add(new iToiDataTreeNode("datatree_appdata", manager, OnChildrenChanged, manager.GetAppSize(), "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_app.png"));

                    // Messages, call history and voice notes get a fixed size of 0 instead of a
                    // queried one. IsCheckBoxEnabled also returns false for these three keys.
                    children.Add(new iToiDataTreeNode("datatree_communicationdata_messages", manager, OnChildrenChanged, 0, "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_msg.png"));
                    children.Add(new iToiDataTreeNode("datatree_communicationdata_callinghistory", manager, OnChildrenChanged, 0, "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_call.png"));
                    children.Add(new iToiDataTreeNode("datatree_personaldata_voicenotes", manager, OnChildrenChanged, 0, "pack://application:,,,/Peldabex Phone to Phone Transfer;Component/Assets/Images/menu_voice.png"));
                    break;
                //Communication datas
                case "datatree_communicationdata_messages":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_communicationdata_messages Construct!");
                    break;
                case "datatree_communicationdata_contacts":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_communicationdata_contacts Construct!");
                    break;
                case "datatree_communicationdata_callinghistory":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_communicationdata_callinghistory Construct!");
                    break;
                //Personal datas
                case "datatree_personaldata_notes":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_personaldata_notes Construct!");
                    break;
                case "datatree_personaldata_schedules":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_personaldata_schedules Construct!");
                    break;
                case "datatree_personaldata_voicenotes":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_personaldata_voicenotes Construct!");
                    break;
                case "datatree_personaldata_safariremarks":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_personaldata_safariremarks Construct!");
                    break;
                //Media datas
                case "datatree_mediadata_photos":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_mediadata_photos Construct!");
                    break;
                case "datatree_mediadata_videos":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_mediadata_videos Construct!");
                    break;
                case "datatree_mediadata_musics":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_mediadata_musics Construct!");
                    break;
                case "datatree_mediadata_ringtones":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_mediadata_ringtones Construct!");
                    break;

                case "datatree_mediadata_ibooks":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_mediadata_ibooks Construct!");
                    break;


                //Application Data
                case "datatree_appdata":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_appdata Construct!");
                    break;

                case "datatree_more":
                    iTransGo.Helpers.LogHelper.WriteLog("ios to ios datatree_more Construct!");
                    break;
            }
        }
        /// <summary>
        /// Returns false for five keys: app data, messages, call history, voice notes and
        /// ringtones. Every other key, including root and select-all, returns true.
        /// </summary>
        public bool IsCheckBoxEnabled
        {
            get
            {
                switch (NameKey)
                {
                    case "datatree_appdata":
                    case "datatree_communicationdata_messages":
                    case "datatree_communicationdata_callinghistory":
                    case "datatree_personaldata_voicenotes":
                    case "datatree_mediadata_ringtones":
                        return false;
                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// Returns Collapsed when imagesource is the empty string, as it is for the root and
        /// select-all nodes, and Visible otherwise.
        /// </summary>
        public System.Windows.Visibility ImageShow
        {
            get{
                // The test is against the empty string only, so a null imagesource still gives
                // Visible.
                if(imagesource==""){
                    return System.Windows.Visibility.Collapsed;
                }
                return System.Windows.Visibility.Visible;
            }
        }
    }
}
