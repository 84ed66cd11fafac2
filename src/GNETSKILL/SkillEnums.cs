using System;
using System.Runtime.InteropServices;
using OpensslLibrary.Crypto;
using OpensslLibrary.X509;

namespace GNETSKILL
{
	/// <summary>
	/// RANGE_INVALID is -1, so RANGE_TARGET_POINT is 0, and default(SKILL_RANGE_TYPE) is
	/// RANGE_TARGET_POINT, not RANGE_INVALID.
	/// </summary>
	public enum SKILL_RANGE_TYPE
	{
		RANGE_INVALID = -1,
		RANGE_TARGET_POINT,
		RANGE_TARGET_BALL,
		RANGE_SELF_POINT,
		RANGE_SELF_LINE,
		RANGE_SELF_SECTOR,
		RANGE_SELF_BALL,
		RANGE_OWNER,
		RANGE_OWNER_BALL,
		RANGE_OWNER_LINE,
		RANGE_SELF_BALL_RANDOM,
		RANGE_SELF_RECT,
		RANGE_TO_TARGET_LINE,
		RANGE_GRABBED
	}

	public enum SKILL_SELECT_TYPE
	{
		SELECT_TARGET,
		SELECT_TARGET_BEGIN,
		SELECT_STICK,
		SELECT_SUBOBJECT,
		SELECT_NONE,
		/// <summary>
		/// SELECT_TYPE_COUNT is 5 only while it stays last; a member added after it is not counted.
		/// </summary>
		SELECT_TYPE_COUNT
	}

	public enum SKILL_TYPE
	{
		TYPE_ATTACK,
		TYPE_BLESS,
		TYPE_CURSE,
		TYPE_PASSIVE,
		/// <summary>
		/// TYPE_COUNT (4) counts the members before it; add new types above it.
		/// </summary>
		TYPE_COUNT
	}

	public enum SKILL_USEMODE
	{
		MODE_AUTO,
		MODE_HAND,
		MODE_WEAPON,
		MODE_TOOL,
		MODE_AURA,
		MODE_PASSIVE,
		MODE_SWITCH
	}

	public enum SKILL_WOUND_ENUM
	{
		SKILL_WOUND_NONE,
		SKILL_WOUND_LEFT,
		SKILL_WOUND_RIGHT,
		SKILL_WOUND_FORWARD,
		SKILL_WOUND_BACK,
		SKILL_WOUND_RANDOM,
		/// <summary>
		/// SKILL_WOUND_COUNT (6) includes SKILL_WOUND_NONE in its count.
		/// </summary>
		SKILL_WOUND_COUNT
	}

	public enum SUMMONER_DIE_PROC_TYPE
	{
		SUMMONER_DIE_PROC_TYPE_DIE,
		SUMMONER_DIE_PROC_TYPE_NO_MATTER,
		/// <summary>
		/// SUMMONER_DIE_PROC_NUM (2) counts the two handling types above it.
		/// </summary>
		SUMMONER_DIE_PROC_NUM
	}
}

namespace HttpProc
{
	public enum ERROR_CODE
	{
		/// <summary>
		/// ERR_OK is 0, so a default DownloadArgs or UploadArgs has error ERR_OK and state DEFAULT.
		/// </summary>
		ERR_OK,
		ERR_URL_PARSE,
		ERR_GET_ADDR,
		ERR_OVERFLOW,
		ERR_CREATE_FILE,
		ERR_REQ_DENIED,
		ERR_CONNECTION,
		ERR_UNKNOWN
	}

	public enum WORK_STATE
	{
		DEFAULT,
		START,
		WORKING,
		DONE,
		CANCELED,
		RET_ERROR,
		NET_ERROR
	}

	/// <summary>
	/// Struct passed to DownloadCallBack by value, so a callback that changes its fields does not
	/// change the caller's copy.
	/// </summary>
	public struct DownloadArgs
	{
		public WORK_STATE state;

		public ERROR_CODE error;

		public long totalBytes;

		public long receivedBytes;

		public double ReceiveProgress;

		/// <summary>
		/// This is an int while the totals are long, so it holds a per-report amount rather than a
		/// running file total.
		/// </summary>
		public int curReceivedBytes;

