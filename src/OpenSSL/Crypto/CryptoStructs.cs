/*
 * Managed mirrors of OpenSSL's cipher, cipher-context and digest-context structs for marshaling,
 * plus an Envelope that holds sealed keys, an IV and data.
 */
using System;
using System.Runtime.InteropServices;

namespace OpenSSL.Crypto
{
	/// <summary>
	/// Fields must keep this order and these types, since marshaling maps them onto the native
	/// struct by position.
	/// </summary>
	public struct EVP_CIPHER
	{
		public int nid;

		public int block_size;

		public int key_len;

		public int iv_len;

		public uint flags;

		public IntPtr init;

		public IntPtr do_cipher;

		public IntPtr cleanup;

		public int ctx_size;

		public IntPtr set_asn1_parameters;

		public IntPtr get_asn1_parameters;

		public IntPtr ctrl;

		public IntPtr app_data;
	}

	public struct EVP_CIPHER_CTX
	{
		public IntPtr cipher;

		public IntPtr engine;

		public int encrypt;

		public int buf_len;

		/// <summary>
		/// ByValArray with SizeConst keeps each buffer inline at a fixed length: 16 bytes for oiv
		/// and iv, 32 for buf and final. This matches the native layout, so these arrays need that
		/// length when the struct is marshaled.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public byte[] oiv;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public byte[] iv;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public byte[] buf;

		public int num;

		public IntPtr app_data;

		public int key_len;

		public uint flags;

		public IntPtr cipher_data;

		public int final_used;

		public int block_mask;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public byte[] final;
	}

	public struct EVP_MD_CTX
	{
		public IntPtr digest;

		public IntPtr engine;

		public uint flags;

		public IntPtr md_data;

		public IntPtr pctx;

		public IntPtr update;
	}

	public struct Envelope
	{
		/// <summary>
		/// Each segment presumably holds one encrypted key, and ArraySegment lets a key be a slice
		/// of a larger buffer.
		/// </summary>
		public ArraySegment<byte>[] Keys;

		public byte[] IV;

		public byte[] Data;
	}
}
