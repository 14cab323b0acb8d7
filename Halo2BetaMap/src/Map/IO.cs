using System.IO;

namespace Halo_2_Beta_Map.Map
{
    /// <summary>
    /// Owns the one FileStream for a map file, with a BinaryReader and BinaryWriter over it.
    /// Callers call OpenIO before reading and CloseIO afterwards.
    /// </summary>
    public class IO
    {
        #region Fields and Properties
        private string FileLocation { get; set; }
        public BinaryReader In { get; set; }
        public BinaryWriter Out { get; set; }
        public FileStream MapStream { get; set; }
		#endregion

		#region Constructor
		/// <summary>
		/// Creates a new instance of the Halo_2_Beta_Map.Map.IO class.
		/// Sets the fields and properties requred to perform I/O operations on the current map.
		/// </summary>
		/// <param name="FileLocation">The full path of the opened map file.</param>
		public IO(string FileLocation)
		{
			this.FileLocation = FileLocation;
			// This opens the file as soon as the object exists, so a missing file throws here.
			// OpenIO closes this stream at once and replaces it.
			this.MapStream = new FileStream(FileLocation, FileMode.Open);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Opens I/O operations.
		/// </summary>
		public void OpenIO()
		{
			// The current stream is closed before the file is reopened. Any reader or writer taken
			// from the old stream can't be used after this.
			this.MapStream.Close();
			this.MapStream = new FileStream(this.FileLocation, FileMode.Open);
			// The reader and writer share one stream and so one position. A read moves the
			// position for the next write, and the reverse.
			this.In = new BinaryReader(this.MapStream);
			this.Out = new BinaryWriter(this.MapStream);
		}

		/// <summary>
		/// Opens I/O operations with a specified FileMode.
		/// </summary>
		/// <param name="FileMode">The desired FileMode for I/O operations.</param>
		public void OpenIO(FileMode FileMode)
		{
			this.MapStream.Close();
			this.MapStream = new FileStream(this.FileLocation, FileMode);
			this.In = new BinaryReader(this.MapStream);
			this.Out = new BinaryWriter(this.MapStream);
		}

		/// <summary>
		/// Closes I/O operations.
		/// </summary>
		public void CloseIO()
		{
			// The non-short-circuit | checks both. Calling this before any OpenIO throws instead
			// of failing with a null reference.
			if (this.In == null | this.Out == null)
				throw new MapExceptions ().MapNotLoadedException;

			this.MapStream.Close ();
			this.In.Close ();
			this.Out.Close ();
		}
		#endregion
	}
}
