namespace Org.BouncyCastle.Crypto
{
	/// <summary>Base interface for operators that create stream calculators of verifiers.</summary>
	public interface IVerifierFactory
	{
		/// <summary>The algorithm details object for this verifier.</summary>
		object AlgorithmDetails { get; }

		/// <returns>A stream calculator of verifiers.</returns>
		IStreamCalculator CreateCalculator();
	}
}
