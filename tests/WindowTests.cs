/*
 * Drives the main window and the custom message box from the test thread, with no user. OpenWindow
 * builds a made-up map set in a new folder and points the process-wide settings at it. Answering
 * runs an action while a timer clicks the requested button on each custom box shown. WaitFor pumps
 * messages until work the window finishes later has landed. The tests check the tag tree, failed
 * opens, the field viewer, status messages from other threads, settings, the plugin path and the
 * message box.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Halo_2_Beta_Map.Map;
using MetaEditor;
using MetaEditor.Controls;
using Nova.Forms;
using Nova.Properties;
using Xunit;
using MessageBox = Nova.Classes.MessageBox;
using MessageBoxButtons = Nova.Classes.MessageBoxButtons;
using MessageBoxIcon = Nova.Classes.MessageBoxIcon;

namespace Nova.Tests
{
    public class WindowTests
    {
        /// <summary>
        /// Runs Action; each message box it shows is read and answered with the button whose text
        /// is Button. Returns the texts of the boxes shown.
        /// </summary>
        public static string[] Answering(string Button, Action Action)
        {
            var Shown = new System.Collections.Generic.List<string>();
            // The timer ticks on this thread, so it runs while a box shown by Action pumps
            // messages before returning.
            using (Timer Timer = new Timer { Interval = 50 })
            {
                Timer.Tick += delegate
                {
                    // OpenForms is copied first, since a click closes the box and changes the
                    // collection; First throws if no visible button has the requested text.
                    foreach (MessageBoxTemplate Box in Application.OpenForms.OfType<MessageBoxTemplate>().ToArray())
                    {
                        Shown.Add(Box.LabelOption1.Text);
                        new[] { Box.ButtonOpt1, Box.ButtonOpt2, Box.ButtonOpt3 }.First(b => b.Visible && b.Text == Button).PerformClick();
                    }
                };
                Timer.Start();
                Action();
            }
            return Shown.ToArray();
        }

        public static void WaitFor(Func<bool> Done)
        {
            // At most 200 rounds of 20 ms, about four seconds, each pumping messages so timers and
            // marshalled updates run; the closing assert makes a timeout fail.
            for (int i = 0; i < 200 && !Done(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(Done());
        }

        /// <summary>The main window with the made-up map set open and its plugins in use.</summary>
        public static Main OpenWindow()
        {
            // Each call builds its own folder under the temp path, so windows from different tests
            // share no files.
            string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string MapFile = NovaMap.Build(Folder);
            // Settings.Default is shared by the whole process, so these four values are reset
            // before every window opens.
            Settings.Default.UsePlugins = true;
            Settings.Default.PluginPath = Folder;
            Settings.Default.SharedPath = Path.Combine(Folder, "shared.map");
            Settings.Default.MainmenuPath = "";
            Main Window = new Main();
            Window.Show();
            Assert.True(Window.OpenMap(MapFile));
            return Window;
        }

        public static IndexEntry Entry(Main Window, string Name)
        {
            // First throws if no entry has that file name.
            return Window.Selection.Map.IndexEntries.First(e => e.FileName == Name);
        }

        [Fact]
        public void OpeningAMapListsItsTagsByClass()
        {
            Main Window = OpenWindow();
            // Class nodes come in this order, and each tag node's Tag holds its IndexEntry.
            Assert.Equal(new[] { "bitm", "matg", "mode", "snd!" }, Window.TagTree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            TreeNode Bitm = Window.TagTree.Nodes[0];
            Assert.Equal(new[] { "ui\\logo", "ui\\cursor", "ui\\banner" }, Bitm.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Same(Entry(Window, "ui\\banner"), Bitm.Nodes[2].Tag);
            Assert.Equal("Opened testmap: 6 tags.", Window.StatusLabel.Text);
        }

        [Fact]
        public void AFileThatIsNotAMapIsReportedAndTheWindowKeepsItsMap()
        {
            Main Window = OpenWindow();
            string Bad = Path.GetTempFileName();
            File.WriteAllText(Bad, "not a map");
            bool Opened = true;
            string[] Shown = Answering("OK", () => Opened = Window.OpenMap(Bad));
            Assert.False(Opened);
            Assert.StartsWith("The map could not be opened.", Assert.Single(Shown));
            // The earlier map's four class nodes remain, so a failed open keeps the loaded map.
            Assert.Equal(4, Window.TagTree.Nodes.Count);
        }

        /// <summary>The width and height the field panel shows.</summary>
        static string Shown(Main Window)
        {
            // Casts the first two controls to Value and throws if the panel holds another kind
            // there.
            return string.Join(",", Window.FieldPanel.Controls.Cast<Control>().Take(2).Select(c => ((Value)c).ValueBox.Text));
        }

        [Fact]
        public void FieldViewerShowsTheChosenChunk()
        {
            Main Window = OpenWindow();
            Window.SelectTag(Entry(Window, "ui\\banner"));
            ReflexiveNode Root = (ReflexiveNode)Window.BlockTree.Nodes[0];
            ReflexiveNode Bitmaps = (ReflexiveNode)Assert.Single(Root.Nodes);
            // Selecting a block fills ChunkBox with one item per chunk; the panel fills later, so
            // chunk 0 reads 16 by 16 and chunk 1 8 by 8 only after waiting.
            Window.BlockTree.SelectedNode = Bitmaps;
            Assert.Equal(2, Window.ChunkBox.Items.Count);
            WaitFor(() => Shown(Window) == "16,16");
            Window.ChunkBox.SelectedIndex = 1;
            WaitFor(() => Shown(Window) == "8,8");
        }

        [Fact]
        public void ATagClassWithNoPluginSaysSo()
        {
            Main Window = OpenWindow();
            string[] Shown = Answering("OK", () => Window.SelectTag(Entry(Window, "sound\\beep")));
            Assert.Equal("There is no plugin for the tag class \"snd!\".", Assert.Single(Shown));
            // The block tree stays empty, yet the entry grid still shows the tag's index entry.
            Assert.Empty(Window.BlockTree.Nodes);
            Assert.Same(Entry(Window, "sound\\beep"), Window.EntryGrid.SelectedObject);
        }

        [Fact]
        public void MapEventsFromWorkerThreadsReachTheStatusBar()
        {
            Main Window = OpenWindow();
            // LogEvent runs on a thread-pool thread; the window must marshal it to its own thread,
            // which WaitFor lets run.
            Task.Run(() => Window.Selection.Map.LogEvent("from a worker")).Wait();
            WaitFor(() => Window.StatusLabel.Text == "from a worker");
        }

        [Fact]
        public void SettingsDialogSavesOnOk()
        {
            SettingsForm Form = new SettingsForm();
            Form.Show();
            Form.MainmenuBox.Text = "/maps/mainmenu.map";
            Form.SharedBox.Text = "/maps/shared.map";
            Form.PluginBox.Text = "/plugins";
            Form.UsePluginsBox.Checked = true;
            Form.OkButton.PerformClick();
            Assert.Equal(DialogResult.OK, Form.DialogResult);
            Assert.Equal("/maps/mainmenu.map", Settings.Default.MainmenuPath);
            Assert.Equal("/maps/shared.map", Settings.Default.SharedPath);
            Assert.True(Settings.Default.UsePlugins);
        }

        [Fact]
        public void PluginPathFollowsUsePlugins()
        {
            Settings.Default.PluginPath = "/plugins";
            Settings.Default.UsePlugins = true;
            // A trailing backslash is added; with plugins off, the Plugins folder beside the
            // program is used.
            Assert.Equal("/plugins\\", Program.GetPluginPath());
            Settings.Default.UsePlugins = false;
            Assert.Equal(Application.StartupPath + "\\Plugins\\", Program.GetPluginPath());
        }

        [Theory]
        [InlineData(MessageBoxButtons.OK, "OK", DialogResult.OK)]
        [InlineData(MessageBoxButtons.OKCancel, "Cancel", DialogResult.Cancel)]
        [InlineData(MessageBoxButtons.YesNo, "No", DialogResult.No)]
        [InlineData(MessageBoxButtons.YesNoCancel, "Yes", DialogResult.Yes)]
        [InlineData(MessageBoxButtons.YesNoCancel, "Cancel", DialogResult.Cancel)]
        public void MessageBoxGivesTheButtonPressed(MessageBoxButtons Buttons, string Button, DialogResult Expected)
        {
            DialogResult Result = DialogResult.None;
            // Each row sets the button set and the button to click; the one-argument overload
            // below must give a lone OK.
            Answering(Button, () => Result = MessageBox.Show("Text", "Caption", Buttons, MessageBoxIcon.Info));
            Assert.Equal(Expected, Result);
            Answering("OK", () => Result = MessageBox.Show("Text"));
            Assert.Equal(DialogResult.OK, Result);
        }

        [Fact]
        public void MessageBoxShowsTheIconOfItsKindAndNoneMovesTheText()
        {
            foreach (MessageBoxIcon Kind in new[] { MessageBoxIcon.Info, MessageBoxIcon.Warning, MessageBoxIcon.Error, MessageBoxIcon.None })
            {
                // Each kind gets its own timer and flags, read from the first custom box found,
                // which is then closed with its first button.
                bool Visible = false, HasImage = false, TextAtIcon = false;
                using (Timer Timer = new Timer { Interval = 50 })
                {
                    Timer.Tick += delegate
                    {
                        MessageBoxTemplate Box = Application.OpenForms.OfType<MessageBoxTemplate>().FirstOrDefault();
                        if (Box == null) return;
                        Visible = Box.Icon.Visible;
                        HasImage = Box.Icon.Image != null;
                        TextAtIcon = Box.LabelOption1.Location == Box.Icon.Location;
                        Box.ButtonOpt1.PerformClick();
                    };
                    Timer.Start();
                    MessageBox.Show("Text", "Caption", MessageBoxButtons.OK, Kind);
                }
                Assert.Equal(Kind != MessageBoxIcon.None, Visible);
                Assert.Equal(Kind != MessageBoxIcon.None, HasImage);
                // With no icon, the text label takes the icon's place.
                Assert.Equal(Kind == MessageBoxIcon.None, TextAtIcon);
            }
        }
    }
}