		public double receiveSpeed;
	}

	public delegate void DownloadCallBack(DownloadArgs e);

	public struct UploadArgs
	{
		public WORK_STATE state;

		public ERROR_CODE error;

		public long totalBytes;

		public long sentBytes;

		public double sendProgress;

		public double sendSpeed;
	}

	public delegate void UploadCallback(UploadArgs e);
}

namespace OpensslLibrary.Core
{
	/// <summary>
	/// Time and Thread are separate bits, so All (3) equals Time | Thread; a new option needs the
	/// next power of two, 4.
	/// </summary>
	[Flags]
	public enum DebugOptions
	{
		Time = 1,
		Thread = 2,
		All = 3
	}

	public enum MemoryCheck
	{
		Off,
		On,
		Enable,
		Disable
	}

	public delegate string PasswordHandler(bool verify, object userdata);
}

namespace OpensslLibrary.Crypto
{
	/// <summary>
	/// Field order and types mirror a native cipher structure; the IntPtr fields change size with
	/// the process bitness, so reordering or retyping a field shifts every offset after it.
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

	/// <summary>
	/// The ByValArray fields are inline buffers of fixed length (16, 16, 32 and 32 bytes), so
	/// SizeConst is part of the native layout, not just a capacity hint.
	/// </summary>
	public struct EVP_CIPHER_CTX
	{
		public IntPtr cipher;

		public IntPtr engine;

		public int encrypt;

		public int buf_len;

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

	/// <summary>
	/// Same layout rule as the cipher structures: keep the field order and types in step with the
	/// native digest context.
	/// </summary>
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
		public ArraySegment<byte>[] Keys;

		public byte[] IV;

		public byte[] Data;
	}
}

namespace OpensslLibrary.SSL
{
	public enum AuthenticationMethod
	{
		None,
		Rsa,
		Dss,
		DiffieHellman,
		Kerberos,
		ECDsa
	}

	public enum CipherAlgorithmType
	{
		None,
		Rc2,
		Rc4,
		Des,
		Idea,
		Fortezza,
		Camellia128,
		Camellia256,
		Seed,
		TripleDes,
		Aes,
		Aes128,
		Aes192,
		Aes256
	}

	/// <summary>
	/// Both out parameters must be assigned on every return path, even on failure.
	/// </summary>
	public delegate int ClientCertCallbackHandler(Ssl ssl, out X509Certificate cert, out CryptoKey key);

	public enum ExchangeAlgorithmType
	{
		None,
		RsaSign,
		RsaKeyX,
		DiffieHellman,
		Kerberos,
		Fortezza,
		ECDiffieHellman
	}

	internal enum HandshakeState
	{
		None,
		Renegotiate,
		InProcess,
		RenegotiateInProcess,
		Complete
	}

	public enum HashAlgorithmType
	{
		None,
		Md5,
		Sha1
	}

	public enum SslFileType
	{
		/// <summary>
		/// Numbering starts at 1, so a zero SslFileType matches no named member.
		/// </summary>
		PEM = 1,
		ASN1
	}

	/// <summary>
	/// Each mode is its own bit, so modes combine with | even without [Flags]; for example 1 | 4 is
	/// 5.
	/// </summary>
	public enum SslMode
	{
		SSL_MODE_ENABLE_PARTIAL_WRITE = 1,
		SSL_MODE_ACCEPT_MOVING_WRITE_BUFFER = 2,
		SSL_MODE_AUTO_RETRY = 4,
		SSL_MODE_NO_AUTO_CHAIN = 8
	}

	/// <summary>
	/// Protocol values are single bits, with Default (0x10) kept apart from Ssl2, Ssl3 and Tls.
	/// </summary>
	public enum SslProtocols
	{
		None = 0,
		Ssl2 = 1,
		Ssl3 = 2,
		Tls = 4,
		Default = 0x10
	}

	/// <summary>
	/// All (7) is High | Medium | Low.
	/// </summary>
	public enum SslStrength
	{
		High = 4,
		Medium = 2,
		Low = 1,
		All = 7
	}

