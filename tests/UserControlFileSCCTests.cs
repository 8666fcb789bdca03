/*
 * xUnit tests that build a UserControlFileSCC, subscribe to its events and to the wrapper's status
 * event, and load the provider library in the constructor, which Dispose undoes before deleting
 * the temporary folder tree. Each test writes files into a db folder and a local folder, drives
 * the control by invoking its private click and menu handlers through reflection, and then checks
 * tree icons, toolbar button states, logged text, raised events and file contents on disk. The
 * expected user, project and local path follow the SCCSTUB_ environment variables set for each
 * test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using SCCSourceControl;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SCCSourceControl.Tests
{
    /// <summary>
    /// Each test hosts a UserControlFileSCC as the example does, with msscciWrapper loading the
    /// stand-in provider from stubs/ on a database folder and a local folder of its own.
    /// </summary>
    public class UserControlFileSCCTests : IDisposable
    {
        /// <summary>
        /// Resolved from the test output folder four levels up, to the folder that holds stubs/bin.
        /// </summary>
        static readonly string provider = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/bin/libsccstub.so"));
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own GUID-named root
        /// with fresh db and local folders.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "scctest" + Guid.NewGuid().ToString("N"));
        readonly string db, local;
        readonly UserControlFileSCC scc = new UserControlFileSCC();
        /// <summary>
        /// log, status and opened record the control's events, while wrapperStatus records only the
        /// words raised by msscci, which lets the first test see LOADPASS then INITPASS.
        /// </summary>
        readonly List<string> log = new List<string>();
        readonly List<string> status = new List<string>();
        readonly List<string> wrapperStatus = new List<string>();
        readonly List<string> opened = new List<string>();

        public UserControlFileSCCTests()
        {
            db = Path.Combine(root, "db");
            local = Path.Combine(root, "local");
            Directory.CreateDirectory(db);
            Directory.CreateDirectory(local);
            // These are set before Initialize. The connect tests expect alice as the user and db
            // as the project name that the provider returns.
            Environment.SetEnvironmentVariable("SCCSTUB_USER", "alice");
            Environment.SetEnvironmentVariable("SCCSTUB_PROJECT", db);
            Environment.SetEnvironmentVariable("SCCSTUB_LOCALPATH", local);
            scc.eLogEvent += s => log.Add(s);
            scc.eSCCstatus += (s, p) => status.Add(s + " " + p);
            scc.eOpenFile += p => opened.Add(p);
            // Subscribed before Initialize so that the load and init statuses are captured.
            scc.msscci.eSCCstatus += (s, p) => wrapperStatus.Add(s);
            // Every test therefore starts with the provider loaded and no project open.
            scc.msscci.Initialize(provider);
        }

        public void Dispose()
        {
            // Closes any open project and unloads the library before the folders are deleted.
            scc.msscci.Uninitialize();
            scc.Dispose();
            Directory.Delete(root, true);
        }

        static void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>A file with the same text in the database and the local folder.</summary>
        string Controlled(string name)
        {
            Write(Path.Combine(db, name), name);
            Write(Path.Combine(local, name), name);
            // Returns the local copy's path, which the tests use to find its tree node.
            return Path.Combine(local, name);
        }

        static object Call(UserControlFileSCC control, string method, params object[] args)
        {
            // The handlers are private instance methods, so a handler name that doesn't match
            // makes GetMethod return null and the Invoke call throw.
            return typeof(UserControlFileSCC).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, args);
        }

        object Call(string method, params object[] args)
        {
            return Call(scc, method, args);
        }

        void Click(string handler)
        {
            // Handlers are invoked with a null sender and empty event arguments.
            Call(handler, null, EventArgs.Empty);
        }

        T Field<T>(string name)
        {
            // Reads public and non-public instance fields alike, so the designer's buttons and
            // menus can be checked.
            return (T)typeof(UserControlFileSCC).GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(scc);
        }

        bool Enabled(string button)
        {
            return Field<ButtonItem>(button).Enabled;
        }

        TreeNode Node(string path)
        {
            // Tree nodes are looked up by their lower-cased full path, searching all levels; null
            // means no node matched.
            TreeNode[] found = scc.treeViewDirFile.Nodes.Find(path.ToLower(), true);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>Selects the node of path and clicks the context menu item's handler.</summary>
        void Menu(string handler, string path)
        {
            scc.treeViewDirFile.SelectedNode = Node(path);
            Click(handler);
        }

        void RightClick(TreeNode node, MouseButtons button = MouseButtons.Right)
        {
            // Closing the menu first makes MenuShown reflect only this click.
            Field<ContextMenuStrip>("contextMenuStrip1").Close();
            // The mouse-click handler is called directly, with the chosen button at point (5, 5).
            Call("treeViewDirFile_NodeMouseClick", null, new TreeNodeMouseClickEventArgs(node, button, 1, 5, 5));
        }

        bool MenuShown
        {
            get { return Field<ContextMenuStrip>("contextMenuStrip1").Visible; }
        }

        [Fact]
        public void InitializeEnablesConnectRunAndPreferences()
        {
            Assert.Equal(new[] { "LOADPASS", "INITPASS" }, wrapperStatus);
            Assert.True(Enabled("buttonItemConnect") && Enabled("buttonItemRunSCC") && Enabled("buttonItemSetup"));
            Assert.False(Enabled("buttonItemClose") || Enabled("buttonItemRefresh") || Enabled("buttonItemGetALL") || Enabled("buttonItemOpen"));
            Assert.Empty(scc.treeViewDirFile.Nodes);
            Assert.Empty(status);
        }

        [Fact]
        public void ProviderThatDoesNotLoadTurnsTheToolbarOff()
        {
            wrapperStatus.Clear();
            Assert.False(scc.msscci.Initialize(Path.Combine(root, "missing.so")));
            Assert.Equal(new[] { "LOADFAIL", "INITFAIL" }, wrapperStatus);
            Assert.Contains(log, l => l.Contains("missing.so"));
            Assert.False(Enabled("buttonItemConnect") || Enabled("buttonItemRunSCC") || Enabled("buttonItemSetup"));
            Assert.True(Enabled("buttonItemConfigureSourceControl"));
        }

        [Fact]
        public void ConnectOpensTheProjectAndFillsTheTree()
        {
            string a = Controlled("a.txt");
            Click("buttonItemConnect_Click");
            // Connect is expected to raise SCS SCC then SCSS SCC to the host, fill the user and
            // project buffers from the variables, and make local the root node. A file with equal
            // text in both folders shows icon 3.
            Assert.Equal(new[] { "SCS SCC", "SCSS SCC" }, status);
            Assert.Equal("alice", scc.msscci.ConvertByteArrayToString(scc.msscci.lpUser));
            Assert.Equal(db, scc.msscci.ConvertByteArrayToString(scc.msscci.lpProjName));
            Assert.True(scc.msscci.openpass);
            Assert.True(Enabled("buttonItemClose") && Enabled("buttonItemRefresh") && Enabled("buttonItemGetALL") && Enabled("buttonItemOpen"));
            Assert.Equal(local, scc.treeViewDirFile.Nodes[0].Text);
            Assert.Equal(3, Node(a).ImageIndex);

            wrapperStatus.Clear();
            // Connecting again closes the open project before reopening it, as the wrapper's
            // status words show.
            Click("buttonItemConnect_Click");
            Assert.Equal(new[] { "CLOSEPROJ", "OPENPASS" }, wrapperStatus);
        }

        [Fact]
        public void ConnectToAMissingDatabaseClearsTheTree()
        {
            Controlled("a.txt");
            Click("buttonItemConnect_Click");
            // With the project pointed at a folder that doesn't exist, the second connect fails
            // and SccCall logs SCC_E_UNKNOWNPROJECT.
            Environment.SetEnvironmentVariable("SCCSTUB_PROJECT", Path.Combine(root, "nodb"));
            Click("buttonItemConnect_Click");
            Assert.False(scc.msscci.openpass);
            Assert.Empty(scc.treeViewDirFile.Nodes);
            Assert.False(Enabled("buttonItemClose") || Enabled("buttonItemRefresh") || Enabled("buttonItemGetALL") || Enabled("buttonItemOpen"));
            Assert.Contains(log, l => l.Contains("SCC_E_UNKNOWNPROJECT"));
        }

        [Fact]
        public void RefreshListsFoldersThenFilesWithTheirStatus()
        {
            string a = Controlled("a.txt");
            Write(Path.Combine(local, "z.txt"), "z");
            Write(Path.Combine(local, "b", "c.txt"), "c");
            Write(Path.Combine(local, ".hidden", "h.txt"), "h");
            Write(Path.Combine(db, "only", "deep", "x.txt"), "x");
            Click("buttonItemConnect_Click");
            // Editing the local copy after connecting is expected to make the refresh show icon 8
            // for it.
            File.WriteAllText(a, "changed");
            Click("buttonItemRefresh_Click");

            TreeNode top = scc.treeViewDirFile.Nodes[0];
            // Folders come before files, and each group is sorted by name: b, then the
            // database-only folder only, then a.txt and z.txt. .hidden is not listed, which leaves
            // four children.
            Assert.Equal(new[] { "b", "only", "a.txt", "z.txt" }, new[] { top.Nodes[0].Text, top.Nodes[1].Text, top.Nodes[2].Text, top.Nodes[3].Text });
            Assert.Equal(4, top.Nodes.Count);
            Assert.Equal(8, Node(a).ImageIndex);
            // The local-only file shows icon 2; the database-only folder deep shows icon 1 and its
            // file shows icon 7.
            Assert.Equal(2, Node(Path.Combine(local, "z.txt")).ImageIndex);
            Assert.Equal(1, Node(Path.Combine(local, "only", "deep")).ImageIndex);
            Assert.Equal(7, Node(Path.Combine(local, "only", "deep", "x.txt")).ImageIndex);
        }

        [Fact]
        public void DisconnectClosesTheProjectAndClearsTheTree()
        {
            Controlled("a.txt");
            Click("buttonItemConnect_Click");
            Click("buttonItemClose_Click");
            Assert.False(scc.msscci.openpass);
            Assert.Empty(scc.treeViewDirFile.Nodes);
            Assert.True(Enabled("buttonItemConnect"));
            Assert.False(Enabled("buttonItemClose") || Enabled("buttonItemRefresh"));
        }

        [Fact]
        public void GetFilesCopiesTheDatabaseIntoTheLocalPath()
        {
            Write(Path.Combine(db, "sub", "b.txt"), "database");
            Click("buttonItemConnect_Click");
            Click("buttonItemGetALL_Click");
            string b = Path.Combine(local, "sub", "b.txt");
            Assert.Equal("database", File.ReadAllText(b));
            // After GetALL, the fetched file exists locally and shows icon 3.
            Assert.Equal(3, Node(b).ImageIndex);
        }

        [Fact]
        public void RightClickShowsTheMenuOfTheNodesIcon()
        {
            string a = Controlled("a.txt");
            Write(Path.Combine(local, "folder", "f.txt"), "f");
            Click("buttonItemConnect_Click");
            // A left click on a file and a right click on a folder both leave the menu closed. A
            // right click on a file at icon 3 selects it and shows Checkout without Check in.
            RightClick(Node(a), MouseButtons.Left);
            Assert.False(MenuShown);
            RightClick(Node(Path.Combine(local, "folder")));
            Assert.False(MenuShown);
            RightClick(Node(a));
            Assert.True(MenuShown);
            Assert.Same(Node(a), scc.treeViewDirFile.SelectedNode);
            Assert.True(Field<ToolStripMenuItem>("checkoutToolStripMenuItem").Visible);
            Assert.False(Field<ToolStripMenuItem>("checkInToolStripMenuItem").Visible);
        }

        [Fact]
        public void MenuItemsFollowTheIcon()
        {
            string a = Controlled("a.txt");
            Click("buttonItemConnect_Click");
            // Each character of an expected string stands for the item at the same index in items:
            // its letter from OICUGAHP when visible, '-' when hidden. For example, icon 3 gives
            // "O-C---HP", so open, checkout, history and properties show.
            string[] items = { "openToolStripMenuItem", "checkInToolStripMenuItem", "checkoutToolStripMenuItem", "unCheckOutToolStripMenuItem", "getFileToolStripMenuItem", "addfileToolStripMenuItem", "historyToolStripMenuItem", "propertyToolStripMenuItem" };
            var expected = new Dictionary<int, string>
            {
                { 0, "-------P" }, { 2, "O----AHP" }, { 3, "O-C---HP" }, { 4, "OI-U--HP" }, { 5, "O-----HP" }, { 6, "O-----HP" },
                { 7, "----G-HP" }, { 8, "O---G-HP" }, { 9, "------HP" }, { 11, "O-C-G-HP" }, { 12, "O---G-HP" }
            };
            foreach (var icon in expected)
            {
                // The icon is set directly, so menu visibility is checked against the icon alone.
                Node(a).ImageIndex = icon.Key;
                RightClick(Node(a));
                string shown = "";
                for (int i = 0; i < items.Length; i++)
                    shown += Field<ToolStripMenuItem>(items[i]).Visible ? "OICUGAHP"[i] : '-';
                Assert.Equal(icon.Value, shown);
            }
        }

        [Fact]
        public void OpenHandsAnExistingFileToTheHost()
        {
            string a = Controlled("a.txt");
            Write(Path.Combine(db, "gone.txt"), "g");
            Click("buttonItemConnect_Click");
            // gone.txt exists only in the database, so opening it must raise nothing; only a
            // reaches eOpenFile.
            Menu("openToolStripMenuItem_Click", Path.Combine(local, "gone.txt"));
            Menu("openToolStripMenuItem_Click", a);
            Assert.Equal(new[] { a }, opened);
        }

        [Fact]
        public void CheckOutMarksTheFileCheckedOut()
        {
            string a = Controlled("a.txt");
            Click("buttonItemConnect_Click");
            scc.treeViewDirFile.SelectedNode = Node(a);
            // CheckOutFile takes the lower-cased path. The checkout is expected to leave a .sccout
            // file beside the database copy that holds the user name.
            Assert.True(scc.CheckOutFile(a.ToLower()));
            Assert.Equal(4, Node(a).ImageIndex);
            Assert.Equal("alice", File.ReadAllText(Path.Combine(db, "a.txt.sccout")).Trim());
        }

        [Fact]
        public void CheckInStoresTheFile()
        {
            string a = Controlled("a.txt");
            Click("buttonItemConnect_Click");
            Menu("checkoutToolStripMenuItem_Click", a);
            File.WriteAllText(a, "edited");
            Menu("checkInToolStripMenuItem_Click", a);
            // Check-in is expected to copy the edited text into the database and return the node
            // to icon 3.
            Assert.Equal("edited", File.ReadAllText(Path.Combine(db, "a.txt")));
            Assert.Equal(3, Node(a).ImageIndex);
        }

        [Fact]
        public void UndoCheckoutRestoresTheFile()
        {
            string a = Controlled("a.txt");
            Click("buttonItemConnect_Click");
            Menu("checkoutToolStripMenuItem_Click", a);
            File.WriteAllText(a, "edited");
            Menu("unCheckOutToolStripMenuItem_Click", a);
            Assert.Equal("a.txt", File.ReadAllText(a));
            // Undoing the checkout restores the database text locally and removes the .sccout
            // record.
            Assert.False(File.Exists(Path.Combine(db, "a.txt.sccout")));
            Assert.Equal(3, Node(a).ImageIndex);
        }

        [Fact]
        public void GetFileCopiesTheDatabaseVersion()
        {
            Write(Path.Combine(db, "b.txt"), "database");
            Click("buttonItemConnect_Click");
            string b = Path.Combine(local, "b.txt");
            Menu("getFileToolStripMenuItem_Click", b);
            Assert.Equal("database", File.ReadAllText(b));
            Assert.Equal(3, Node(b).ImageIndex);
        }

        [Fact]
        public void AddFilePutsAPlainFileUnderControl()
        {
            string n = Path.Combine(local, "new.txt");
            Write(n, "new");
            Click("buttonItemConnect_Click");
            // A local-only file shows icon 2 before it is added and icon 3 after.
            Assert.Equal(2, Node(n).ImageIndex);
            Menu("addfileToolStripMenuItem_Click", n);
            Assert.Equal("new", File.ReadAllText(Path.Combine(db, "new.txt")));
            Assert.Equal(3, Node(n).ImageIndex);
        }

        [Fact]
        public void ViewHistoryLogsTheProvidersHistory()
        {
            string n = Path.Combine(local, "new.txt");
            Write(n, "new");
            Write(Path.Combine(local, "dir", "d.txt"), "d");
            Click("buttonItemConnect_Click");
            Menu("addfileToolStripMenuItem_Click", n);
            Menu("historyToolStripMenuItem_Click", n);
            // The provider's history text is expected in the log.
            Assert.Contains(log, l => l.Contains("alice added"));
            Assert.Equal(3, Node(n).ImageIndex);

            scc.treeViewDirFile.SelectedNode = Node(Path.Combine(local, "dir"));
            // For a folder node, ShowHistory is expected to succeed and leave the node at icon 1.
            Assert.True(scc.ShowHistory(Path.Combine(local, "dir").ToLower()));
            Assert.Equal(1, scc.treeViewDirFile.SelectedNode.ImageIndex);
        }

        [Fact]
        public void PropertiesLogsStatusAndCheckout()
        {
            string a = Controlled("a.txt");
            Click("buttonItemConnect_Click");
            Menu("checkoutToolStripMenuItem_Click", a);
            Menu("propertyToolStripMenuItem_Click", a);
            // Properties output is expected in the log, with the status word in hex and the user
            // who holds the checkout.
            Assert.Contains(log, l => l.Contains("a.txt: status 0x3, checked out by alice"));
        }

        [Fact]
        public void RunSourceControlClientListsTheDatabase()
        {
            Controlled("a.txt");
            Click("buttonItemConnect_Click");
            Click("buttonItemRunSCC_Click");
            // The database file's full path is expected as one whole log line.
            Assert.Contains(Path.Combine(db, "a.txt"), log);
        }

        [Fact]
        public void OpenPreferencesShowsTheProvidersOptions()
        {
            Click("buttonItemConnect_Click");
            Click("buttonItemSetup_Click");
            Assert.Contains(log, l => l.Contains("SCCSTUB_USER=alice"));
        }

        [Fact]
        public void BrowseStartsExplorerWithTheLocalPath()
        {
            string bin = Path.Combine(root, "bin"), args = Path.Combine(root, "args");
            // A shell script named explorer.exe, placed first on PATH, writes its first argument
            // to args. The loop then waits up to about five seconds (50 × 100 ms) for it.
            Write(Path.Combine(bin, "explorer.exe"), "#!/bin/sh\necho \"$1\" > " + args + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "explorer.exe")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                Click("buttonItemConnect_Click");
                Click("buttonItemOpen_Click");
                for (int i = 0; i < 50 && !File.Exists(args); i++)
                    Thread.Sleep(100);
                Assert.Equal(local, File.ReadAllText(args).Trim());
            }
            finally
            {
                // PATH is restored even when the assertion fails, because it is shared by the
                // whole process.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void ConfigureAsksTheHost()
        {
            Click("buttonItemConfigureSourceControl_Click");
            // Configure raises only SETTING SCC to the host, with an empty path.
            Assert.Equal(new[] { "SETTING SCC" }, status);
        }

        [Fact]
        public void CheckProjectInfoNeedsUserPathAndProject()
        {
            // Before connecting, the buffers are empty and the check fails. After connecting it
            // passes, and clearing lpProjName alone makes it fail again.
            Assert.False(scc.CheckProjectInfo());
            Click("buttonItemConnect_Click");
            Assert.True(scc.CheckProjectInfo());
            Array.Clear(scc.msscci.lpProjName, 0, scc.msscci.lpProjName.Length);
            Assert.False(scc.CheckProjectInfo());
        }

        [Fact]
        public void EnableSCCTogglesTheToolbarButKeepsConfigure()
        {
            scc.enableSCC(false);
            Assert.False(Enabled("buttonItemConnect") || Enabled("buttonItemRunSCC") || Enabled("buttonItemSetup"));
            Assert.True(Enabled("buttonItemConfigureSourceControl"));
            scc.enableSCC(true);
            Assert.True(Enabled("buttonItemConnect") && Enabled("buttonItemRunSCC") && Enabled("buttonItemSetup"));
            Assert.False(Enabled("buttonItemClose"));
        }

        [Fact]
        public void StatusesToggleTheToolbarOrReachTheHost()
        {
            // Initialize logged the provider's name that SccInitialize returned.
            Assert.Contains("Provider : SCC stand-in", log);
            // msscciStatus is called directly: OPENPASS enables Close and CLOSEPROJ disables it.
            // LOADFAIL is handled without reaching the host, while the unknown word OTHER is
            // passed on to eSCCstatus with its path.
            Call("msscciStatus", "OPENPASS", "p");
            Assert.True(Enabled("buttonItemClose"));
            Call("msscciStatus", "CLOSEPROJ", "p");
            Assert.False(Enabled("buttonItemClose"));
            Call("msscciStatus", "LOADFAIL", "p");
            Call("msscciStatus", "OTHER", "p");
            Assert.Equal(new[] { "OTHER p" }, status);
        }

        [Fact]
        public void StatusIconsFollowTheirOrder()
        {
            string a = Controlled("a.txt");
            Click("buttonItemConnect_Click");
            // Each pair is a status word and the icon expected for it, applied in turn to the same
            // node. After the local file is deleted, status 3 gives icon 7.
            int[][] cases = { new[] { 1, 3 }, new[] { 3, 4 }, new[] { 5, 11 }, new[] { 0x25, 8 }, new[] { 0x421, 12 }, new[] { 0, 2 } };
            foreach (int[] c in cases)
            {
                Call("SetNodeStatusImage", Node(a), new fileStatus(a, c[0]));
                Assert.Equal(c[1], Node(a).ImageIndex);
            }
            File.Delete(a);
            Call("SetNodeStatusImage", Node(a), new fileStatus(a, 3));
            Assert.Equal(7, Node(a).ImageIndex);
        }

        [Fact]
        public void ProviderRefusalsReachTheLog()
        {
            string a = Controlled("a.txt");
            Click("buttonItemConnect_Click");
            Menu("checkInToolStripMenuItem_Click", a);
            // Checking in a file that is not checked out is refused, and SccCall logs the code.
            Assert.Contains("SccCheckin : SCC_E_NOTCHECKEDOUT", log);

            // A second control connects as bob to the same database, checks a out and unloads. The
            // first control's refresh must then show icon 11, and its own checkout must be refused
            // with SCC_E_FILEOUTEXCLUSIVE.
            using (UserControlFileSCC bob = new UserControlFileSCC())
            {
                bob.eLogEvent += s => { };
                bob.eSCCstatus += (s, p) => { };
                bob.msscci.Initialize(provider);
                // Changed before bob connects, so bob's project is opened as bob. The constructor
                // sets the variable back to alice for the next test.
                Environment.SetEnvironmentVariable("SCCSTUB_USER", "bob");
                Call(bob, "buttonItemConnect_Click", null, EventArgs.Empty);
                Assert.True(bob.msscci.CheckOut(bob.Handle, a));
                bob.msscci.Uninitialize();
            }
            Click("buttonItemRefresh_Click");
            Assert.Equal(11, Node(a).ImageIndex);
            Menu("checkoutToolStripMenuItem_Click", a);
            Assert.Contains("SccCheckout : SCC_E_FILEOUTEXCLUSIVE", log);
        }
    }
}
