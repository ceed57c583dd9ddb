using System;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

// This is the class for calling the Verify function. It uses the public key and purchasedata (string) along with the signature (string base64encoded)
public class GoogleSignatureVerify {
    private RSAParameters _rsaKeyInfo;

    public GoogleSignatureVerify(string GooglePublicKey) {
        var keyInfo = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(GooglePublicKey));
        byte[] exponent = keyInfo.Exponent.ToByteArray();
        byte[] modulus = keyInfo.Modulus.ToByteArray();

        int len = 0;
        for (int i = 0; i < modulus.Length; i++) {
            if (modulus[i] == 0) {
                len++;
            }
            else {
                break;
            }
        }
        byte[] modulus2 = new byte[modulus.Length - len];
        Array.Copy(modulus, len, modulus2, 0, modulus.Length - len);

        _rsaKeyInfo = new RSAParameters {
            Exponent = exponent,
            Modulus = modulus2
        };
    }

    // Verify - This function verifies with the .NET framework.
    public bool Verify(string Message, string Signature) {
        bool result;
        using (var rsa = new RSACryptoServiceProvider()) {
            rsa.ImportParameters(_rsaKeyInfo);

            var sha1 = new SHA1Managed();
            var encoder = new ASCIIEncoding();
            byte[] messageBytes = encoder.GetBytes(Message);

            result = rsa.VerifyData(messageBytes, sha1, Convert.FromBase64String(Signature));
        }

        return result;
    }
}
