// Key holder and cipher for the files the framework stores encrypted (a repeating-key XOR).
namespace kairo.unity.io
{
	public static class Encrypter
	{
		static byte[] key_ = new byte[0];

		public static void SetEncryptionKey(byte[] key)
		{
			key_ = key == null ? new byte[0] : (byte[])key.Clone();
		}

		// XOR with the key; applying it twice gives the input back.
		public static byte[] Crypt(byte[] data)
		{
			if (data == null || key_.Length == 0) return data;
			byte[] r = new byte[data.Length];
			for (int i = 0; i < data.Length; i++) r[i] = (byte)(data[i] ^ key_[i % key_.Length]);
			return r;
		}
	}

	// Holds the key the original checked packed assets with; assets here are plain files, so it is only kept.
	public static class AssetReader
	{
		static long[] key_;
		static bool enabled_;

		public static void SetSecurity(long[] key, bool enabled)
		{
			key_ = key;
			enabled_ = enabled;
		}
	}
}
