/*
 * Turns stored server values into a SecureString and back, using RC4Coding with one fixed key so
 * that Decode accepts what Encode produced. Each call creates a new RC4Coding, so no bit-buffer
 * state is shared between calls.
 */
using System.Security;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Extensions
{
    public sealed class ServerConverter
    {
        private const uint _key = 0xA073BFA7;

        /// <summary>
        /// Decode '<paramref name="s"/>' to SecureString.
        /// </summary>
        /// <param name="s">The entry to decode.</param>
        /// <returns>Instance of SecureString which represent decoded value of <paramref name="s"/> otherwise empty SecureString.</returns>
        public SecureString Decode(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return new SecureString();
            }

            // Yields the plain text, which is then copied character by character into the
            // SecureString.
            var value = new RC4Coding().Decode(s, _key);

            var result = new SecureString();
            for (var i = 0; i < value.Length; i++)
            {
                result.AppendChar(value[i]);
            }

            return result;
        }

        /// <summary>
        /// Encode '<paramref name="s"/>'.
        /// </summary>
        /// <param name="s">The entry that need to encode.</param>
        /// <returns>Encoded entry.</returns>
        public string Encode(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                // Null or empty input comes back unchanged, so null stays null here, while Decode
                // turns both null and empty into an empty SecureString.
                return s;
            }

            return new RC4Coding().Encode(s, _key);
        }
    }
}
