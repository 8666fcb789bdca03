/*
 * Shows the local working folder of a source control project as a tree and marks each file with
 * its status from the database, reached through the msscci wrapper. Connecting calls GetProjPath
 * and OpenProject, then RefreshTree builds the tree from disk and lays the entries of nFileList
 * over it. Each file command from the context menu runs one wrapper call, re-reads all statuses
 * with PopulateList and redraws only the selected node. Node keys are lowercased full paths, Tag
 * is 0 for folders and 1 for files, and the image index holds the node's state, which the click
 * handler reads to choose menu items. Wrapper log messages go to the host, and wrapper status
 * words either set the toolbar or pass on to the host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Diagnostics;
using System.IO;

namespace SCCSourceControl
{
    public partial class UserControlFileSCC : UserControl
    {
        /// <summary>
        /// Holds the session state every method here reads: the local path buffer lpLocalPath, the
        /// status table nFileList refilled by PopulateList, and nDirList, which PopulateTree fills
        /// with lowercased folder paths. It is public, so the host works with the same session.
        /// </summary>
        public msscciWrapper msscci = new msscciWrapper();

        public delegate void aEventHandler(string stext);
        public event aEventHandler eLogEvent;

        /// <summary>
        /// Bound to the wrapper's log event in the constructor, so wrapper messages reach the host
        /// through this control's eLogEvent.
        /// </summary>
        private void LogMessage(string logmessage)
        {
            eLogEvent(logmessage);
        }

        /// <summary>
        /// Status events carry a status word and a path. Words this control does not handle itself
        /// are passed on through eSCCstatus.
        /// </summary>
        public delegate void bEventHandler(string status,string path);
        public event aEventHandler eOpenFile;
        public event bEventHandler eSCCstatus;

        /// <summary>
        /// The tree's PathSeparator is set to the platform's directory separator. A node's FullPath
        /// is built from the root's text (the whole local path) and each child's display name, so
        /// it comes out as a real path that File.Exists and the wrapper calls can use. Both wrapper
        /// events are wired here, before any command can run.
        /// </summary>
        public UserControlFileSCC()
        {
            InitializeComponent();
            treeViewDirFile.PathSeparator = System.IO.Path.DirectorySeparatorChar.ToString();
            msscci.eLogEvent += new msscciWrapper.aEventHandler(LogMessage);
            msscci.eSCCstatus += new msscciWrapper.bEventHandler(msscciStatus);
        }

        /// <summary>
        /// Sets the context menu to match the clicked node's image index, which stands for the
        /// node's state as set by PopulateTree, addnode and SetNodeStatusImage. The node is
        /// selected on any button, because every menu handler works on SelectedNode.
        /// </summary>
        private void treeViewDirFile_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                treeViewDirFile.SelectedNode = e.Node;
                // Index 2 (document_plain.png, a file with no status bits) offers Open and Add
                // File. Index 3 adds Check Out, index 4 offers Check In and Undo Checkout, and
                // index 7 (document_warning.png, a file not on disk) offers Get File but not Open.
                switch (e.Node.ImageIndex)
                {
                    case 0:
                        openToolStripMenuItem.Visible = false;
                        toolStripSp1.Visible = false;
                        checkInToolStripMenuItem.Visible = false;
                        checkoutToolStripMenuItem.Visible = false;
                        unCheckOutToolStripMenuItem.Visible = false;
                        getFileToolStripMenuItem.Visible = false;
                        addfileToolStripMenuItem.Visible = false; 
                        // Delete File is hidden in every branch of this switch.
                        deleteFileToolStripMenuItem.Visible = false;
                        toolStripSp2.Visible = false;
                        historyToolStripMenuItem.Visible = false;
                        propertyToolStripMenuItem.Visible = true;
                        break;
                    case 1:
                        openToolStripMenuItem.Visible = false;
                        toolStripSp1.Visible = false;
                        checkInToolStripMenuItem.Visible = false;
                        checkoutToolStripMenuItem.Visible = false;
                        unCheckOutToolStripMenuItem.Visible = false;
                        getFileToolStripMenuItem.Visible = false;
                        addfileToolStripMenuItem.Visible = false;
                        deleteFileToolStripMenuItem.Visible = false;
                        toolStripSp2.Visible = false;
                        historyToolStripMenuItem.Visible = true;
                        propertyToolStripMenuItem.Visible = true;
                        break;
                    case 2:
                        openToolStripMenuItem.Visible = true;
                        toolStripSp1.Visible = true;
                        checkInToolStripMenuItem.Visible = false;
                        checkoutToolStripMenuItem.Visible = false;
                        unCheckOutToolStripMenuItem.Visible = false;
                        getFileToolStripMenuItem.Visible = false;
                        addfileToolStripMenuItem.Visible = true;
                        deleteFileToolStripMenuItem.Visible = false;
                        toolStripSp2.Visible = true;
                        historyToolStripMenuItem.Visible = true;
                        propertyToolStripMenuItem.Visible = true;
                        break;
                    case 3:
                        openToolStripMenuItem.Visible = true;
                        toolStripSp1.Visible = true;
                        checkInToolStripMenuItem.Visible = false;
                        checkoutToolStripMenuItem.Visible = true;
                        unCheckOutToolStripMenuItem.Visible = false;
                        getFileToolStripMenuItem.Visible = false;
                        addfileToolStripMenuItem.Visible = false;
                        deleteFileToolStripMenuItem.Visible = false;
                        toolStripSp2.Visible = true;
                        historyToolStripMenuItem.Visible = true;
                        propertyToolStripMenuItem.Visible = true;
                        break;
                    case 4:
                        openToolStripMenuItem.Visible = true;
                        toolStripSp1.Visible = true;
                        checkInToolStripMenuItem.Visible = true;
                        checkoutToolStripMenuItem.Visible = false;
                        unCheckOutToolStripMenuItem.Visible = true;
                        getFileToolStripMenuItem.Visible = false;
                        addfileToolStripMenuItem.Visible = false;
                        deleteFileToolStripMenuItem.Visible = false;
                        toolStripSp2.Visible = true;
                        historyToolStripMenuItem.Visible = true;
                        propertyToolStripMenuItem.Visible = true;
                        break;
                    case 5:
                        openToolStripMenuItem.Visible = true;
                        toolStripSp1.Visible = true;
                        checkInToolStripMenuItem.Visible = false;
                        checkoutToolStripMenuItem.Visible = false;
                        unCheckOutToolStripMenuItem.Visible = false;
                        getFileToolStripMenuItem.Visible = false;
                        addfileToolStripMenuItem.Visible = false;
                        deleteFileToolStripMenuItem.Visible = false;
                        toolStripSp2.Visible = false;
                        historyToolStripMenuItem.Visible = true;
                        propertyToolStripMenuItem.Visible = true;
                        break;
                    case 6:
                        openToolStripMenuItem.Visible = true;
                        toolStripSp1.Visible = true;
                        checkInToolStripMenuItem.Visible = false;
                        checkoutToolStripMenuItem.Visible = false;
                        unCheckOutToolStripMenuItem.Visible = false;
                        getFileToolStripMenuItem.Visible = false;
                        addfileToolStripMenuItem.Visible = false;
                        deleteFileToolStripMenuItem.Visible = false;
                        toolStripSp2.Visible = false;
                        historyToolStripMenuItem.Visible = true;
                        propertyToolStripMenuItem.Visible = true;
                        break;
                    case 7:
                        openToolStripMenuItem.Visible = false;
                        toolStripSp1.Visible = false;
                        checkInToolStripMenuItem.Visible = false;
                        checkoutToolStripMenuItem.Visible = false;
                        unCheckOutToolStripMenuItem.Visible = false;
                        getFileToolStripMenuItem.Visible = true;
                        addfileToolStripMenuItem.Visible = false;
                        deleteFileToolStripMenuItem.Visible = false;
                        toolStripSp2.Visible = true;
                        historyToolStripMenuItem.Visible = true;
                        propertyToolStripMenuItem.Visible = true;
                        break;
                    case 8:
                        openToolStripMenuItem.Visible = true;
                        toolStripSp1.Visible = false;
                        checkInToolStripMenuItem.Visible = false;
                        checkoutToolStripMenuItem.Visible = false;
                        unCheckOutToolStripMenuItem.Visible = false;
                        getFileToolStripMenuItem.Visible = true;
                        addfileToolStripMenuItem.Visible = false;
                        deleteFileToolStripMenuItem.Visible = false;
                        toolStripSp2.Visible = true;
                        historyToolStripMenuItem.Visible = true;
                        propertyToolStripMenuItem.Visible = true;
                        break;
                    // Index 11 (status bit 4) offers both Check Out and Get File. Indexes 8 and 12
                    // (bits 32 and 1024) offer Open and Get File.
                    case 11:
                        openToolStripMenuItem.Visible = true;
                        toolStripSp1.Visible = false;
                        checkInToolStripMenuItem.Visible = false;
                        checkoutToolStripMenuItem.Visible = true;
                        unCheckOutToolStripMenuItem.Visible = false;
                        getFileToolStripMenuItem.Visible = true;
                        addfileToolStripMenuItem.Visible = false;
                        deleteFileToolStripMenuItem.Visible = false;
                        toolStripSp2.Visible = true;
                        historyToolStripMenuItem.Visible = true;
                        propertyToolStripMenuItem.Visible = true;
                        break;
                    case 12:
                        openToolStripMenuItem.Visible = true;
                        toolStripSp1.Visible = false;
                        checkInToolStripMenuItem.Visible = false;
                        checkoutToolStripMenuItem.Visible = false;
                        unCheckOutToolStripMenuItem.Visible = false;
                        getFileToolStripMenuItem.Visible = true;
                        addfileToolStripMenuItem.Visible = false;
                        deleteFileToolStripMenuItem.Visible = false;
                        toolStripSp2.Visible = true;
                        historyToolStripMenuItem.Visible = true;
                        propertyToolStripMenuItem.Visible = true;
                        break;
                    // Covers indexes 9 and 10 and any other value, leaving only History and
                    // Properties.
                    default:
                        openToolStripMenuItem.Visible = false;
                        toolStripSp1.Visible = false;
                        checkInToolStripMenuItem.Visible = false;
                        checkoutToolStripMenuItem.Visible = false;
                        unCheckOutToolStripMenuItem.Visible = false;
                        getFileToolStripMenuItem.Visible = false;
                        addfileToolStripMenuItem.Visible = false;
                        deleteFileToolStripMenuItem.Visible = false;
                        toolStripSp2.Visible = false;
                        historyToolStripMenuItem.Visible = true;
                        propertyToolStripMenuItem.Visible = true;
                        break;
                }

                // The menu appears only on a right click, at the click point.
                // contextMenuStrip1_Opening can still cancel it.
                if(e.Button== MouseButtons.Right)
                {
                    contextMenuStrip1.Show(treeViewDirFile,e.Location);
                }
            }
            catch (Exception x)
            {
                // If anything above throws, the message and the inner exception go to the host
                // log.
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
        }

        /// <summary>
        /// The label is set around a RefreshTree call that runs to completion on the UI thread.
        /// </summary>
        private void buttonItemRefresh_Click(object sender, EventArgs e)
        {
            labelItemLoad.Text = "Loading...";
            RefreshTree();
            labelItemLoad.Text = " ";
        }

        /// <summary>
        /// Rebuilds the whole tree in three steps: the root from the local path, then what is on
        /// disk under it, then the database statuses from nFileList.
        /// </summary>
        public void RefreshTree()
        {
            try
            {
                // The local path comes from a byte buffer, so trailing NULs are trimmed and
                // forward slashes become the platform's separator to match the paths DirectoryInfo
                // reports. An empty result skips the whole refresh and leaves the tree as it was.
                string rootdir = msscci.ConvertByteArrayToString(msscci.lpLocalPath).Replace("/", System.IO.Path.DirectorySeparatorChar.ToString());
                rootdir = rootdir.Trim('\0');
                if (rootdir != "")
                {
                    // A TreeView with a node sorter places each new node in order as it is added.
                    // The sorter is removed while building, and a new one is set and Sort runs
                    // once at the end.
                    treeViewDirFile.Nodes.Clear();
                    treeViewDirFile.TreeViewNodeSorter = null;
                    // The root's key and text are the local path as given, not lowercased. It gets
                    // image 1 and Tag 0, so the sorter treats it as a folder.
                    treeViewDirFile.Nodes.Add(rootdir, rootdir, 1, 1).Tag = 0; //add node root path
                    TreeNode rootnode = treeViewDirFile.Nodes[0];
                    // nDirList is emptied before PopulateTree refills it. If the path is not on
                    // disk, it stays empty and the tree holds only the root until database entries
                    // are added below.
                    msscci.nDirList.Clear();
                    if (System.IO.Directory.Exists(rootdir))
                    {
                        //build directory/file tree
                        PopulateTree(rootdir.ToLower(), rootnode);
                    }
                    //scan sourcesafe database 
                    msscci.QueryInfo(Handle, rootdir);
                    // QueryInfo runs first, then PopulateList refills nFileList for the whole
                    // local root. Each key of nFileList is then looked up as a node key.
                    msscci.PopulateList(Handle, rootdir, 1, msscciWrapper.SCCCOMMAND.SCC_COMMAND_GET);

                    //update filetree status
                    if (msscci.nFileList != null)
                    {
                        treeViewDirFile.Nodes[0].Expand();

                        foreach (string key in msscci.nFileList.Keys)
                        {
                            fileStatus filestatus = (fileStatus)msscci.nFileList[key];
                            // Find searches the whole tree by node key. A file known to the
                            // database but absent on disk has no node, so addnode creates it, with
                            // any missing parent folders, using image 7 directly. Example: key
                            // c:\proj\lib\x.cs with no lib folder on disk adds folder node
                            // c:\proj\lib, then x.cs under it.
                            TreeNode[] tn = treeViewDirFile.Nodes.Find(key, true);
                            if (tn.Length > 0)
                            {
                                SetNodeStatusImage(tn[0], filestatus);
                            }
                            else
                            {
                                //not contain local filelist,add node and set status
                                addnode(filestatus.lpFileName.ToLower(), true);
                            }
                        }
                    }
                    // Folders (Tag 0) sort before files (Tag 1), and names are ordered within each
                    // group.
                    treeViewDirFile.TreeViewNodeSorter = new NodeSorter();
                    treeViewDirFile.Sort();
                }
            }
            catch (Exception x)
            {
                // A failure anywhere is logged and leaves the tree as far as it was built.
                eLogEvent("Error : " + x.Message + x.InnerException);
            }

        }

        /// <summary>
        /// Adds a node for spath under the node keyed by its parent directory. Missing ancestors
        /// are first added as folder nodes by recursion, which stops at the first ancestor that
        /// already has a node. Files get image 7 and Tag 1, folders image 1 and Tag 0; the key is
        /// spath and the text its last segment. Example: for c:\p\a\b\f.txt when only c:\p exists,
        /// the calls reach c:\p\a, then add a, then b, then f.txt.
        /// </summary>
        public void addnode(string spath,bool isfile)
        {
            try
            {
                string parentdir = System.IO.Path.GetDirectoryName(spath);
                TreeNode[] pn = treeViewDirFile.Nodes.Find(parentdir, true);
                if (pn.Length > 0)
                {
                    if (isfile)
                    {
                        TreeNode fn = pn[0].Nodes.Add(spath, System.IO.Path.GetFileName(spath), 7, 7);
                        fn.Tag = 1;
                    }
                    else
                    {
                        TreeNode fn = pn[0].Nodes.Add(spath, System.IO.Path.GetFileName(spath), 1, 1);
                        fn.Tag = 0;
                    }
                }
                else
                {
                    // The parent is looked up again after the recursive call, because that call
                    // has just added it.
                    addnode(parentdir.ToLower(), false);
                    TreeNode[] pn2 = treeViewDirFile.Nodes.Find(parentdir, true);
                    if (isfile)
                    {
                        TreeNode fn = pn2[0].Nodes.Add(spath, System.IO.Path.GetFileName(spath), 7, 7);
                        fn.Tag = 1;
                    }
                    else
                    {
                        TreeNode fn = pn2[0].Nodes.Add(spath, System.IO.Path.GetFileName(spath), 1, 1);
                        fn.Tag = 0;
                    }
                }
            }
            catch (Exception x)
            {
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
        }

        /// <summary>
        /// Picks the node's image from the status bits. The tests run in a fixed order and each
        /// later match overrides the earlier ones: no bits gives 2, bit 1 gives 3, bit 4 gives 11,
        /// bit 2 gives 4, bit 32 gives 8, bit 1024 gives 12. Example: nStatus 3 sets 3 then 4 and
        /// ends at 4 (document_ok.png); nStatus 37 (1+4+32) ends at 8. The selected image always
        /// matches the image, so the icon does not change when the node is selected.
        /// </summary>
        private void SetNodeStatusImage(TreeNode nodef,fileStatus fStatus)
        {
                nodef.ImageIndex = 2;
                nodef.SelectedImageIndex = 2;
                if ((fStatus.nStatus & 1) == 1)
                {
                    nodef.ImageIndex = 3;
                    nodef.SelectedImageIndex = 3;
                }

                if ((fStatus.nStatus & 4) == 4)
                {
                    nodef.ImageIndex = 11;
                    nodef.SelectedImageIndex = 11;
                }

                if ((fStatus.nStatus & 2) == 2)
                {
                    nodef.ImageIndex = 4;
                    nodef.SelectedImageIndex = 4;
                }

                if ((fStatus.nStatus & 32) == 32)
                {
                    nodef.ImageIndex = 8;
                    nodef.SelectedImageIndex = 8;
                }

                if ((fStatus.nStatus & 1024) == 1024)
                {
                    nodef.ImageIndex = 12;
                    nodef.SelectedImageIndex = 12;
                }

                // The disk check comes last, so a file missing locally always shows image 7
                // whatever its bits. The click handler then offers Get File instead of Open.
                if (!System.IO.File.Exists(nodef.FullPath))
                {
                    nodef.ImageIndex = 7;
                    nodef.SelectedImageIndex = 7;
                }
        }

        /// <summary>
        /// Comparer for TreeView.Sort. It orders by Tag (folder or file) first, then by display
        /// text.
        /// </summary>
        public class NodeSorter : IComparer
        {
            public int Compare(object x, object y)
            {
                try
                {
                    TreeNode nx = x as TreeNode;
                    TreeNode ny = y as TreeNode;
                    // Tags are boxed ints compared with Equals. When they differ, the result is
                    // the difference of the parsed values; for example a folder (0) against a file
                    // (1) gives -1, so folders come first. Equal tags fall through to
                    // String.Compare on the node text, which is culture-sensitive.
                    if (!nx.Tag.Equals(ny.Tag))
                        return Int32.Parse(nx.Tag.ToString()) - Int32.Parse(ny.Tag.ToString());
                    else
                        return String.Compare(nx.Text, ny.Text);
                }
                catch (Exception)
                {
                    // Any exception, such as a node with no Tag, makes the comparer report x as
                    // the smaller one.
                    return -1;
                }
            }
        }

        /// <summary>
        /// Recursively adds a node for each non-hidden subdirectory and each file of dir under
        /// node. Keys are lowercased full paths and texts are the original names. Folders get image
        /// 1 and Tag 0; files get image 2 (document_plain.png) and Tag 1, which SetNodeStatusImage
        /// later refines. Only directories are checked for the Hidden attribute, so hidden files
        /// are still listed.
        /// </summary>
        public void PopulateTree(string dir, TreeNode node)
        {
            try
            {
                System.IO.DirectoryInfo drInfo = new System.IO.DirectoryInfo(dir);
                foreach (System.IO.DirectoryInfo subDir in drInfo.GetDirectories())
                {
                    System.IO.FileAttributes attr = System.IO.File.GetAttributes(subDir.FullName);
                    if ((attr & System.IO.FileAttributes.Hidden) != System.IO.FileAttributes.Hidden)
                    {
                        TreeNode subNode = node.Nodes.Add(subDir.FullName.ToLower(), subDir.Name, 1, 1);
                        subNode.Tag = 0;
                        // A folder's subtree is built before its path is added to nDirList, so
                        // deeper folders appear there ahead of their parents. ShowHistory reads
                        // nDirList to tell folders from files.
                        PopulateTree(subDir.FullName.ToLower(), subNode);
                        msscci.nDirList.Add(subDir.FullName.ToLower());
                    }
                }
                foreach (System.IO.FileInfo fInfo in drInfo.GetFiles())
                {
                    TreeNode fileNode = node.Nodes.Add(fInfo.FullName.ToLower(), fInfo.Name, 2, 2);
                    fileNode.Tag = 1;
                }
            }
            catch (Exception x)
            {
                // Each call catches its own errors. A failure in one directory, such as denied
                // access, stops that directory's remaining entries, while the caller's loop goes
                // on with the sibling folders.
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
        }

        private void UserControlFileSCC_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the wrapper's status words by setting the toolbar to a fixed state. INITPASS,
        /// OPENFAIL and CLOSEPROJ leave only Connect, Run and Setup enabled; OPENPASS enables all
        /// seven; INITFAIL disables all seven. INITPASS and INITFAIL also clear the tree. Configure
        /// Source Control is never changed here.
        /// </summary>
        private void msscciStatus(string status,string path)
        {
            try
            {
                switch (status)
                {
                    case "INITPASS":
                        buttonItemConnect.Enabled = true;
                        buttonItemClose.Enabled = false;
                        buttonItemRefresh.Enabled = false;
                        buttonItemGetALL.Enabled = false;
                        buttonItemOpen.Enabled = false;
                        buttonItemRunSCC.Enabled = true;
                        buttonItemSetup.Enabled = true;
                        treeViewDirFile.Nodes.Clear();
                        break;
                    case "INITFAIL":
                        buttonItemConnect.Enabled = false;
                        buttonItemClose.Enabled = false;
                        buttonItemRefresh.Enabled = false;
                        buttonItemGetALL.Enabled = false;
                        buttonItemOpen.Enabled = false;
                        buttonItemRunSCC.Enabled = false;
                        buttonItemSetup.Enabled = false;
                        treeViewDirFile.Nodes.Clear();
                        break;
                    case "OPENPASS":
                        buttonItemConnect.Enabled = true;
                        buttonItemClose.Enabled = true;
                        buttonItemRefresh.Enabled = true;
                        buttonItemGetALL.Enabled = true;
                        buttonItemOpen.Enabled = true;
                        buttonItemRunSCC.Enabled = true;
                        buttonItemSetup.Enabled = true;
                        break;
                    case "OPENFAIL":
                        buttonItemConnect.Enabled = true;
                        buttonItemClose.Enabled = false;
                        buttonItemRefresh.Enabled = false;
                        buttonItemGetALL.Enabled = false;
                        buttonItemOpen.Enabled = false;
                        buttonItemRunSCC.Enabled = true;
                        buttonItemSetup.Enabled = true;
                        break;
                    case "CLOSEPROJ":
                        buttonItemConnect.Enabled = true;
                        buttonItemClose.Enabled = false;
                        buttonItemRefresh.Enabled = false;
                        buttonItemGetALL.Enabled = false;
                        buttonItemOpen.Enabled = false;
                        buttonItemRunSCC.Enabled = true;
                        buttonItemSetup.Enabled = true;
                        break;
                    // LOADPASS and LOADFAIL are consumed with no effect, so the host never sees
                    // them. Every other word, with its path, goes to the host through eSCCstatus.
                    case "LOADPASS":
                       break;
                    case "LOADFAIL":
                        break;
                    default:
                        eSCCstatus(status, path);
                        break;
                }
            }
            catch (Exception x)
            {
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
        }

        /// <summary>
        /// Runs the source control client with the selected node's full path, or with an empty path
        /// when no node is selected.
        /// </summary>
        private void buttonItemRunSCC_Click(object sender, EventArgs e)
        {
            if(treeViewDirFile.SelectedNode!=null)
                msscci.RunScc(this.Handle, treeViewDirFile.SelectedNode.FullPath);
            else
                msscci.RunScc(this.Handle, "");
        }

        /// <summary>
        /// Passes this control's window handle to the wrapper's GetCommandOptions.
        /// </summary>
        private void buttonItemSetup_Click(object sender, EventArgs e)
        {
            msscci.GetCommandOptions(this.Handle);
        }

        /// <summary>
        /// Checks out filename, re-reads the status of every file under the local path, and redraws
        /// the selected node from filename's new status. filename is only the lookup key, and the
        /// image changed is always the selected node's, so the menu handler passes that node's
        /// lowercased FullPath. Returns true only when filename is in the refreshed list; returns
        /// false when it is missing, or after logging when anything throws.
        /// </summary>
        public bool CheckOutFile(string filename)
        {
            try
            {
                msscci.CheckOut(Handle,filename);
                string rootdir = msscci.ConvertByteArrayToString(msscci.lpLocalPath);
                msscci.PopulateList(Handle, rootdir, 1, msscciWrapper.SCCCOMMAND.SCC_COMMAND_GET);

                try
                {
                    if (msscci.nFileList.ContainsKey(filename))
                    {
                        fileStatus filestatus = (fileStatus)msscci.nFileList[filename];
                        SetNodeStatusImage(treeViewDirFile.SelectedNode,filestatus);
                    }
                    else
                        return false;
                    return true;
                }
                catch (Exception x)
                {
                    eLogEvent("Error : " + x.Message + x.InnerException);
                    return false;
                }   
            }
            catch (Exception x)
            {
                eLogEvent("Error : " + x.Message + x.InnerException);
                return false;
            }   
        }

        /// <summary>
        /// The path is lowercased because this control looks up entries in nFileList by lowercased
        /// path.
        /// </summary>
        private void checkoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeViewDirFile.SelectedNode != null)
                CheckOutFile(treeViewDirFile.SelectedNode.FullPath.ToLower()); 
        }

        /// <summary>
        /// Undo Checkout follows the same steps: the wrapper command on the selected path, a full
        /// PopulateList refresh, then the node's image from its new status. If the file is no
        /// longer in the list, the image falls back to 2 (document_plain.png).
        /// </summary>
        private void unCheckOutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (treeViewDirFile.SelectedNode != null)
                {
                    msscci.UnCheckOut(Handle, treeViewDirFile.SelectedNode.FullPath);
                    string rootdir = msscci.ConvertByteArrayToString(msscci.lpLocalPath);
                    msscci.PopulateList(Handle, rootdir, 1, msscciWrapper.SCCCOMMAND.SCC_COMMAND_GET);

                    try
                    {
                        if (msscci.nFileList.ContainsKey(treeViewDirFile.SelectedNode.FullPath.ToLower()))
                        {
                            fileStatus filestatus = (fileStatus)msscci.nFileList[treeViewDirFile.SelectedNode.FullPath.ToLower()];
                            SetNodeStatusImage(treeViewDirFile.SelectedNode,filestatus);
                        }
                        else
                        {
                            treeViewDirFile.SelectedNode.ImageIndex = 2;
                            treeViewDirFile.SelectedNode.SelectedImageIndex = 2;
                        }
                    }
                    catch (Exception x)
                    {
                        eLogEvent("Error : " + x.Message + x.InnerException);
                    }
                }
            }
            catch (Exception x)
            {
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
        }

        /// <summary>
        /// Check In follows the same steps as Undo Checkout: run the command, refresh the whole
        /// list, and redraw only the selected node, falling back to image 2.
        /// </summary>
        private void checkInToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (treeViewDirFile.SelectedNode != null)
                {
                    msscci.CheckIn(Handle, treeViewDirFile.SelectedNode.FullPath);
                    string rootdir = msscci.ConvertByteArrayToString(msscci.lpLocalPath);
                    msscci.PopulateList(Handle, rootdir, 1, msscciWrapper.SCCCOMMAND.SCC_COMMAND_GET);
                    //set image status

                    try
                    {
                        if (msscci.nFileList.ContainsKey(treeViewDirFile.SelectedNode.FullPath.ToLower()))
                        {
                            fileStatus filestatus = (fileStatus)msscci.nFileList[treeViewDirFile.SelectedNode.FullPath.ToLower()];
                            SetNodeStatusImage(treeViewDirFile.SelectedNode, filestatus);
                        }
                        else
                        {
                            treeViewDirFile.SelectedNode.ImageIndex = 2;
                            treeViewDirFile.SelectedNode.SelectedImageIndex = 2;
                        }
                    }
                    catch (Exception x)
                    {
                        eLogEvent("Error : " + x.Message + x.InnerException);
                    }
                }
            }
            catch (Exception x)
            {
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
        }

        /// <summary>
        /// Shows the history for the selected node, then refreshes its image. It uses SelectedNode
        /// without a null check, which the menu handler does for it. If filename has a status
        /// entry, the image is set through SetNodeStatusImage; otherwise a path in nDirList goes
        /// back to image 1 and any other path to image 2. Exceptions from the wrapper calls before
        /// the try reach the caller; only the image step is caught here and returns false.
        /// </summary>
        public bool ShowHistory(string filename)
        {
            msscci.QueryInfo(Handle, (treeViewDirFile.SelectedNode.FullPath));
            msscci.ShowHistory(Handle, treeViewDirFile.SelectedNode.FullPath);

            string rootdir = msscci.ConvertByteArrayToString(msscci.lpLocalPath);
            msscci.PopulateList(Handle, rootdir, 1, msscciWrapper.SCCCOMMAND.SCC_COMMAND_GET);

            try
            {
                if (msscci.nFileList.ContainsKey(filename))
                {
                    fileStatus filestatus = (fileStatus)msscci.nFileList[filename];
                    SetNodeStatusImage(treeViewDirFile.SelectedNode,filestatus);
                }
                else
                {
                    if (msscci.nDirList.Contains(filename.ToLower()))
                    {
                        treeViewDirFile.SelectedNode.ImageIndex = 1;
                        treeViewDirFile.SelectedNode.SelectedImageIndex = 1;
                    }
                    else
                    {
                        treeViewDirFile.SelectedNode.ImageIndex = 2;
                        treeViewDirFile.SelectedNode.SelectedImageIndex = 2;
                    }                        
                }
                return true;
            }
            catch (Exception x)
            {
                eLogEvent("Error : " + x.Message + x.InnerException);
                return false;
            }   

        }

        /// <summary>
        /// The outer catch also covers the wrapper exceptions that ShowHistory lets through.
        /// </summary>
        private void historyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (treeViewDirFile.SelectedNode != null)
                {
                    ShowHistory(treeViewDirFile.SelectedNode.FullPath.ToLower());
                }
            }
            catch (Exception x)
            {
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
        }

        /// <summary>
        /// QueryInfo runs before ShowProperties on the selected node's full path, as ShowHistory
        /// does before its own dialog.
        /// </summary>
        private void propertyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (treeViewDirFile.SelectedNode != null)
                {
                    msscci.QueryInfo(Handle, treeViewDirFile.SelectedNode.FullPath);
                    msscci.ShowProperties(Handle, treeViewDirFile.SelectedNode.FullPath);
                }
            }
            catch (Exception x)
            {
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
        }

        /// <summary>
        /// Starts explorer.exe with the local root as its argument.
        /// </summary>
        private void buttonItemOpen_Click(object sender, EventArgs e)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo();
                // Explorer gets the same trimmed path, in the platform's separators, that RefreshTree uses.
                psi.Arguments = msscci.ConvertByteArrayToString(msscci.lpLocalPath).Trim('\0').Replace("/", System.IO.Path.DirectorySeparatorChar.ToString());
                psi.FileName = "explorer.exe";
                Process.Start(psi);
            }
            catch (Exception x)
            {
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
        }

        /// <summary>
        /// Get File uses the same command, refresh and redraw steps. A node that showed image 7
        /// changes its image once the file exists on disk.
        /// </summary>
        private void getFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (treeViewDirFile.SelectedNode != null)
                {
                    msscci.GetFile(Handle, treeViewDirFile.SelectedNode.FullPath);
                    string rootdir = msscci.ConvertByteArrayToString(msscci.lpLocalPath);
                    msscci.PopulateList(Handle, rootdir, 1, msscciWrapper.SCCCOMMAND.SCC_COMMAND_GET);

                    try
                    {
                        if (msscci.nFileList.ContainsKey(treeViewDirFile.SelectedNode.FullPath.ToLower()))
                        {
                            fileStatus filestatus = (fileStatus)msscci.nFileList[treeViewDirFile.SelectedNode.FullPath.ToLower()];
                            SetNodeStatusImage(treeViewDirFile.SelectedNode,filestatus);
                        }
                        else
                        {
                            treeViewDirFile.SelectedNode.ImageIndex = 2;
                            treeViewDirFile.SelectedNode.SelectedImageIndex = 2;
                        }
                    }
                    catch (Exception x)
                    {
                        eLogEvent("Error : " + x.Message + x.InnerException);
                    }
                }
            }
            catch (Exception x)
            {
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
        }

        /// <summary>
        /// Add File uses the same steps. The node's image comes from the status the database now
        /// reports for the file, or falls back to 2 when the file is not listed.
        /// </summary>
        private void addfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (treeViewDirFile.SelectedNode != null)
                {
                    msscci.AddFile(Handle, treeViewDirFile.SelectedNode.FullPath);
                    string rootdir = msscci.ConvertByteArrayToString(msscci.lpLocalPath);
                    msscci.PopulateList(Handle, rootdir, 1, msscciWrapper.SCCCOMMAND.SCC_COMMAND_GET);

                    try
                    {
                        if (msscci.nFileList.ContainsKey(treeViewDirFile.SelectedNode.FullPath.ToLower()))
                        {
                            fileStatus filestatus = (fileStatus)msscci.nFileList[treeViewDirFile.SelectedNode.FullPath.ToLower()];
                            SetNodeStatusImage(treeViewDirFile.SelectedNode,filestatus);
                        }
                        else
                        {
                            treeViewDirFile.SelectedNode.ImageIndex = 2;
                            treeViewDirFile.SelectedNode.SelectedImageIndex = 2;
                        }
                    }
                    catch (Exception x)
                    {
                        eLogEvent("Error : " + x.Message + x.InnerException);
                    }
                }
            }
            catch (Exception x)
            {
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
        }

        /// <summary>
        /// Gets every file under the local root, then rebuilds the whole tree so all nodes show the
        /// new files and statuses.
        /// </summary>
        private void buttonItemGetALL_Click(object sender, EventArgs e)
        {
            try
            {
                labelItemLoad.Text = "Loading...";
                msscci.GetALL(Handle, msscci.ConvertByteArrayToString(msscci.lpLocalPath));
                //update filetree status
                RefreshTree();
                labelItemLoad.Text = " ";
            }
            catch (Exception x)
            {
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
        }

        /// <summary>
        /// Raises eOpenFile with the node's full path only when it names an existing file. Folders
        /// and files missing on disk are skipped without a message.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (treeViewDirFile.SelectedNode != null)
                {
                    try
                    {
                        if(System.IO.File.Exists(treeViewDirFile.SelectedNode.FullPath))
                            eOpenFile(treeViewDirFile.SelectedNode.FullPath);
                    }
                    catch (Exception x)
                    {
                        eLogEvent("Error : " + x.Message + x.InnerException);
                    } 
                }
            }
            catch (Exception x)
            {
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
        }

        /// <summary>
        /// Checks user, local path and project name in that order. Returns false at the first one
        /// that is empty or whitespace after conversion, and true only when all three have text.
        /// </summary>
        public bool CheckProjectInfo()
        {
            if (msscci.ConvertByteArrayToString(msscci.lpUser).Trim() == "")
            {  
                return false;
            }

            if (msscci.ConvertByteArrayToString(msscci.lpLocalPath).Trim() == "")
            {
                return false;
            }

            if (msscci.ConvertByteArrayToString(msscci.lpProjName).Trim() == "")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Connects to a project: choose it with GetProjPath, open it with OpenProject, then set
        /// the toolbar and build the tree.
        /// </summary>
        private void buttonItemConnect_Click(object sender, EventArgs e)
        {
            try
            {
                // An open project is closed first, so each connect starts a new session.
                if (msscci.openpass)
                    msscci.CloseProject();

                msscci.GetVersion();
                // The host receives SCS before the project is chosen and SCSS after it on every
                // path: success, cancel and exception.
                eSCCstatus("SCS","SCC");

                // When GetProjPath returns false, the buttons and the tree are left as they were.
                if (msscci.GetProjPath(this.Handle,true, false))
                {
                    eSCCstatus("SCSS","SCC");

                    if (msscci.OpenProject(this.Handle))  
                    {
                        // Same as the OPENPASS state except that Connect is disabled while a
                        // project is open.
                        buttonItemConnect.Enabled = false;
                        buttonItemClose.Enabled = true;
                        buttonItemRefresh.Enabled = true;
                        buttonItemGetALL.Enabled = true;
                        buttonItemOpen.Enabled = true;
                        buttonItemRunSCC.Enabled = true;
                        buttonItemSetup.Enabled = true;

                        labelItemLoad.Text = "Loading...";
                        RefreshTree();
                        labelItemLoad.Text = "";
                    }
                    else
                    {
                        // Same as the OPENFAIL state, with the tree also cleared.
                        buttonItemConnect.Enabled = true;
                        buttonItemClose.Enabled = false;
                        buttonItemRefresh.Enabled = false;
                        buttonItemGetALL.Enabled = false;
                        buttonItemOpen.Enabled = false;
                        buttonItemRunSCC.Enabled = true;
                        buttonItemSetup.Enabled = true;
                        treeViewDirFile.Nodes.Clear();
                    }
                }
                else
                {
                    eSCCstatus("SCSS","SCC");
                }
            }
            catch (Exception x)
            {
                eSCCstatus("SCSS", "SCC");
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
        }

        /// <summary>
        /// Makes no wrapper call. It asks the host for the settings through the SETTING word.
        /// </summary>
        private void buttonItemConfigureSourceControl_Click(object sender, EventArgs e)
        {
            eSCCstatus("SETTING", "SCC");
        }

        /// <summary>
        /// Lets the host switch the toolbar on or off. Enabling gives the disconnected state:
        /// Connect, Run and Setup enabled.
        /// </summary>
        public void enableSCC(bool enable)
        {
            try
            {
                if (enable)
                {
                    buttonItemConnect.Enabled = true;
                    buttonItemClose.Enabled = false;
                    buttonItemRefresh.Enabled = false;
                    buttonItemGetALL.Enabled = false;
                    buttonItemOpen.Enabled = false;
                    buttonItemRunSCC.Enabled = true;
                    buttonItemSetup.Enabled = true;
                    buttonItemConfigureSourceControl.Enabled = true;
                }
                else
                {
                    buttonItemConnect.Enabled = false;
                    buttonItemClose.Enabled = false;
                    buttonItemRefresh.Enabled = false;
                    buttonItemGetALL.Enabled = false;
                    buttonItemOpen.Enabled = false;
                    buttonItemRunSCC.Enabled = false;
                    buttonItemSetup.Enabled = false;
                    // Configure stays enabled in both branches, so settings can still be reached
                    // while the rest is off.
                    buttonItemConfigureSourceControl.Enabled = true;
                }
            }
            catch (Exception x)
            {
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
        }

        /// <summary>
        /// Closes the project and empties the tree without changing any buttons. The CLOSEPROJ case
        /// in msscciStatus sets the disconnected toolbar when the wrapper reports that word.
        /// </summary>
        private void buttonItemClose_Click(object sender, EventArgs e)
        {
            try
            {
                msscci.CloseProject();
                treeViewDirFile.Nodes.Clear();
            }
            catch (Exception x)
            {
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
        }

        /// <summary>
        /// Opening fires on the Show call in the click handler. Every folder node, including the
        /// root, carries image 1, so right-clicking a folder shows no menu.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if (treeViewDirFile.SelectedNode.ImageIndex == 1)
            {
                e.Cancel = true;
            }
        }
    
    }
}
