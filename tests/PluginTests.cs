/*
 * Builds a map whose weap tag holds every plugin field kind at its root, plus a two-chunk block
 * with an inner block and an empty block, and writes a matching plugin to a temporary XML file.
 * ReadPlugin turns plugin and map into a tree of ReflexiveNodes. GetControls and PopulateControl
 * then read one chunk of a node into field controls, whose displayed values Shown collects for
 * comparison with Expected. WriteFields and Expected must stay in step with the offsets in Fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Halo_2_Beta_Map;
using MetaEditor;
using MetaEditor.Controls;
using Xunit;

namespace Nova.Tests
{
    public class PluginTests
    {
        /// <summary>Every field element once, 388 bytes in all.</summary>
        const string Fields =
            "<byte name='b' offset='0'/><short name='s' offset='2'/><int name='i' offset='4'/><long name='l' offset='8'/>" +
            "<uint16 name='u16' offset='16'/><uint name='u' offset='20'/><uint64 name='u64' offset='24'/><float name='f' offset='32'/>" +
            "<enum8 name='e8' offset='36'><value value='0' name='Zero'/><value value='1' name='One'/></enum8>" +
            "<enum16 name='e16' offset='38'><value value='0' name='Zero'/><value value='1' name='One'/></enum16>" +
            "<enum32 name='e32' offset='40'><value value='0' name='Zero'/><value value='1' name='One'/></enum32>" +
            "<enum64 name='e64' offset='44'><value value='0' name='Zero'/><value value='1' name='One'/></enum64>" +
            "<stringid name='sid' offset='52'/><string128 name='s128' offset='54'/><string24 name='s24' offset='56'/>" +
            "<string32 name='s32' offset='80'/><string256 name='s256' offset='112'/>" +
            "<id name='ref' tagtypeoffset='368' identoffset='372' virtoffset='376'/>" +
            "<bitmask8 name='m8' offset='380'><value value='0' name='first'/></bitmask8>" +
            "<bitmask16 name='m16' offset='382'/><bitmask32 name='m32' offset='384'/>";

        /// <summary>
        /// File offsets; Block and Inner lie inside the tag's 0x900 bytes of meta from 0x4100, and
        /// the map stores pointers to them as offset plus TestMap.Magic.
        /// </summary>
        public const int Tag = TestMap.MetaStart + 0x100, Block = 0x4400, Inner = 0x4800;

        /// <summary>Writes the values chunk K is expected to show at Start.</summary>
        static void WriteFields(TestMap m, int Start, int K)
        {
            // Each value is shifted by K so the two chunks read differently; enums get index K,
            // both string ids K + 1, and the three bitmasks bits K, K + 1 and K + 2.
            m.Data[Start] = (byte)(10 + K); m.Short(Start + 2, (short)(20 + K)); m.Int(Start + 4, 30 + K);
            m.Bytes(Start + 8, BitConverter.GetBytes(40L + K)); m.Short(Start + 16, (short)(50 + K)); m.Int(Start + 20, 60 + K);
            m.Bytes(Start + 24, BitConverter.GetBytes(70L + K)); m.Bytes(Start + 32, BitConverter.GetBytes(1.5f + K));
            m.Data[Start + 36] = (byte)K; m.Short(Start + 38, (short)K); m.Int(Start + 40, K); m.Bytes(Start + 44, BitConverter.GetBytes((long)K));
            m.Short(Start + 52, (short)(K + 1)); m.Short(Start + 54, (short)(K + 1));
            m.Text(Start + 56, "s24-" + K); m.Text(Start + 80, "s32-" + K); m.Text(Start + 112, "s256-" + K);
            m.Text(Start + 368, "gtam"); m.Int(Start + 372, MapTests.Ident(K));
            m.Data[Start + 380] = (byte)(1 << K); m.Short(Start + 382, (short)(2 << K)); m.Int(Start + 384, 4 << K);
        }

        static string[] Expected(int K)
        {
            string[] Tags = { "matg - globals\\globals", "bitm - ui\\logo" };
            string[] Items = { "0: Zero", "1: One" };
            // In Fields order, compared position by position; for K = 0 bit 0 of the byte mask
            // shows the plugin's name first, any other set bit shows as bit N.
            return new[] { "" + (10 + K), "" + (20 + K), "" + (30 + K), "" + (40 + K), "" + (50 + K), "" + (60 + K), "" + (70 + K),
                (1.5f + K).ToString(), Items[K], Items[K], Items[K], Items[K], new[] { "default", "walk", "run" }[K + 1],
                new[] { "default", "walk", "run" }[K + 1], "s24-" + K, "s32-" + K, "s256-" + K, Tags[K],
                K == 0 ? "first" : "bit 1", "bit " + (K + 1), "bit " + (K + 2) };
        }

        /// <summary>What each field control shows: its text, or the names of its checked bits.</summary>
        public static string[] Shown(Control[] Fields)
        {
            // Anything not a Value, Enum, StringID or Tag is cast to Bitmask, so another control
            // kind throws here; checked bit names are joined with commas in list order.
            return Fields.Select(c =>
                c is Value ? ((Value)c).ValueBox.Text :
                c is MetaEditor.Controls.Enum ? ((MetaEditor.Controls.Enum)c).comboBox1.Text :
                c is StringID ? ((StringID)c).textBox1.Text :
                c is MetaEditor.Controls.Tag ? ((MetaEditor.Controls.Tag)c).textBox1.Text :
                string.Join(",", ((Bitmask)c).CheckList.Items.Controls.Cast<CheckBox>().Where(b => b.Checked).Select(b => b.Text))).ToArray();
        }

        /// <summary>A map whose "weap" tag has every field at its root, a two-chunk block with an
        /// inner block, and an empty block; and the plugin that describes it.</summary>
        public static PluginReader Reader(string PluginXml = null)
        {
            TestMap m = MapTests.TwoClassMap();
            m.Tag("weap", null, "weapons\\rifle", MapTests.Ident(3), Tag, 0x900);
            m.String("run");
            WriteFields(m, Tag, 0);
            // The block reference at Tag + 400 holds count 2 and a virtual pointer, which the
            // reader must turn back into Block.
            m.Int(Tag + 400, 2); m.Int(Tag + 404, Block + TestMap.Magic);
            WriteFields(m, Block, 0);
            WriteFields(m, Block + 400, 1);
            // Only chunk 0 gets an inner reference at its offset 388; chunk 1's stays zero.
            m.Int(Block + 388, 1); m.Int(Block + 392, Inner + TestMap.Magic);
            // Count 0 with a valid pointer, so ReadPlugin should leave this block out of the tree.
            m.Int(Tag + 408, 0); m.Int(Tag + 412, Block + TestMap.Magic);
            string Plugin = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            // Block's size of 400 equals the chunk stride WriteFields uses, and Inner at 388 sits
            // just past the 388 bytes of Fields.
            File.WriteAllText(Plugin, PluginXml ?? ("<?xml version='1.0' encoding='utf-8'?><plugin>" + Fields + "<struct name='Block' offset='400' size='400'>" + Fields +
                "<struct name='Inner' offset='388' size='4'><int name='x' offset='0'/></struct></struct>" +
                "<struct name='Empty' offset='408' size='4'><int name='y' offset='0'/></struct></plugin>"));
            Halo2BMap Map = new Halo2BMap(m.Save());
            return new PluginReader(Plugin, Map.IndexEntries[3], "weap", Map);
        }

        [Fact]
        public void ReadPluginNestsBlocksWithTheirChunksAndLeavesOutEmptyOnes()
        {
            ReflexiveNode Root = Reader().ReadPlugin();
            // Pointers come back as file offsets, not the virtual values stored in the map.
            Assert.Equal((uint)Tag, Root.Pointer);
            ReflexiveNode Block = (ReflexiveNode)Assert.Single(Root.Nodes);
            Assert.Equal("Block", Block.Text);
            Assert.Equal(2u, Block.ChunkCount);
            Assert.Equal((uint)PluginTests.Block, Block.Pointer);
            ReflexiveNode Inner = (ReflexiveNode)Assert.Single(Block.Nodes);
            Assert.Equal((uint)PluginTests.Inner, Inner.Pointer);
            Assert.Same(Block, Assert.Single(Inner.Parents));
        }

        [Fact]
        public void AFailingFieldIsShownWhenAskedForAndTheProgramGoesOn()
        {
            // offset='x' is not a number, so reading the field fails.
            PluginReader Reader = PluginTests.Reader("<plugin><int name='bad' offset='x'/></plugin>");
            FlowLayoutPanel Panel = new FlowLayoutPanel();
            var Captions = new System.Collections.Generic.List<string>();
            // A Windows Forms timer ticks on this thread only while messages are pumped, here by
            // the modal boxes' loops and by WaitFor.
            using (Timer Timer = new Timer { Interval = 50 })
            {
                // Each message box the worker shows is answered Yes, or OK when it has no Yes.
                Timer.Tick += delegate
                {
                    // Modal forms are copied first since closing them changes OpenForms; Invoke
                    // runs each answer on the thread owning the box.
                    foreach (Form Box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                        Box.Invoke(new MethodInvoker(() =>
                        {
                            Captions.Add(Box.Text);
                            // The first box, captioned with the field kind, is answered Yes; the
                            // second, captioned with the exception type, OK.
                            Box.DialogResult = Captions.Count == 1 ? DialogResult.Yes : DialogResult.OK;
                        }));
                };
                Timer.Start();
                Reader.PopulateControl(ref Panel, Reader.ReadPlugin(), 0);
                // The boxes come from a worker, so PopulateControl can return before both have
                // appeared.
                WindowTests.WaitFor(() => Captions.Count == 2);
            }
            Assert.Equal(new[] { "int", "FormatException" }, Captions);
        }

        [Fact]
        public void EveryFieldKindShowsItsValue()
        {
            PluginReader Reader = PluginTests.Reader();
            Assert.Equal(Expected(0), Shown(Reader.GetControls(Reader.ReadPlugin(), 0, true)));
        }

        [Fact]
        public void EveryFieldOfChunkOneReadsChunkOne()
        {
            PluginReader Reader = PluginTests.Reader();
            ReflexiveNode Block = (ReflexiveNode)Reader.ReadPlugin().Nodes[0];
            Control[] Controls = Reader.GetControls(Block, 1, true);
            Assert.Equal(Expected(1), Shown(Controls));
            // Controls[2] is the int at offset 4; chunk 1 starts 400 bytes into the block, and
            // MemoryOffset is MapOffset plus Magic.
            Assert.Equal(PluginTests.Block + 400 + 4, ((Value)Controls[2]).MapOffset);
            Assert.Equal((uint)(PluginTests.Block + 400 + 4 + TestMap.Magic), ((Value)Controls[2]).MemoryOffset);
        }

        [Fact]
        public void EdgeValuesAndHiddenFields()
        {
            // Offset 4 holds 30, past the single enum value; offset 396 of the tag is never
            // written and reads zero; the ident at 392 is set to -1 below.
            PluginReader Reader = PluginTests.Reader("<plugin><enum32 name='far' offset='4'><value value='0' name='Zero'/></enum32>" +
                "<stringid name='none' offset='396'/><id name='null' tagtypeoffset='-1' identoffset='392' virtoffset='-1'/>" +
                "<int name='hidden' offset='0' visible='False'/><bitmask8 name='named' offset='380'><value value='0' name='first'/></bitmask8></plugin>");
            // Written through the map's own IO after saving, so the change reaches the file the
            // reader reads.
            Reader.Map.IO.OpenIO();
            Reader.Map.IO.Out.BaseStream.Position = Tag + 392;
            Reader.Map.IO.Out.Write(-1);
            Reader.Map.IO.CloseIO();
            // With false, the field marked visible='False' gets no control, leaving four controls
            // for five fields.
            Control[] Controls = Reader.GetControls(Reader.ReadPlugin(), 0, false);
            Assert.Equal(new[] { "Value too large or too small to be the indexer.", "[Empty String]", "Nulled Out", "first" }, Shown(Controls));
            Assert.Equal(-1, ((MetaEditor.Controls.Tag)Controls[2]).Ident);
            // The named bit 0 keeps a visible box while bit 1's is hidden.
            Assert.Equal(new[] { true, false }, ((Bitmask)Controls[3]).CheckList.Items.Controls.Cast<Control>().Take(2).Select(c => c.Visible));
        }
    }
}
