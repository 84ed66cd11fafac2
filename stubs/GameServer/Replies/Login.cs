// Stand-in for the game's link server: the login. Challenge (a nonce) -> the client's Response
// (HMAC-MD5 of the nonce keyed with MD5(account + password)) -> KeyExchange (the server's nonce;
// the client's RC4 key is HMAC-MD5(proof, that nonce)) -> the client's KeyExchange (its nonce; the
// server's key is HMAC-MD5(proof, it)) -> OnlineAnnounce.
// The proof hides the password, so the stand-in cannot learn it: it sends the same challenge nonce
// for its whole run, keeps an account's first proof (the account is made at its first login) and
// refuses a later login whose proof differs, that is, a wrong password.
using System.Linq;
using System.Security.Cryptography;
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	static class Login
	{
		/// <summary>The client refuses a challenge of a code version above its own, 7.</summary>
		const int CodeVersion = 7;
		static readonly byte[] challengeNonce = RandomNumberGenerator.GetBytes(16);
		/// <summary>The server's switches the client reads from the challenge (UEFunctionSwtich): the
		/// functions this server offers.</summary>
		static readonly long FuncMask = new[] {
			UEFunctionSwtich.FUNC_TYPE.FUNC_GRAB_RANKLIST,
			UEFunctionSwtich.FUNC_TYPE.FUNC_BATTLE,
			UEFunctionSwtich.FUNC_TYPE.FUNC_CHAOS_WAR,
			UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_VIP,
			UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_CHARGE,
			UEFunctionSwtich.FUNC_TYPE.FUNC_GIFT_CARD,
			UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_SPREAD,
		}.Aggregate(0L, (mask, f) => mask | 1L << (int)f);

		public static void Challenge(Link link)
		{
			Challenge c = new Challenge();
			c.nonce = new Octets(challengeNonce);
			c.server_time = World.Now;
			c.timezone_bias = -(int)System.TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes;
			c.version = CodeVersion;
			c.func_mask = FuncMask;
			link.Send(c);
			link.Log("connected, Challenge sent");
		}

		[Protocol(LANRAREL.Response.PROTOCOL_TYPE)]
		static void Response(Link link, Response p)
		{
			string name = p.accountname.ToString();
			byte[] proof = p.response.getBytes();
			lock (World.Lock)
			{
				Account account = World.Find(name);
				if (account == null)
				{
					account = World.CreateAccount(name, proof);
					link.Log("new account " + name);
				}
				else if (!account.Proof.SequenceEqual(proof))
				{
					ErrorInfo error = new ErrorInfo();
					error.errcode = (int)NET_ERROR.ERR_INVALID_PASSWORD;
					error.info = new Octets("wrong password");
					link.Send(error);
					link.Log("wrong password for " + name + ", refused");
					link.Closing = true;
					return;
				}
				link.Account = account;
			}
			link.Proof = proof;
			link.KeyNonce = RandomNumberGenerator.GetBytes(16);
			KeyExchange k = new KeyExchange();
			k.nonce = new Octets(link.KeyNonce);
			link.Send(k);
			link.CipherIn(HMACMD5.HashData(proof, link.KeyNonce));
		}

		[Protocol(LANRAREL.KeyExchange.PROTOCOL_TYPE)]
		static void KeyExchange(Link link, KeyExchange p)
		{
			link.CipherOut(HMACMD5.HashData(link.Proof, p.nonce.getBytes()));
			OnlineAnnounce a = new OnlineAnnounce();
			a.accountid = new Octets(link.Account.Name);
			a.cluster_id = World.ClusterId;
			link.Send(a);
		}
	}
}
