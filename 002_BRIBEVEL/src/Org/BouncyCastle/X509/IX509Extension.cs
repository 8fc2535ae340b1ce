using System;

using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Utilities.Collections;

namespace Org.BouncyCastle.X509
{
    public interface IX509Extension
    {
        /// <summary>
        /// Get the set of critical Extension oids belonging to this object.
        /// </summary>
        /// <returns>The set of critical Extension oids as an ISet.</returns>
        ISet GetCriticalExtensionOids();

        /// <summary>
        /// Every extension is either critical or not, so the two sets together cover all OIDs.
        /// </summary>
        ISet GetNonCriticalExtensionOids();

        /// <summary>
        /// Get the octets of the value of the extension associated with the passed in Object Identifier.
        /// </summary>
        /// <param name="oid">The object identifier of interest.</param>
        /// <returns>The octet value of the extension associated with oid or null if OID not present.</returns>
        [Obsolete("Use version taking a DerObjectIdentifier instead")]
        Asn1OctetString GetExtensionValue(string oid);

        /// <summary>
        /// Preferred over the obsolete string overload; returns null when oid is absent.
        /// </summary>
        Asn1OctetString GetExtensionValue(DerObjectIdentifier oid);
    }
}
