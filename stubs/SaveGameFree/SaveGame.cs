// Stand-in for the BayatGames.SaveGameFree package: SaveGame keeps one file per identifier under
// UnityEngine.Application.persistentDataPath, holding the object as JSON written by
// UnityEngine.JsonUtility. With Encode set, the file holds the JSON encrypted with EncodePassword:
// AES-GCM under a key derived by PBKDF2 (SHA-256) from the password and a random salt, which is
// stored in the file next to the nonce and the tag. Load recognises an encrypted file by its leading
// marker and decrypts it with EncodePassword; a missing file, a wrong password or damaged data gives
// default(T).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
    public static class SaveGame
    {
        public static bool Encode;
        public static string EncodePassword;

        // Layout of an encrypted file: marker, salt, nonce, tag, then the encrypted JSON.
        private static readonly byte[] Marker = Encoding.ASCII.GetBytes("SGFE1");
        private const int SaltSize = 16;
        private const int NonceSize = 12;
        private const int TagSize = 16;
        private const int KeySize = 32;
        private const int Iterations = 10000;

        public static void Save<T>(string identifier, T obj)
        {
            string path = PathOf(identifier);
            string json = JsonUtility.ToJson(obj);
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            if (Encode)
            {
                bytes = Encrypt(bytes, EncodePassword ?? "");
            }

            string directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            // Written beside the target first, so a failed write does not spoil the previous save.
            string temporary = path + ".tmp";
            File.WriteAllBytes(temporary, bytes);
            File.Move(temporary, path, true);
        }

        public static T Load<T>(string identifier)
        {
            string path = PathOf(identifier);
            if (!File.Exists(path))
            {
                return default(T);
            }

            byte[] bytes = File.ReadAllBytes(path);
            try
            {
                if (StartsWithMarker(bytes))
                {
                    bytes = Decrypt(bytes, EncodePassword ?? "");
                }
                return JsonUtility.FromJson<T>(Encoding.UTF8.GetString(bytes));
            }
            catch (CryptographicException)
            {
                Debug.LogWarning("SaveGame: \"" + identifier + "\" cannot be decrypted with the current password.");
            }
            catch (Exception exception) when (exception is System.Text.Json.JsonException || exception is ArgumentException)
            {
                Debug.LogWarning("SaveGame: \"" + identifier + "\" does not hold valid data.");
            }
            return default(T);
        }

        public static bool Exists(string identifier)
        {
            return File.Exists(PathOf(identifier));
        }

        private static string PathOf(string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
            {
                throw new ArgumentNullException(nameof(identifier));
            }
            return Path.Combine(Application.persistentDataPath, identifier);
        }

        private static bool StartsWithMarker(byte[] bytes)
        {
            return bytes.Length >= Marker.Length + SaltSize + NonceSize + TagSize
                && bytes.AsSpan(0, Marker.Length).SequenceEqual(Marker);
        }

        private static byte[] DeriveKey(string password, byte[] salt)
        {
            return Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), salt, Iterations, HashAlgorithmName.SHA256, KeySize);
        }

        private static byte[] Encrypt(byte[] plain, string password)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
            byte[] nonce = RandomNumberGenerator.GetBytes(NonceSize);
            byte[] tag = new byte[TagSize];
            byte[] cipher = new byte[plain.Length];
            using (var aes = new AesGcm(DeriveKey(password, salt), TagSize))
            {
                aes.Encrypt(nonce, plain, cipher, tag);
            }

            byte[] result = new byte[Marker.Length + SaltSize + NonceSize + TagSize + cipher.Length];
            int offset = 0;
            foreach (byte[] part in new[] { Marker, salt, nonce, tag, cipher })
            {
                Buffer.BlockCopy(part, 0, result, offset, part.Length);
                offset += part.Length;
            }
            return result;
        }

        private static byte[] Decrypt(byte[] data, string password)
        {
            int offset = Marker.Length;
            byte[] salt = data.AsSpan(offset, SaltSize).ToArray();
            offset += SaltSize;
            byte[] nonce = data.AsSpan(offset, NonceSize).ToArray();
            offset += NonceSize;
            byte[] tag = data.AsSpan(offset, TagSize).ToArray();
            offset += TagSize;
            byte[] cipher = data.AsSpan(offset).ToArray();

            byte[] plain = new byte[cipher.Length];
            using (var aes = new AesGcm(DeriveKey(password, salt), TagSize))
            {
                // Throws (a CryptographicException) when the password is wrong or the data was altered.
                aes.Decrypt(nonce, cipher, tag, plain);
            }
            return plain;
        }
    }
}
