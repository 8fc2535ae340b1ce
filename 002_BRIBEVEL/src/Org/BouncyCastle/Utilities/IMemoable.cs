using System;

namespace Org.BouncyCastle.Utilities
{
	/// <summary>
	/// Interface for memoable objects.
	/// </summary>
	public interface IMemoable
	{
		/// <summary>Return an object, the same type as the source, with the source's state copied into it.</summary>
        IMemoable Copy();

        /// <summary>
        /// Restore the value of the returned object from externally saved state.
        /// The value returned by this method will be the same type as the source.
        /// </summary>
        /// <param name="other">Object to set this's state to.</param>
        /// <throws cref="ArgumentException">
        /// If other's state does not match this object's internal type
        /// </throws>
        void Reset(IMemoable other);
	}
}
