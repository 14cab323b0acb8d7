/*
 * The main window of a map viewer, driven by three selections. OpenMap loads the map and fills the
 * tag tree, grouped by class. Picking a tag calls SelectTag, which reads the plugin for that class
 * into the block tree. Picking a block fills the chunk list, and picking a chunk calls ShowChunk,
 * which for bitmap and model tags fills those panes before the plugin reader fills the field
 * panel. Selection and Reader are the shared state: each open or tag pick resets them. Log
 * collects the map's messages onto the UI thread.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Halo_2_Beta_Map;
using Halo_2_Beta_Map.Map;
using MetaEditor;
using MetaEditor.Classes;
using Nova.Forms;
using Nova.Properties;
using Nova.Raw_Data;
using Nova.XNA;
using Potential_UI.Controls;
using Nova_Applet.Classes;
using MessageBox = Nova.Classes.MessageBox;
using MessageBoxButtons = Nova.Classes.MessageBoxButtons;
using MessageBoxIcon = Nova.Classes.MessageBoxIcon;

namespace Nova
{
    /// <summary>
    /// The main window: the opened map's tags by class, the selected tag's index entry, and its
    /// fields, read through the tag class's plugin one block chunk at a time.
    /// </summary>
    public class Main : Form
    {
        /// <summary>The opened map and the selected tag, which the panes read.</summary>
        internal TagStructure Selection;
        /// <summary>
        /// The plugin reader for the selected tag; null after a map is opened, while a new tag is
        /// being read, and when its plugin is missing or fails, and set just after its root node is
        /// added to the block tree.
        /// </summary>
        internal PluginReader Reader;

        internal TreeView TagTree = new TreeView();
        internal PropertyGrid EntryGrid = new PropertyGrid();
        internal TreeView BlockTree = new TreeView();
        internal ComboBox ChunkBox = new ComboBox();
        internal FlowLayoutPanel FieldPanel = new FlowLayoutPanel();
        internal TabControl Tabs = new TabControl();
        internal ToolStripStatusLabel StatusLabel = new ToolStripStatusLabel();
        /// <summary>The latest messages, newest first, since one quickly follows another.</summary>
        internal ToolStripDropDownButton LogButton = new ToolStripDropDownButton("Log");
        internal PotentialPictureBox BitmapBox = new PotentialPictureBox();
        internal Label ModelInfo = new Label();
        internal ModelViewerControl ModelViewer = new ModelViewerControl();

        public Main()
        {
            Text = "Nova";
            Size = new Size(1100, 720);

            MenuStrip Menu = new MenuStrip();
            ToolStripMenuItem File = new ToolStripMenuItem("&File");
            // Ctrl+O opens the same file dialog as the menu item.
            File.DropDownItems.Add(new ToolStripMenuItem("&Open...", null, delegate { OpenMapDialog(); }, Keys.Control | Keys.O));
            File.DropDownItems.Add(new ToolStripMenuItem("&Settings...", null, delegate { new SettingsForm().ShowDialog(this); }));
            File.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, delegate { Close(); }));
            Menu.Items.Add(File);

            StatusStrip Status = new StatusStrip();
            Status.Items.Add(LogButton);
            Status.Items.Add(StatusLabel);

            TagTree.Dock = DockStyle.Fill;
            TagTree.HideSelection = false;
            TagTree.AfterSelect += TagTree_AfterSelect;

            EntryGrid.Dock = DockStyle.Fill;
            EntryGrid.HelpVisible = true;

            ChunkBox.Dock = DockStyle.Top;
            ChunkBox.DropDownStyle = ComboBoxStyle.DropDownList;
            ChunkBox.SelectedIndexChanged += ChunkBox_SelectedIndexChanged;
            BlockTree.Dock = DockStyle.Fill;
            BlockTree.HideSelection = false;
            BlockTree.AfterSelect += BlockTree_AfterSelect;
            FieldPanel.Dock = DockStyle.Fill;
            FieldPanel.AutoScroll = true;
            FieldPanel.FlowDirection = FlowDirection.TopDown;
            FieldPanel.WrapContents = false;

            // Block tree and chunk picker on the left, the chunk's fields on the right.
            SplitContainer Fields = new SplitContainer { Dock = DockStyle.Fill };
            Fields.Panel1.Controls.Add(BlockTree);
            // Added after the filling tree, so the combo box claims the top edge first and the
            // tree fills what is left; the same order puts the status and menu strips around Split
            // below.
            Fields.Panel1.Controls.Add(ChunkBox);
            Fields.Panel2.Controls.Add(FieldPanel);

            Tabs.Dock = DockStyle.Fill;
            Tabs.TabPages.Add(new TabPage("Fields"));
            // Tab pages are reached by index, so these indices depend on the order the pages are
            // added.
            Tabs.TabPages[0].Controls.Add(Fields);
            Tabs.TabPages.Add(new TabPage("Index Entry"));
            Tabs.TabPages[1].Controls.Add(EntryGrid);
            BitmapBox.Dock = DockStyle.Fill;
            Tabs.TabPages.Add(new TabPage("Bitmap"));
            Tabs.TabPages[2].Controls.Add(BitmapBox);
            ModelInfo.Dock = DockStyle.Left;
            ModelInfo.Width = 300;
            ModelViewer.Dock = DockStyle.Fill;
            Tabs.TabPages.Add(new TabPage("Model"));
            Tabs.TabPages[3].Controls.Add(ModelViewer);
            // The info label takes a 300-pixel strip on the left and the viewer fills the rest of
            // the Model tab.
            Tabs.TabPages[3].Controls.Add(ModelInfo);

            SplitContainer Split = new SplitContainer { Dock = DockStyle.Fill };
            Split.Panel1.Controls.Add(TagTree);
            Split.Panel2.Controls.Add(Tabs);

            Controls.Add(Split);
            Controls.Add(Status);
            Controls.Add(Menu);
            MainMenuStrip = Menu;
            // The splitters are placed once the window has its size.
            Load += delegate
            {
                // Gives the tag tree 280 pixels and the block tree 220 pixels.
                Split.SplitterDistance = 280;
                Fields.SplitterDistance = 220;
            };
        }

        private void OpenMapDialog()
        {
            // Picking any file is allowed; Halo2BMap decides whether it can be opened.
            using (OpenFileDialog Dialog = new OpenFileDialog { Filter = "Map files (*.map)|*.map|All files (*.*)|*.*" })
                if (Dialog.ShowDialog(this) == DialogResult.OK)
                    OpenMap(Dialog.FileName);
        }

        /// <summary>
        /// Opens the map and lists its tags by class, each tag's node holding its IndexEntry. A
        /// map that can't be opened is reported and the window keeps what it had.
        /// </summary>
        internal bool OpenMap(string FileName)
        {
            Halo2BMap Map;
            try
            {
                Map = new Halo2BMap(FileName);
            }
            catch (Exception e)
            {
                MessageBox.Show("The map could not be opened.\n" + e.Message, "Open Map", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Hooked up before anything is shown, so messages the map raises later reach the
            // status bar.
            Map.EventLogged += Log;
            Selection = new TagStructure { Map = Map };
            // The old reader belongs to the previous map, so it is dropped before any tag of the
            // new one is picked.
            Reader = null;
            // Repainting is held off while the whole map's tags are added.
            TagTree.BeginUpdate();
            TagTree.Nodes.Clear();
            // Tags are grouped by Extension, and the classes are sorted by name, while each class
            // keeps its tags in index order. For example, entries bitm A, mode B, bitm C give
            // "bitm" with A and C, then "mode" with B.
            foreach (IGrouping<string, IndexEntry> Class in Map.IndexEntries.GroupBy(Entry => Entry.Extension).OrderBy(Class => Class.Key))
            {
                TreeNode ClassNode = TagTree.Nodes.Add(Class.Key);
                foreach (IndexEntry Entry in Class)
                    ClassNode.Nodes.Add(new TreeNode(Entry.FileName) { Tag = Entry });
            }
            TagTree.EndUpdate();
            BlockTree.Nodes.Clear();
            FieldPanel.Controls.Clear();
            // The grid still showed the previous map's entry.
            EntryGrid.SelectedObject = null;
            Text = "Nova - " + Path.GetFileName(FileName);
            Log(string.Format("Opened {0}: {1} tags.", Map.Header.InternalName, Map.IndexEntries.Count));
            return true;
        }

        /// <summary>
        /// Shows a message in the status bar; map events come from worker threads too.
        /// </summary>
        internal void Log(string Message)
        {
            // Map events may be raised off the UI thread; such calls are queued back to it without
            // waiting, and that call does the update.
            if (InvokeRequired)
                BeginInvoke(new Halo2BMap.LogEventHandler(Log), Message);
            else
            {
                StatusLabel.Text = Message;
                // Newest at index 0. When a 21st item arrives, the one at index 20, the oldest, is
                // removed, so the list never holds more than 20.
                LogButton.DropDownItems.Insert(0, new ToolStripMenuItem(Message));
                if (LogButton.DropDownItems.Count > 20)
                    LogButton.DropDownItems.RemoveAt(20);
            }
        }

        private void TagTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Class nodes have no Tag, so selecting one yields null and changes nothing.
            IndexEntry Entry = e.Node.Tag as IndexEntry;
            if (Entry != null)
                SelectTag(Entry);
        }

        /// <summary>
        /// Makes the tag the selection and reads its class's plugin into the tree of blocks.
        /// </summary>
        internal void SelectTag(IndexEntry Entry)
        {
            // The entry is shown even when no plugin is found or it fails to read, because these
            // steps come before those checks.
            Selection.SelectedFile = Entry;
            EntryGrid.SelectedObject = Entry;
            Reader = null;
            BlockTree.Nodes.Clear();
            ChunkBox.Items.Clear();
            FieldPanel.Controls.Clear();

            // The extension and ".xml" are appended straight to the plugin folder's path with no
            // separator added, so that path must end with one.
            string Plugin = Program.GetPluginPath() + Entry.Extension + ".xml";
            if (!File.Exists(Plugin))
            {
                MessageBox.Show("There is no plugin for the tag class \"" + Entry.Extension + "\".", "No Plugin", MessageBoxButtons.OK, MessageBoxIcon.Info);
                return;
            }
            try
            {
                PluginReader PluginReader = new PluginReader(Plugin, Entry, Entry.Extension, Selection.Map);
                // ReadPlugin returns the root block, whose children are the nested blocks.
                BlockTree.Nodes.Add(PluginReader.ReadPlugin());
                Reader = PluginReader;
            }
            catch (Exception e)
            {
                MessageBox.Show("The plugin could not be read.\n" + e.Message, "Plugin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Reached only when the plugin was read.
            BlockTree.ExpandAll();
        }

        private void BlockTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Every node in this tree comes from the plugin reader and is treated as a
            // ReflexiveNode.
            ReflexiveNode Block = (ReflexiveNode)e.Node;
            ChunkBox.Items.Clear();
            // The root is read once, from the tag's own meta.
            for (int i = 0; i < Math.Max(1, Block.ChunkCount); i++)
                ChunkBox.Items.Add(i);
            // Clearing the items reset the index to -1, so this always raises SelectedIndexChanged
            // and shows chunk 0. A block with ChunkCount 3 lists 0, 1, 2; one with 0 still lists
            // 0.
            ChunkBox.SelectedIndex = 0;
        }

        private void ChunkBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the items raises this with index -1, which is skipped.
            if (ChunkBox.SelectedIndex >= 0 && BlockTree.SelectedNode != null)
                ShowChunk((ReflexiveNode)BlockTree.SelectedNode, ChunkBox.SelectedIndex);
        }

        /// <summary>
        /// Fills the field panel with the chunk's fields, read on a worker thread.
        /// </summary>
        internal void ShowChunk(ReflexiveNode Block, int Chunk)
        {
            // The panes read through the map's IO too, so they go before the worker starts.
            if (Block.Parent != null && Selection.SelectedFile.Extension == "bitm")
                ShowBitmap(Block, Chunk);
            // Only for child blocks: the root, which has no Parent, is the tag's own meta rather
            // than a chunk of a block.
            if (Block.Parent != null && Selection.SelectedFile.Extension == "mode")
                ShowModel(Block, Chunk);
            // The panel goes by reference, so the reader can work on the form's own field.
            Reader.PopulateControl(ref FieldPanel, Block, Chunk);
        }

        #region Bitmap pane
        // Where the values of a bitmap's data block lie in its chunk.
        private const int BitmapWidth = 4, BitmapHeight = 6, BitmapDepth = 8, BitmapFormatOffset = 12,
            BitmapFlags = 14, BitmapMipmapCount = 20, BitmapRawOffset = 28, BitmapRawSize = 52;

        /// <summary>
        /// Reads the chunk as a bitmap's data block, loads its raw data from wherever it lies and
        /// shows the picture. What can't be loaded is reported in the status bar.
        /// </summary>
        internal void ShowBitmap(ReflexiveNode Block, int Chunk)
        {
            Halo2BMap Map = Selection.Map;
            // Chunks lie back to back from the block's pointer, each Size bytes long, with Size
            // stored as text. For example, Pointer 4096, Size "116" and Chunk 2 give Start 4328,
            // so the width is read at 4332.
            int Start = (int)Block.Pointer + int.Parse(Block.Size) * Chunk;
            // The reads below must happen between OpenIO and CloseIO. The IO is closed before
            // ReadRaw opens it again.
            Map.IO.OpenIO();
            BinaryReader In = Map.IO.In;
            In.BaseStream.Position = Start + BitmapWidth;
            short Width = In.ReadInt16();
            In.BaseStream.Position = Start + BitmapHeight;
            short Height = In.ReadInt16();
            In.BaseStream.Position = Start + BitmapDepth;
            byte Depth = In.ReadByte();
            In.BaseStream.Position = Start + BitmapFormatOffset;
            short Format = In.ReadInt16();
            In.BaseStream.Position = Start + BitmapFlags;
            short Flags = In.ReadInt16();
            In.BaseStream.Position = Start + BitmapMipmapCount;
            short MipmapCount = In.ReadInt16();
            In.BaseStream.Position = Start + BitmapRawOffset;
            int RawOffset = In.ReadInt32();
            In.BaseStream.Position = Start + BitmapRawSize;
            int RawSize = In.ReadInt32();
            Map.IO.CloseIO();

            // The whole flag array goes to Load, and bit 3 is also passed on its own.
            bool[] BitmapFlagArray = Bit32Helper.ReadBitmaskAsBoolArray(Flags);
            // The offset goes by reference, so after this call RawOffset may differ from the value
            // read; ReadRaw and the log use the new value.
            Halo2BMap.RawLocation Location = Halo2BMap.RawLocator(ref RawOffset);
            try
            {
                byte[] Raw = ReadRaw(Location, RawOffset, RawSize);
                if (Raw == null)
                {
                    Map.LogEvent("The bitmap's raw data lies in the " + Location + " map, which is not set.");
                    return;
                }
                // Load takes the height before the width.
                BitmapBox.Image = BitmapExtensions.Load(Height, Width, 0, (BitmapExtensions.BitmapFormat)Format, Raw, Depth, BitmapFlagArray[3], MipmapCount, BitmapFlagArray);
                Map.LogEvent(string.Format("Bitmap {0}x{1} {2}, {3} bytes at {4} in the {5}.", Width, Height, (BitmapExtensions.BitmapFormat)Format, RawSize, RawOffset, Location));
            }
            catch (Exception e)
            {
                // Errors from ReadRaw and Load, including a negative RawSize, end here and are
                // only logged.
                Map.LogEvent("The bitmap could not be loaded: " + e.Message);
            }
        }

        /// <summary>
        /// Reads raw data from this map's raw table, or from the main-menu or shared map the
        /// settings name; null for a location with no file.
        /// </summary>
        private byte[] ReadRaw(Halo2BMap.RawLocation Location, int Offset, int Size)
        {
            // The buffer is RawSize long, so a negative size throws here, into ShowBitmap's
            // handler.
            byte[] Raw = new byte[Size];
            if (Location == Halo2BMap.RawLocation.RawTable)
            {
                Selection.Map.IO.OpenIO();
                Selection.Map.IO.In.BaseStream.Position = Offset;
                // Read can return fewer bytes than asked for near the end of the file; any bytes
                // not read stay zero.
                Selection.Map.IO.In.Read(Raw, 0, Size);
                Selection.Map.IO.CloseIO();
                return Raw;
            }
            // Any location other than these two gives no file, and the method returns null.
            string File = Location == Halo2BMap.RawLocation.Mainmenu ? Settings.Default.MainmenuPath
                : Location == Halo2BMap.RawLocation.Shared ? Settings.Default.SharedPath : null;
            // An unset or missing path also gives null, which ShowBitmap reports as not set.
            if (string.IsNullOrEmpty(File) || !System.IO.File.Exists(File))
                return null;
            // FileShare.ReadWrite lets the file open even while another program has it open for
            // writing.
            using (FileStream Stream = new FileStream(File, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                Stream.Position = Offset;
                Stream.Read(Raw, 0, Size);
            }
            return Raw;
        }
        #endregion

        #region Model pane
        /// <summary>
        /// Reads the chunk as a model section and shows where its raw data lies and, for data in
        /// this map's raw table, the header's counts and the mesh's ranges.
        /// </summary>
        internal Model ShowModel(ReflexiveNode Block, int Chunk)
        {
            // The chunk's start is worked out as in ShowBitmap, and the model reads from there
            // through the map's IO.
            Model Model = new Model((int)Block.Pointer + int.Parse(Block.Size) * Chunk, Selection.Map.IO);
            string Info = string.Format("Raw location: {0}\nRaw offset: {1}", Model.RawLocation, Model.RawDataOffset);
            // Without header data, the pane shows only the location and offset lines.
            if (Model.HeaderData != null)
            {
                RawHeaderData h = Model.HeaderData;
                MeshInformationData m = Model.MeshData;
                Info += string.Format("\n\nRaw size: {0}\nMesh informations: {1}\nUnknown struct 8s: {2}\nTriangle strip indices: {3}\nUnknown struct 32s: {4}\nBone maps: {5}" +
                    "\n\nShader index: {6}\nIndices: {7} from {8}\nX: {9} to {10}\nY: {11} to {12}\nZ: {13} to {14}",
                    h.RawSize, h.MeshInformationCount, h.UnknownStruct8Count, h.TriangleStripIndiceCount, h.UnknownStruct32Count, h.BoneMapCount,
                    m.ShaderIndex, m.IndiceLength, m.IndiceStart, m.X.Lower, m.X.Upper, m.Y.Lower, m.Y.Upper, m.Z.Lower, m.Z.Upper);
            }
            ModelInfo.Text = Info;
            // ShowChunk ignores the returned model.
            return Model;
        }
        #endregion
    }
}
