using System;
using System.Text;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Extensions
{
    internal sealed class RC4Coding
    {
        private static readonly byte[] _base64Alphabet = new byte[]
        {
            0x41,0x42,0x43,0x44,0x45,0x46,0x47,0x48,0x49,0x4a,0x4b,0x4c,0x4d,0x4e,0x4f,0x50,0x51,0x52,0x53,0x54,0x55,0x56,0x57,0x58,0x59,0x5a,0x61,0x62,0x63,0x64,0x65,0x66,0x67,0x68,0x69,0x6a,0x6b,0x6c,0x6d,0x6e,0x6f,0x70,0x71,0x72,0x73,0x74,0x75,0x76,0x77,0x78,0x79,0x7a,0x30,0x31,0x32,0x33,0x34,0x35,0x36,0x37,0x38,0x39,0x2b,0x2f
        };

        private static readonly int[] _mask = new int[] 
        {
            0x00, 0x01, 0x03, 0x07, 0x0f, 0x1f, 0x3f, 0x7f, 0xff
        };

        private int _bitsRemaining;

        private uint _bitStorage;

        private byte[] _input;

        private int _inputSize;

        public string Decode(string s, uint key)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }

            var length = 128;

            if (s.Length > 50)
            {
                length = 2 * s.Length;
            }

            var str = new byte[length];
            for (int i = 0; i < length; i++)
            {
                str[i] = 0xea;
            }

            var array = new int[0x100];
            string str2 = s;
            for (var j = 0; j < 0x100; j++)
            {
                array[j] = -2;
            }

            for (var k = 0; k < 0x40; k++)
            {
                array[(int) _base64Alphabet[k]] = k;
                array[_base64Alphabet[k] | 0x80] = k;
                array[0x3d] = -1;
                array[0xbd] = -1;
            }

            _bitsRemaining = 0;
            _bitStorage = 0;
            var num4 = 0;
            var num6 = 0;
            for (var m = 0; m < str2.Length; m++)
            {
                num4 = str2[m];
                var num3 = array[num4 & 0x7f];
                if ((num3 >= -1) && (num3 >= 0))
                {
                    WriteBits((uint) (num3 & 0x3f), 6, ref str, ref num6);
                }
            }

            new RC4Key(key).DoIt(ref str, num6 - 1);
            for (var n = 0; n < length; n++)
            {
                if (str[n] == 0)
                {
                    length = n;
                    break;
                }
            }

            return Encoding.UTF8.GetString(str, 0, length);
        }

        public string Encode(string s, uint key)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }
            _input = Encoding.UTF8.GetBytes(s);
            Array.Resize(ref _input, _input.Length + 1);
            _inputSize = _input.Length;
            var entry = new RC4Key(key);
            entry.DoIt(ref _input, _input.Length - 1);
            var obj2 = new StringBuilder();
            var numBits = 6;
            uint bits;
            var lp = 0;
            _bitsRemaining = 0;
            _bitStorage = 0;
            for (bits = ReadBits(numBits, ref numBits, ref lp); numBits > 0; bits = ReadBits(numBits, ref numBits, ref lp))
            {
                obj2.Append((char) _base64Alphabet[(int) bits]);
            }

            while ((obj2.Length % 4) != 0)
            {
                obj2.Append("=");
            }

            return obj2.ToString();
        }

        private uint ReadBits(int numBits, ref int bitsRead, ref int lp)
        {
            uint num;
            while ((_bitsRemaining < numBits) && (lp < _inputSize))
            {
                var num2 = _input[lp++];
                _bitStorage = _bitStorage << 8;
                var num3 = _bitStorage;
                _bitStorage = (uint) (num3 | (num2 & 0xff));
                _bitsRemaining += 8;
            }

            if (_bitsRemaining < numBits)
            {
                num = _bitStorage << (numBits - _bitsRemaining);
                bitsRead = _bitsRemaining;
                _bitsRemaining = 0;
            }
            else
            {
                num = _bitStorage >> (_bitsRemaining - numBits);
                bitsRead = numBits;
                _bitsRemaining -= numBits;
            }

            return (uint) (num & _mask[numBits]);
        }

        private void WriteBits(uint bits, int numBits, ref byte[] output, ref int i)
        {
            _bitStorage = (uint) ((_bitStorage << numBits) | bits);
            _bitsRemaining += numBits;
            while (_bitsRemaining > 7)
            {
                var num = (int) (_bitStorage >> (_bitsRemaining - 8));
                output[i++] = (byte) (num & 0xff);
                _bitsRemaining -= 8;
            }
        }

        private sealed class RC4Key
        {
            private readonly byte[] _state = new byte[258];

            public RC4Key(uint dwKey)
            {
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
                byte num2 = 0;
                byte index = 0;
                for (var j = 0; j < 0x100; j++)
                {
                    index = (byte) ((buffer[num2] + _state[j]) + index);
                    SwapByte(ref _state[j], ref _state[index]);
                    num2 = (byte) ((num2 + 1) % buffer.Length);
                }
            }

            public void DoIt(ref byte[] buffer, int bufLen)
            {
                var num = _state[256];
                var num2 = _state[257];
                for (var i = 0; i < bufLen; i++)
                {
                    num += 1;
                    num2 = (byte) (num2 + _state[num]);
                    SwapByte(ref _state[num], ref _state[num2]);
                    buffer[i] = (byte) (buffer[i] ^ _state[(((byte) (_state[num] + _state[num2])) & 0xff)]);
                }

                _state[256] = num;
                _state[257] = num2;
            }

            private static void SwapByte(ref byte b1, ref byte b2)
            {
                var num = b1;
                b1 = b2;
                b2 = num;
            }
        }
    }
}
