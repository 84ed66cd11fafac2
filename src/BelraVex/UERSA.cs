/*
 * Verification reads the whole file, finds the first signature marker in its bytes, base64-decodes
 * the text up to the end marker, imports the key into the provider and checks the SHA-1 of the
 * bytes before the marker. VerifyByText makes and disposes its own providers; VerifyByTextProvider
 * uses the caller's, whose key each call replaces.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BelraVex
{
    /// <summary>
    /// Checks a signed text file: the data, then a block
    /// "-----BEGIN ELEMENT SIGNATURE-----\n" base64 "-----END ELEMENT SIGNATURE-----" holding the
    /// RSA (PKCS#1 v1.5) signature of the SHA-1 of every byte before the block. The public key
    /// text is RSA key XML, or a PEM public key. Anything that does not verify is refused.
    /// </summary>
    public class UERSA
    {
        public const string SIGN_BEGIN = "-----BEGIN ELEMENT SIGNATURE-----\n";
        public const string SIGN_END = "-----END ELEMENT SIGNATURE-----";

        public bool VerifyByText(string path, string keyText)
        {
            using (RSACryptoServiceProvider provider = new RSACryptoServiceProvider())
            using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
            {
                return VerifyByTextProvider(path, keyText, provider, sha1);
            }
        }

        public bool VerifyByTextProvider(string path, string keyText, RSACryptoServiceProvider provider, SHA1CryptoServiceProvider sha1)
        {
            // No path, no key or no file is a plain false, with nothing read.
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(keyText) || !File.Exists(path))
            {
                return false;
            }

            try
            {
                byte[] content = File.ReadAllBytes(path);
                byte[] marker = Encoding.UTF8.GetBytes(SIGN_BEGIN);
                // The marker is searched in raw bytes so the signed prefix keeps its exact byte
                // length.
                int signIndex = IndexOf(content, marker);
                if (signIndex < 0)
                {
                    return false;
                }

                string signText = Encoding.UTF8.GetString(content, signIndex + marker.Length, content.Length - signIndex - marker.Length);
                int endIndex = signText.IndexOf(SIGN_END, StringComparison.Ordinal);
                // Without the end marker, all text after the begin marker is taken as the
                // signature.
                if (endIndex >= 0)
                {
                    signText = signText.Substring(0, endIndex);
                }
                byte[] signature = Convert.FromBase64String(signText.Trim());

                ImportKey(provider, keyText.Trim());
                // Only bytes 0..signIndex-1 are hashed: for "abc" followed by the block, signIndex
                // is 3 and three bytes are hashed.
                byte[] hash = sha1.ComputeHash(content, 0, signIndex);
                return provider.VerifyHash(hash, signature, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
            }
            catch (FormatException)
            {
                // These four exception kinds become false; any other reaches the caller.
                return false;
            }
            catch (CryptographicException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }

        private static void ImportKey(RSACryptoServiceProvider provider, string keyText)
        {
            // Text starting with "<" is read as XML key data; anything else goes to the PEM
            // reader.
            if (keyText.StartsWith("<", StringComparison.Ordinal))
            {
                provider.FromXmlString(keyText);
            }
            else
            {
                provider.ImportFromPem(keyText);
            }
        }

        private static int IndexOf(byte[] data, byte[] pattern)
        {
            // Plain scan from each start; the bound keeps i + k inside data, and a file shorter
            // than the marker gives -1.
            for (int i = 0; i + pattern.Length <= data.Length; ++i)
            {
                int k = 0;
                while (k < pattern.Length && data[i + k] == pattern[k])
                {
                    ++k;
                }
                if (k == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
