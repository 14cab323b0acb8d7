using System;
using System.Windows.Forms;

namespace Halo_2_Beta_Map.Map
{
	/// <summary>
	/// Reads the tag index header and works out the two offset corrections used to turn stored
	/// virtual offsets into file offsets.
	/// </summary>
	public class IndexHeader
	{
		/// <summary>
		/// Creates a new instance of the Halo_2_Beta_Map.Map.IndexHeader class.
		/// The initializer method automatically reads the information it needs from the binary
		/// file, and performs any nessesary calculations to gain those values.
		/// </summary>
		/// <param name="IndexHeaderOffset">The offset of the index header table.</param>
		/// <param name="MetaStart">The start of the meta-data section of the map.</param>
		/// <param name="HaloIO">The necessary class which is used to perform BinaryReader operations.</param>
		public IndexHeader(int IndexHeaderOffset, int MetaStart, IO HaloIO)
		{
			this.IndexHeaderOffset = IndexHeaderOffset;
            matg_VirtualOffset = 0;
			this.HaloIO = HaloIO;

            // The index entries start right after the 20-byte header. For example, a header at
            // 1000 puts the index at 1020.
            IndexOffset = IndexHeaderOffset + IndexHeaderSize;

			// OpenIO reopens the file and resets the position, so the seek below has to come after
			// it.
			HaloIO.OpenIO ();

			HaloIO.In.BaseStream.Position = IndexHeaderOffset;

			PrimaryMagic_Constant = HaloIO.In.ReadInt32 ();
            // This correction turns a stored name offset into a file offset. For example, a
            // constant of 9000 with the index at 1020 gives 7980.
            PrimaryMagic = PrimaryMagic_Constant - IndexOffset;
			ScenarioIdent = HaloIO.In.ReadInt32 ();
			UnknownValue = HaloIO.In.ReadInt32 ();
			IndexCount = HaloIO.In.ReadInt32();
			char[] tagChars = HaloIO.In.ReadChars (4);
			// The four-character code is stored in reverse byte order, so it is flipped before
			// comparing with "tags".
			Array.Reverse (tagChars);
			TagsString = new string (tagChars);
			if (this.TagsString != "tags")
				MessageBox.Show (
					"I don't know how, but there seems to be a problem with your Index Table's Header. Perhaps a clean map should fix this.",
					"Woah!",
					MessageBoxButtons.OK,
					MessageBoxIcon.Hand);

			// Five 4-byte fields have been read, so the position is the header offset plus 20.
			// Skipping 20 more reads the field at the header offset plus 40.
			HaloIO.In.BaseStream.Position += 20;
            matg_VirtualOffset = HaloIO.In.ReadInt32();
            // For example, a stored virtual offset of 5000 with the meta at 1200 gives 3800.
            // IndexEntry subtracts this from each virtual meta offset.
            SecondaryMagic = matg_VirtualOffset - MetaStart;

			// The IO is left closed. Callers have to call OpenIO again before they build an
			// IndexEntry.
			HaloIO.CloseIO ();
		}

		#region Fields and Properties
        protected string TagsString { get; set; }
        private int matg_VirtualOffset { get; set; }
        public int IndexHeaderSize { get { return 20; } }

        public int UnknownValue
        {
            get;
            protected set;
        }

        public int ScenarioIdent
        {
            get;
            protected set;
        }

        public int PrimaryMagic_Constant
        {
            get;
            protected set;
        }

        public int PrimaryMagic
        {
            get;
            protected set;
        }

        public int SecondaryMagic
        {
            get;
            protected set;
        }

        public int IndexCount
        {
            get;
            protected set;
        }

        private int IndexOffset { get; set; }
        private int IndexHeaderOffset { get; set; }
        private IO HaloIO { get; set; }
		#endregion
	}
}
