/*
 * XORs the UTF-8 bytes of a string with a repeating key and carries the result as Base64. Because
 * XOR undoes itself, one byte routine serves both directions. Encode and Decode use a key drawn
 * from a new GUID; Encrypt and Decrypt take the key as a string.
 */
using System;
using System.Text;

namespace Assets.Scripts.Common
{
    public class B64X
    {
        /// <summary>
        /// The 16 random bytes are created once per process, so text from Encode can only be read
        /// back by Decode in the same run.
        /// </summary>
        public static byte[] Key = Guid.NewGuid().ToByteArray();

        public static string Encode(string value)
        {            
            return Convert.ToBase64String(Encode(Encoding.UTF8.GetBytes(value), Key));
        }

        public static string Decode(string value)
        {
            return Encoding.UTF8.GetString(Encode(Convert.FromBase64String(value), Key));         
        }

        public static string Encrypt(string value, string key)
        {
            return Convert.ToBase64String(Encode(Encoding.UTF8.GetBytes(value), Encoding.UTF8.GetBytes(key)));
        }

        public static string Decrypt(string value, string key)
        {
            return Encoding.UTF8.GetString(Encode(Convert.FromBase64String(value), Encoding.UTF8.GetBytes(key))); 
        }

        /// <summary>
        /// Changes the array in place and returns that same array. Key bytes wrap around: with a
        /// 3-byte key, the fourth byte uses key[0] again. An empty key throws as soon as there is
        /// any input.
        /// </summary>
        private static byte[] Encode(byte[] bytes, byte[] key)
        {
            int j = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)(bytes[i] ^ key[j]);
                if (++j == key.Length)
                {
                    j = 0;
                }
            }
            return bytes;
        }
    }
}
