using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Halo_2_Beta_Map.Map
{
	/// <summary>
	/// Reads one 32-byte tag index entry, made of three 4-character codes and five 4-byte ints, and
	/// works out its name and offsets.
	/// </summary>
	public class IndexEntry
	{
		/// <summary>
		/// Creates a new instance of the Halo_2_Beta_Map.Map.IndexEntry class.
		/// Has a very important role in the user-interface, as an item in the TreeView that represents any file,
		/// is that file casted to this class. The initializer method automatically reads the information it
		/// needs from the binary file, and performs any nessesary calculations to gain those values.
		/// </summary>
		/// <param name="HaloIO">The IndexHeader's Halo_2_Beta_Map.Map.IO.</param>
		/// <param name="IndexStart">The start of the Index Table.</param>
		/// <param name="FileIndex">The index of this file in the entire List of files.</param>
		/// <param name="SecondaryMagic">The difference between the write meta offset, and the virtual meta offset.</param>
		/// <param name="PrimaryMagic">The difference between the write file name offset, and the virtual file name offset.</param>
		public IndexEntry(IO HaloIO, int IndexStart, int FileIndex, int SecondaryMagic, int PrimaryMagic)
		{
			this.FileIndex = FileIndex;
			this.HaloIO = HaloIO;
			// Entries are 32 bytes each. For example, entry 3 with IndexStart 2000 starts at 2096.
			this.IndexEntryOffset = IndexStart + (this.FileIndex * 32);

			this.HaloIO.In.BaseStream.Position = this.IndexEntryOffset;

			// All three codes are read before the ints, which follow them in the file. Reordering
			// these reads would shift every field.
			char [] ChunkExt    = this.HaloIO.In.ReadChars(4);
			char [] ChunkParExt = this.HaloIO.In.ReadChars(4);
			char [] ChunkGrParExt = this.HaloIO.In.ReadChars(4);

			this.Identifier 			 = this.HaloIO.In.ReadInt32 ();
			this.VirtualFileNameOffset = this.HaloIO.In.ReadInt32 ();
			this.VirtualMetaOffset	 = this.HaloIO.In.ReadInt32 ();
			this.Size 					 = this.HaloIO.In.ReadInt32 ();
			this.Unknown			 	 = this.HaloIO.In.ReadInt32 ();

			this.FileNameOffset = this.VirtualFileNameOffset - PrimaryMagic;

			// The position is set on the shared stream, so the reader's next read starts at the
			// name.
			this.HaloIO.MapStream.Position = this.FileNameOffset;
			char NextChar = this.HaloIO.In.ReadChar ();
			List<char> FileNameChars = new List<char>();

			// The name runs up to a null character. If no null comes before the end of the file,
			// ReadChar throws EndOfStreamException.
			while (NextChar != '\0')
			{
				FileNameChars.Add (NextChar);
				NextChar = this.HaloIO.In.ReadChar ();
			}

			this.FileName = new string (FileNameChars.ToArray ());

			// The codes are stored in reverse byte order, like "tags" in the index header.
			Array.Reverse (ChunkExt);
			Array.Reverse (ChunkParExt);
			Array.Reverse (ChunkGrParExt);

			this.Extension = new string (ChunkExt);
			this.ParentExt = new string (ChunkParExt);
			this.GrandParentExt = new string (ChunkGrParExt);

			// An entry whose parent code is this marker string is shown as "none" instead.
			if (this.ParentExt == "����")
				this.ParentExt = "none";

			if (this.GrandParentExt == "����")
				this.GrandParentExt = "none";

			// An "sbsp" entry gets no meta offset from this table. -1 marks that, and the
			// in-memory offset is 0.
			if (this.Extension == "sbsp")
			{
				this.MetaOffset = -1;
				this.MetaOffsetInMemory = 0;
			}

			else
			{
				// For example, a virtual offset of 5000 with a SecondaryMagic of 3800 gives file
				// offset 1200.
				this.MetaOffset = this.VirtualMetaOffset - SecondaryMagic;
				// Adding the magic back gives the virtual value again as unsigned, 5000 in the
				// example above. A negative sum would wrap around when cast.
				this.MetaOffsetInMemory = (uint)(this.MetaOffset + SecondaryMagic);
			}

		}

		/// <summary>
		/// Assigns a value to the ExtensionIndex property. Typically, this class does not need to know it's index amongst other
		/// Files with the same extension, but it is used in file injection, rename, relocation. etc.
		/// </summary>
		/// <param name="ExtensionIndex">The index of this file among other files with the same file extension.</param>
		public void AssignExtensionIndex(int ExtensionIndex)
		{
			this.ExtensionIndex = ExtensionIndex;
		}

		/// <summary>
		/// Sets the offset of the meta data, and the size of the meta data. Typically used after
		/// a map is cleaned and defragmented to update the index table accordingly.
		/// </summary>
		public void SetData(int MetaOffset, int FileSize, int SecondaryMagic)
		{
            // VirtualMetaOffset and MetaOffsetInMemory both take the recomputed virtual value.
            this.VirtualMetaOffset = MetaOffset + SecondaryMagic;
			this.MetaOffsetInMemory = (uint)(MetaOffset + SecondaryMagic);
			this.MetaOffset 		= MetaOffset;
			this.Size 				= FileSize;
		}

		/// <summary>
		/// Only sets the meta offset.
		/// </summary>
		public void SetMetaOffset(int MetaOffset)
		{
			// MetaOffsetInMemory isn't recomputed here, so it keeps its earlier value.
			this.MetaOffset = MetaOffset;
		}

		/// <summary>
		/// Only set the meta size.
		/// </summary>
		public void SetFileSize(int FileSize)
		{
			this.Size = FileSize;
		}

		#region Fields and Properties
			protected int ExtensionIndex
			{
				get;
				set;
			}

			private IO HaloIO { get; set; }

			[Browsable(true)]
			[Category("File Identification")]
			[Description("The index of this file in the list of all the files in the map.")]
			public int FileIndex
			{
				get;
				protected set;
			}

			[Browsable(true)]
			[Description("The offset in the map of the start of this file's index entry.")]
			[Category("File Information")]
			public int IndexEntryOffset
			{
				get;
				protected set;
			}

			[Category("File Information")]
			[Browsable(true)]
			[Description("The offset of the name of the file in the FileNamesTable inside the IndexTable.")]
			public int FileNameOffset
			{
				get;
				protected set;
			}

			[Category("File Identification")]
			[Description("The extension of the file, also known as the tag-class.")]
			[Browsable(true)]
			public string Extension
			{
				get;
				protected set;
			}

			[Category("File Identification")]
			[Description("The parent extension of the file.")]
			[Browsable(true)]
			public string ParentExt
			{
				get;
				protected set;
			}

			[Description("The grand parent extension of the file.")]
			[Browsable(true)]
			[Category("File Identification")]
			public string GrandParentExt
			{
				get;
				protected set;
			}

	        [Description("The unique identifying number that is used to reference this file int the map's data.")]
			[Browsable(true)]
			[Category("File Identification")]

			public int Identifier
			{
				get;
				protected set;
			}

			[Browsable(true)]
			[Description("The virtual offset of the file name in the FileNamesTable. The FileNameOffset is calculated by subtracting the primary magic from this number.")]
			[Category("File Data")]
			public int VirtualFileNameOffset
			{
				get;
				protected set;
			}

			[Category("File Data")]
			[Description("The virtual offset of the start of the meta-data of the file. The MetaOffset is calculated by subtracting the secondary magic from this number.")]
			[Browsable(true)]
			public int VirtualMetaOffset
			{
				get;
				protected set;
			}

			[Browsable(true)]
			[Category("File Data")]
			[Description("The total size of the file's meta-data. (In bytes)")]

			public int Size
			{
				get;
				protected set;
			}

			[Browsable(false)]
			public int Unknown
			{
				get;
				protected set;
			}

			[Category("File Identification")]
			[Description("The name, or path of the file.")]
			[Browsable(true)]
			public string FileName
			{
				get;
				protected set;
			}

			[Browsable(true)]
			[Category("File Data")]
			[Description("The offset of the meta-data start of this file in the map file.")]
			public int MetaOffset
			{
				get;
				protected set;
			}

			[Description("The offset of the meta-data start of this file in XBOX Memory. This is used with Real-Time-Halo.")]
			[Browsable(true)]
			[Category("File Data")]
			public uint MetaOffsetInMemory
			{
				get;
				protected set;
			}
		#endregion
	}
}
