/*
 * Each read of MapNotLoadedException builds a new Exception, which IO.CloseIO throws.
 */
using System;

namespace Halo_2_Beta_Map.Map
{
	public class MapExceptions
	{
		public Exception MapNotLoadedException
		{
			get
			{
				return new Exception ("IO not set to an instance, or not open. Failed to perform operation");
			}
		}
	}
}
