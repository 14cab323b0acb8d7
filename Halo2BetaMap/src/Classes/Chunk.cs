namespace Halo_2_Beta_Map.Classes
{
	/// <summary>
	/// Only holds the three values passed in. Offset stays 0 until a caller sets it.
	/// </summary>
	public class Chunk
	{
		/// <summary>
		/// Creates a new instance of Halo_2_Beta_Map.Classes.Chunk class.
		/// The unknown values here are fairly stable, and known values dont really change once they are obtained.
		/// In fact, the Chunk class is used to assist in the interpreting of meta-data. If the number of 
		/// pointers each meta-block has is known, then any necessary calculations can be taken.
		/// </summary>
		/// <param name="ChunkSize">The size of each chunk. This value is a pre-defined value in Halo-2, therefore it is always the same.</param>
		/// <param name="ChunkCount">The amount of chunks in a map. This value is a pre-defined value in Halo-2 therefore is always the same.</param>
		/// <param name="Pointer">Each chunk has a pointer which contains the amount of data created by it's corrisponding chunk.</param>
		public Chunk(int ChunkSize, int ChunkCount, int Pointer)
		{
			// No value is checked. Zero or negative sizes and counts are stored as they are.
			this.ChunkSize = ChunkSize;
			this.ChunkCount = ChunkCount;
			this.ChunkPointer = Pointer;
		}

		#region Fields and Properties
		/// <summary>
		/// Nothing here reads or writes the file, so setting Offset or ChunkPointer changes only
		/// this object.
		/// </summary>
		public int Offset
		{
			get;
			set;
		}

		public int ChunkCount
		{
			get;
			protected set;
		}

		public int ChunkSize
		{
			get;
			protected set;
		}

		public int ChunkPointer
		{
			get;
			set;
		}
		#endregion
	}
}
