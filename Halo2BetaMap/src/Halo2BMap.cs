using System.Collections.Generic;
using Halo_2_Beta_Map.Map;

namespace Halo_2_Beta_Map
{
	/// <summary>
	/// An opened map: its header, its tag index and its two string tables, all read once from the
	/// file when it is opened.
	/// </summary>
	public class Halo2BMap
	{
		#region Enums
		/// <summary>
		/// Where a raw data offset points, given by its top two bits.
		/// </summary>
		public enum RawLocation
		{
			RawTable = 0,
			Mainmenu = 1,
			Shared = 2,
			SinglePlayerShared = 3
		}
		#endregion

		#region Events
		public delegate void LogEventHandler(string Message);

		/// <summary>
		/// Raised by LogEvent, on whichever thread called it.
		/// </summary>
		public event LogEventHandler EventLogged;
		#endregion

		#region Constructor
		/// <summary>
		/// Creates a new instance of the Halo_2_Beta_Map.Halo2BMap class and reads the map.
		/// </summary>
		/// <param name="FileLocation">The full path of the map file.</param>
		public Halo2BMap(string FileLocation)
		{
			this.IO = new IO(FileLocation);
			this.Header = new Header(this.IO);
			this.IndexTableHeader = new IndexHeader(this.Header.IndexHeaderOffset, this.Header.MetaStart, this.IO);

			// IndexHeader leaves the IO closed, and IndexEntry reads with it open.
			this.IO.OpenIO();
			int IndexStart = this.Header.IndexHeaderOffset + this.IndexTableHeader.IndexHeaderSize;
			this.IndexEntries = new List<IndexEntry>();
			for (int i = 0; i < this.IndexTableHeader.IndexCount; i++)
				this.IndexEntries.Add(new IndexEntry(this.IO, IndexStart, i, this.IndexTableHeader.SecondaryMagic, this.IndexTableHeader.PrimaryMagic));

			// Each string's offset in the index is relative to the start of the string table.
			this.StringTable = new string[this.Header.StringCount];
			for (int i = 0; i < this.Header.StringCount; i++)
			{
				this.IO.In.BaseStream.Position = this.Header.StringIndexOffset + (i * 4);
				this.IO.In.BaseStream.Position = this.Header.StringTableOffset + this.IO.In.ReadInt32();
				this.StringTable[i] = ReadNullTerminated();
			}

			char[] trimChars = { '\0' };
			this.String128Table = new string[this.Header.StringCount];
			for (int i = 0; i < this.Header.StringCount; i++)
			{
				this.IO.In.BaseStream.Position = this.Header.Strings128Offset + (i * 128);
				this.String128Table[i] = new string(this.IO.In.ReadChars(128)).Trim(trimChars);
			}
			this.IO.CloseIO();
		}
		#endregion

		#region Methods
		private string ReadNullTerminated()
		{
			List<char> Chars = new List<char>();
			char NextChar = this.IO.In.ReadChar();
			while (NextChar != '\0')
			{
				Chars.Add(NextChar);
				NextChar = this.IO.In.ReadChar();
			}
			return new string(Chars.ToArray());
		}

		/// <summary>
		/// The index entry whose Identifier is the given ident, or null when none has it.
		/// </summary>
		public IndexEntry GetEntryFromIdent(int Ident)
		{
			return this.IndexEntries.Find(Entry => Entry.Identifier == Ident);
		}

		/// <summary>
		/// Tells where a raw offset points and clears the two location bits from it.
		/// </summary>
		/// <param name="RawOffset">The raw offset as stored; left as the offset within its location.</param>
		public static RawLocation RawLocator(ref int RawOffset)
		{
			RawLocation Location = (RawLocation)((uint)RawOffset >> 30);
			RawOffset &= 0x3FFFFFFF;
			return Location;
		}

		/// <summary>
		/// Raises EventLogged with the message.
		/// </summary>
		public void LogEvent(string Message)
		{
			LogEventHandler Handler = this.EventLogged;
			if (Handler != null)
				Handler(Message);
		}
		#endregion

		#region Fields and Properties
		public IO IO { get; protected set; }

		public Header Header { get; protected set; }

		public IndexHeader IndexTableHeader { get; protected set; }

		/// <summary>
		/// Every tag of the map, in index order.
		/// </summary>
		public List<IndexEntry> IndexEntries { get; protected set; }

		public string[] StringTable { get; protected set; }

		public string[] String128Table { get; protected set; }
		#endregion
	}
}
