/*
 * Turns a string into a run of decimal digits. It prefixes the current Unix timestamp plus
 * App.timeOffset, then adds to each character the key value at its position modulo 100 and writes
 * each sum as a zero-padded number of at least three digits.
 */
using System;
using System.Linq;
using System.Text;

namespace MerchantSeas
{
    public class EncryptQuery
    {
        // Placeholder key: supply the 100 shared key values.
        static int[] keyArray = new int[100];

        public static string Encrypt(string textToEncrypt) {
            textToEncrypt = (Misc.unixTimestamp()+App.timeOffset) + textToEncrypt;

            StringBuilder outSb = new StringBuilder(textToEncrypt.Length * 3);
            Char c;
            for (int i = 0; i < textToEncrypt.Length; i++) {
                c = textToEncrypt[i];
                int ci = c + keyArray[i%100];
                outSb.Append(ci.ToString("000"));
            }

            return outSb.ToString();
        }
    }
}