	/// <summary>
	/// SSL_VERIFY_NONE is 0 and the others are bits 1, 2 and 4, so 0 cannot be combined with them.
	/// </summary>
	internal enum VerifyMode
	{
		SSL_VERIFY_NONE,
		SSL_VERIFY_PEER,
		SSL_VERIFY_FAIL_IF_NO_PEER_CERT,
		SSL_VERIFY_CLIENT_ONCE = 4
	}
}

namespace OpensslLibrary.X509
{
	public interface ISequenceNumber
	{
		int Next();
	}
}

namespace TuneSDK
{
	public enum TUNE_LEVEL
	{
		/// <summary>
		/// Each value equals its numeric suffix, so a cast from int gives a named member only for
		/// 10, 25, 30, 40, 45 and 50.
		/// </summary>
		TUNE_LEVEL_10 = 10,
		TUNE_LEVEL_25 = 25,
		TUNE_LEVEL_30 = 30,
		TUNE_LEVEL_40 = 40,
		TUNE_LEVEL_45 = 45,
		TUNE_LEVEL_50 = 50
	}
}

namespace BelraVex
{
	public enum ANIM_STOP_STATE
	{
		ANIM_NONE,
		ANIM_PLAY,
		ANIM_STOPING,
		ANIM_STOPED
	}

	public enum ATTACH_FOLLOW_TYPE
	{
		NONE,
		SURROUND,
		FLOAT
	}

	public enum ATTACK_ACTION_PLAY_STATE
	{
		INIT_ACTION,
		PRECACHE_DATA,
		LOADING_DATA,
		PLAYING,
		FINISHED
	}

	public enum AUDIO_FADE_TYPE
	{
		NONE,
		FADDIN,
		FADEOUT,
		FINISHED
	}

	public enum AUDIO_PLAY_TYPE
	{
		NONE,
		LOADING_CLIP,
		PLAYING,
		FINISHED,
		BEFORE_FADEIN,
		FADEINGOUT
	}

	internal enum ActVisibleType
	{
		All,
		Me
	}

	public enum ActionPlayType
	{
		PlayByName,
		Queued
	}

	public enum AnimationType
	{
		Stand,
		Run,
		Birth,
		Hit,
		Attack1,
		Attack2
	}

	public enum AnimatorParamType
	{
		TypeBool,
		TypeInt,
		TypeFloat
	}

	public enum AttackActionTriggerType
	{
		None,
		Wait,
		Action,
		Finish
	}

	public enum BEZIER_LOOP
	{
		LOOP_ONEWAY,
		LOOP_CICLE,
		LOOP_RETURN
	}

	public enum BUNDLE_PRETREATMENT_STATE
	{
		NONE,
		LOADING_DEPDENT_BUNDLE,
		LOADING_BUNDLE,
		LOADING_FAILED,
		FINISHED
	}

	public enum BUNDLE_QUOTE_STATE
	{
		NONE,
		LOADED,
		QUOTE,
		FREE
	}

	public enum BUNDLE_STATE
	{
		NO_DEPENDENT_PACKAGE,
		DEPENDENT_PACKAGE,
		NOT_UNLOAD_DEPENDENT_PACKAGE,
		NOT_UNLOAD_NO_DEPENDENT_PACKAGE,
		UI_ATLAS_NO_DEPENDENT_PACKAGE
	}

	public enum COLLIDE_DATA_FLAG
	{
		LOAD_CHF,
		LOAD_CBD
	}

	public enum COLLIDE_SHAPE
	{
		COLLIDE_WALL,
		COLLIDE_BOX,
		COLLIDE_CLINDER
	}

	public enum CameraShakeType
	{
		UpAndDown,
		LeftAndRight
	}

	public enum CastShadows
	{
		Invalid = -1,
		Default,
		Yes,
		No
	}

	public enum DEBUG_FLAG
	{
		/// <summary>
		/// Single-bit values (1 and 2), so both flags can be held together as 3.
		/// </summary>
		HEIGHT_MAP = 1,
		CONVEX_DATA = 2
	}

	public enum DLCFILE_STATE
	{
		BEGIN,
		LOADING,
		COMPARE,
		FINISHED
	}
}
