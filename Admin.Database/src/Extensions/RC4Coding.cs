/*
 * Turns a string into a keyed, text-safe token and back. Encode takes the UTF-8 bytes plus a
 * trailing zero byte, XORs all but that zero with an RC4 keystream seeded from a 32-bit key, and
 * packs the bytes six bits at a time into characters from the alphabet table, padding to a
 * multiple of four. Decode reverses this: it unpacks the characters into bytes, runs the same
 * keystream over them and cuts the text at the first zero byte. ReadBits and WriteBits share the
 * bit-buffer fields, which each public call resets first, so one instance must not run two calls
 * at once.
 */
using System;
using System.Text;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Extensions
{
    internal sealed class RC4Coding
    {
        /// <summary>
        /// Maps a 6-bit value (0 to 63) to the character Encode writes, and Decode builds its
        /// reverse lookup from it.
        /// </summary>
        private static readonly byte[] _base64Alphabet = new byte[]
        {
            0x41,0x42,0x43,0x44,0x45,0x46,0x47,0x48,0x49,0x4a,0x4b,0x4c,0x4d,0x4e,0x4f,0x50,0x51,0x52,0x53,0x54,0x55,0x56,0x57,0x58,0x59,0x5a,0x61,0x62,0x63,0x64,0x65,0x66,0x67,0x68,0x69,0x6a,0x6b,0x6c,0x6d,0x6e,0x6f,0x70,0x71,0x72,0x73,0x74,0x75,0x76,0x77,0x78,0x79,0x7a,0x30,0x31,0x32,0x33,0x34,0x35,0x36,0x37,0x38,0x39,0x2b,0x2f
        };

        /// <summary>
        /// _mask[n] keeps the low n bits; for example, _mask[6] is 0x3f. ReadBits uses it to drop
        /// older bits still left in _bitStorage.
        /// </summary>
        private static readonly int[] _mask = new int[] 
        {
            0x00, 0x01, 0x03, 0x07, 0x0f, 0x1f, 0x3f, 0x7f, 0xff
        };

        /// <summary>
        /// Number of unread bits in _bitStorage. Only that many low bits matter; higher bits are
        /// stale and get shifted or masked away.
        /// </summary>
        private int _bitsRemaining;

        private uint _bitStorage;

        private byte[] _input;

        /// <summary>
        /// Byte count ReadBits may read from _input, including the appended terminator.
        /// </summary>
        private int _inputSize;

        public string Decode(string s, uint key)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }

            // Every four characters yield at most three bytes. So 128 bytes covers inputs up to 50
            // characters, and longer inputs get twice their length: 100 characters give a 200-byte
            // buffer for at most 75 bytes.
            var length = 128;

            if (s.Length > 50)
            {
                length = 2 * s.Length;
            }

            var buffer = new byte[length];
            for (int i = 0; i < length; i++)
            {
                buffer[i] = 0xea;
            }

            // Reverse lookup: -2 for characters outside the alphabet, the sextet value for
            // alphabet characters, and -1 for two codes. Only non-negative entries produce bits,
            // so everything else is skipped.
            var decodeTable = new int[0x100];
            for (var j = 0; j < 0x100; j++)
            {
                decodeTable[j] = -2;
            }

            for (var k = 0; k < 0x40; k++)
            {
                decodeTable[_base64Alphabet[k]] = k;
                decodeTable[_base64Alphabet[k] | 0x80] = k;
                decodeTable[0x3d] = -1;
                decodeTable[0xbd] = -1;
            }

            _bitsRemaining = 0;
            _bitStorage = 0;
            var character = 0;
            var bytesWritten = 0;
            for (var m = 0; m < s.Length; m++)
            {
                character = s[m];
                // Only the low 7 bits of the character select the table entry.
                var sextet = decodeTable[character & 0x7f];
                if ((sextet >= -1) && (sextet >= 0))
                {
                    // Every full 8 bits becomes one output byte, and fewer than 8 leftover bits at
                    // the end are dropped; for example, 4 characters give 24 bits, which is 3
                    // bytes.
                    WriteBits((uint) (sextet & 0x3f), 6, ref buffer, ref bytesWritten);
                }
            }

            // The last byte written is the zero terminator that Encode left unencrypted, so it is
            // excluded and stays zero. A fresh RC4Key with the same key reproduces Encode's
            // keystream, and the XOR undoes it.
            new RC4Key(key).DoIt(ref buffer, bytesWritten - 1);
            // Ends the text at the first zero byte, which is the terminator unless the original
            // text itself contained a zero character.
            for (var n = 0; n < length; n++)
            {
                if (buffer[n] == 0)
                {
                    length = n;
                    break;
                }
            }

            return Encoding.UTF8.GetString(buffer, 0, length);
        }

        public string Encode(string s, uint key)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }
            // A zero byte is appended as terminator and kept out of the XOR (length minus one), so
            // that Decode can find the end of the text after decrypting.
            _input = Encoding.UTF8.GetBytes(s);
            Array.Resize(ref _input, _input.Length + 1);
            _inputSize = _input.Length;
            var rc4Key = new RC4Key(key);
            rc4Key.DoIt(ref _input, _input.Length - 1);
            var encoded = new StringBuilder();
            var numBits = 6;
            uint bits;
            var position = 0;
            _bitsRemaining = 0;
            _bitStorage = 0;
            // Takes six bits per step until ReadBits reports zero bits read. For example, "A"
            // gives two bytes (16 bits), read as 6, 6 and a final 4 bits shifted up to a full
            // sextet, so three characters result.
            for (bits = ReadBits(numBits, ref numBits, ref position); numBits > 0; bits = ReadBits(numBits, ref numBits, ref position))
            {
                encoded.Append((char) _base64Alphabet[(int) bits]);
            }

            // Pads to a multiple of four, so the three characters from the example above become
            // four.
            while ((encoded.Length % 4) != 0)
            {
                encoded.Append("=");
            }

            return encoded.ToString();
        }

        /// <summary>
        /// Refills _bitStorage a byte at a time until it holds numBits or the input runs out, then
        /// returns the top numBits of the unread bits. When fewer remain, they are shifted left so
        /// the missing low bits are zero, bitsRead reports the real count and the buffer is
        /// emptied. With nothing left, bitsRead becomes 0, which ends Encode's loop.
        /// </summary>
        private uint ReadBits(int numBits, ref int bitsRead, ref int position)
        {
            uint bits;
            while ((_bitsRemaining < numBits) && (position < _inputSize))
            {
                var nextByte = _input[position++];
                _bitStorage = _bitStorage << 8;
                _bitStorage = (uint) (_bitStorage | (nextByte & 0xff));
                _bitsRemaining += 8;
            }

            if (_bitsRemaining < numBits)
            {
                bits = _bitStorage << (numBits - _bitsRemaining);
                bitsRead = _bitsRemaining;
                _bitsRemaining = 0;
            }
            else
            {
                bits = _bitStorage >> (_bitsRemaining - numBits);
                bitsRead = numBits;
                _bitsRemaining -= numBits;
            }

            return (uint) (bits & _mask[numBits]);
        }

        /// <summary>
        /// Appends numBits at the low end of _bitStorage and writes out each complete byte from the
        /// oldest bits, advancing the caller's index once per byte. Fewer than 8 bits stay stored
        /// for the next call.
        /// </summary>
        private void WriteBits(uint bits, int numBits, ref byte[] output, ref int i)
        {
            _bitStorage = (uint) ((_bitStorage << numBits) | bits);
            _bitsRemaining += numBits;
            while (_bitsRemaining > 7)
            {
                var nextByte = (int) (_bitStorage >> (_bitsRemaining - 8));
                output[i++] = (byte) (nextByte & 0xff);
                _bitsRemaining -= 8;
            }
        }

        /// <summary>
        /// Cipher state: a 256-byte permutation, with the two stream indexes carried between DoIt
        /// calls kept in slots 256 and 257.
        /// </summary>
        private sealed class RC4Key
        {
            private readonly byte[] _state = new byte[258];

            public RC4Key(uint dwKey)
            {
                // The key's bytes go in low byte first, followed by twelve zero bytes, giving a
                // 16-byte key that the schedule cycles through.
                var buffer = new[]
                {
                    (byte) dwKey,
                    (byte) (dwKey >> 8),
                    (byte) (dwKey >> 0x10),
                    (byte) (dwKey >> 0x18),
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00
                };
                for (var i = 0; i < 0x100; i++)
                {
                    _state[i] = (byte) i;
                }

                _state[0x100] = 0;
                _state[0x101] = 0;
                byte keyIndex = 0;
                byte index = 0;
                // Key schedule: each of the 256 slots is swapped with one chosen by the running
                // sum of key byte, slot value and previous choice. The byte casts make every sum
                // wrap at 256.
                for (var j = 0; j < 0x100; j++)
                {
                    index = (byte) ((buffer[keyIndex] + _state[j]) + index);
                    SwapByte(ref _state[j], ref _state[index]);
                    keyIndex = (byte) ((keyIndex + 1) % buffer.Length);
                }
            }

            /// <summary>
            /// XORs one keystream byte into each of the first bufLen positions, so running it again
            /// from a fresh state with the same key restores the data. The byte indexes wrap at 256
            /// and are saved back, so a later call continues the stream.
            /// </summary>
            public void DoIt(ref byte[] buffer, int bufLen)
            {
                var stateIndex = _state[256];
                var swapIndex = _state[257];
                for (var i = 0; i < bufLen; i++)
                {
                    stateIndex += 1;
                    swapIndex = (byte) (swapIndex + _state[stateIndex]);
                    SwapByte(ref _state[stateIndex], ref _state[swapIndex]);
                    buffer[i] = (byte) (buffer[i] ^ _state[(((byte) (_state[stateIndex] + _state[swapIndex])) & 0xff)]);
                }

                _state[256] = stateIndex;
                _state[257] = swapIndex;
            }

            private static void SwapByte(ref byte b1, ref byte b2)
            {
                var temp = b1;
                b1 = b2;
                b2 = temp;
            }
        }
    }
}
