/*
 * Stand-in for the native DataLibrary.dll that DataComDefine calls (a Windows DLL with no build here).
 * EncryptByRSA encrypts an ANSI text with an RSA public key, given as the UTF-16 hex of its DER
 * SubjectPublicKeyInfo, by PKCS#1 v1.5 through OpenSSL and returns the base64 of the cipher text in a
 * buffer it allocates; FreeBufferA frees that buffer. NULL on any failure.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <openssl/evp.h>
#include <openssl/rsa.h>
#include <openssl/x509.h>

char *EncryptByRSA(const char *plainText, const uint16_t *publicKeyHex)
{
    size_t hexLength = 0, derLength, cipherLength = 0, i;
    unsigned char *der, *cipher = NULL;
    const unsigned char *cursor;
    char *result = NULL;
    EVP_PKEY *key;
    EVP_PKEY_CTX *context = NULL;

    if (plainText == NULL || publicKeyHex == NULL)
    {
        return NULL;
    }
    while (publicKeyHex[hexLength] != 0)
    {
        hexLength++;
    }
    derLength = hexLength / 2;
    der = malloc(derLength + 1);
    for (i = 0; i < derLength; i++)
    {
        char pair[3] = { (char)publicKeyHex[2 * i], (char)publicKeyHex[2 * i + 1], 0 };
        der[i] = (unsigned char)strtoul(pair, NULL, 16);
    }
    cursor = der;
    key = d2i_PUBKEY(NULL, &cursor, (long)derLength);
    if (key != NULL)
    {
        context = EVP_PKEY_CTX_new(key, NULL);
    }
    if (context != NULL && EVP_PKEY_encrypt_init(context) > 0
        && EVP_PKEY_CTX_set_rsa_padding(context, RSA_PKCS1_PADDING) > 0
        && EVP_PKEY_encrypt(context, NULL, &cipherLength, (const unsigned char *)plainText, strlen(plainText)) > 0)
    {
        cipher = malloc(cipherLength);
        if (EVP_PKEY_encrypt(context, cipher, &cipherLength, (const unsigned char *)plainText, strlen(plainText)) > 0)
        {
            result = malloc(4 * ((cipherLength + 2) / 3) + 1);
            EVP_EncodeBlock((unsigned char *)result, cipher, (int)cipherLength);
        }
    }
    free(cipher);
    free(der);
    EVP_PKEY_CTX_free(context);
    EVP_PKEY_free(key);
    return result;
}

void FreeBufferA(void *buffer)
{
    free(buffer);
}
