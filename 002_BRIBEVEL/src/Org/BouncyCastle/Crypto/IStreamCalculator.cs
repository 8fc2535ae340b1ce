using System.IO;

namespace Org.BouncyCastle.Crypto
{
	/// <summary>Basic interface for a provider of IBlockResult interfaces.</summary>
	public interface IStreamCalculator
	{
		/// <summary>
		/// Returns a stream that will accept data for the purpose of calculating the IBlockResult.
		/// </summary>
		Stream Stream { get; }

		/// <summary>Return the result for the stream calculation.</summary>
		object GetResult();
	}
}
