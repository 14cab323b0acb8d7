/*
 * Reads a map's header by opening the shared IO stream, seeking to fixed byte offsets, reading
 * 32-bit integers and null-padded character fields, then closing the stream. Values such as
 * IndexHeaderOffset and MetaStart are what IndexHeader's constructor takes as arguments. Public
 * setters let callers update sizes and offsets later.
 */
using System;
using System.Windows.Forms;

namespace Halo_2_Beta_Map.Map
{
	public class Header
	{
        #region Enums
            public enum MapType
            {
                SingleplayerMB = 0,
                Multiplayer = 1,
                Mainmenu = 2,
                Shared = 3,
                SinglePlayerShared = 4
            }
        #endregion

        #region Constructor
            public Header(IO IO)
            {
                IO.OpenIO ();
                try
                {
                    // Most reads follow an explicit seek, so moving one block does not shift the
                    // others; a read with no seek continues where the previous read stopped.
                    IO.In.BaseStream.Position = 4;
                    this.Version = IO.In.ReadInt32 ();
                    IO.In.BaseStream.Position = 8;
                    this.FileSize = IO.In.ReadInt32 ();
                    IO.In.BaseStream.Position = 16;
                    this.IndexHeaderOffset = IO.In.ReadInt32 ();
                    IO.In.BaseStream.Position = 20;
                    this.IndexHeaderSize = IO.In.ReadInt32 ();
    				// The meta section is taken to begin right after the index header block: an
    				// offset of 2048 with a size of 512 gives MetaStart 2560.
    				this.MetaStart = IndexHeaderOffset + IndexHeaderSize;
                    IO.In.BaseStream.Position = 24;
                    this.MetaSize = IO.In.ReadInt32 ();
                    IO.In.BaseStream.Position = 28;
                    this.NonRawSize = IO.In.ReadInt32();

                    char[] trimChars = { '\0' };

                    // There is no seek here because the stream is at 32 after the four-byte read
                    // at 28, and Trim removes only null padding from both ends.
                    this.Origin = new string (IO.In.ReadChars (32)).Trim(trimChars);
                    IO.In.BaseStream.Position = 288;
                    this.BuildDate = new string (IO.In.ReadChars (32)).Trim(trimChars);
                    IO.In.BaseStream.Position = 320;
                    // The cast does not check the value, so an integer outside 0 to 4 is kept as
                    // an unnamed MapType.
                    this.Type = (MapType)IO.In.ReadInt32();
                    IO.In.BaseStream.Position = 340;
                    this.FileStringSize = IO.In.ReadInt32 ();
                    // This value is read at 344, with no seek.
                    this.FileStringOffset = IO.In.ReadInt32 ();
                    IO.In.BaseStream.Position = 352;
                    // These four fields are read back to back at 352, 356, 360, 364 and 368.
                    this.Strings128Offset = IO.In.ReadInt32();
                    this.StringCount = IO.In.ReadInt32 ();
                    this.StringTableSize = IO.In.ReadInt32 ();
                    this.StringIndexOffset = IO.In.ReadInt32 ();
                    this.StringTableOffset = IO.In.ReadInt32 ();
                    IO.In.BaseStream.Position = 408;
                    this.InternalName = new string (IO.In.ReadChars (256)).Trim(trimChars);
                }
                finally
                {
                    // Closed even when a short or foreign file ends a read early, so the file is not
                    // left open.
                    IO.CloseIO ();
                }
            }
        #endregion

        #region Fields and Properties
		/// <summary>
		/// The constructor leaves Renamer, ScenarioName and the FileTable properties unset, so they
		/// hold null or zero until assigned.
		/// </summary>
		public Forms.MapRenamerDialog Renamer
		{
			get;
			protected set;
		}

		public Header.MapType Type
		{
			get;
			protected set;
		}

		public string InternalName
		{
			get;
			protected set;
		}

		public int IndexHeaderOffset
		{
			get;
			set;
		}

		public int MetaStart
		{
			get;
			set;
		}

		public int FileTableSize
		{
			get;
			set;
		}

		public int FileTableIndexOffset
		{
			get;
			set;
		}

		public int FileTableOffset
		{
			get;
			set;
		}

		public int FileTableCount
		{
			get;
			set;
		}

		public int StringIndexOffset
		{
			get;
			protected set;
		}

		public int StringTableOffset
		{
			get;
			protected set;
		}

		public int StringTableSize
		{
			get;
			protected set;
		}

		public int Strings128Offset
		{
			get;
			protected set;
		}

		public int StringCount
		{
			get;
			protected set;
		}

		public string ScenarioName
		{
			get;
			protected set;
		}

		public int FileSize
		{
			get;
			set;
		}

		public int IndexHeaderSize
		{
			get;
			protected set;
		}

		public int MetaSize
		{
			get;
			set;
		}

		protected string Origin
		{
			get;
			set;
		}

		protected string BuildDate
		{
			get;
			set;
		}

		protected int Version
		{
			get;
			set;
		}

		public int NonRawSize
		{
			get;
			set;
		}

		public int FileStringSize
		{
			get;
			set;
		}

		public int FileStringOffset
		{
			get;
			set;
		}
		#endregion
	}
}
