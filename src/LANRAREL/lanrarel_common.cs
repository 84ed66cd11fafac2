/*
 * Defines ten network protocol messages, each a Protocol subclass whose constructor passes its
 * type number to the base and repeats it in PROTOCOL_TYPE. To send a message, marshal writes its
 * fields into an OctetsStream in declaration order; unmarshal reads them back in that same order.
 * Primitive fields are read through ref, and reference-typed fields are passed as the objects the
 * constructor already allocated. Clone copies value fields and calls Clone() on the
 * reference-typed ones. SizePolicy gives each type its own ceiling of 128, 256 or 512.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Message 801, laid out as two long role ids, a uint uclient_sid and then name as raw Octets.
    /// </summary>
    public class AddFriend : Protocol
    {
        /// <summary>
        /// name is allocated here because unmarshal receives it without ref and so cannot replace
        /// it; it works on the object that exists when unmarshal is called.
        /// </summary>
        public AddFriend() : base(801)
        {
            this.src_roleid = 0L;
            this.dst_roleid = 0L;
            this.uclient_sid = 0U;
            this.name = new Octets();
        }

        /// <summary>
        /// Value fields are copied, and name goes through its own Clone() instead of being assigned
        /// by reference.
        /// </summary>
        public override object Clone()
        {
            return new AddFriend
            {
                src_roleid = src_roleid,
                dst_roleid = dst_roleid,
                uclient_sid = uclient_sid,
                name = (Octets) name.Clone()
            };
        }

        /// <summary>
        /// The field order here is the wire format, and unmarshal must read in exactly this order,
        /// so adding or moving a field means changing both methods together.
        /// </summary>
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(src_roleid);
            os.marshal(dst_roleid);
            os.marshal(uclient_sid);
            os.marshal(name);
            return os;
        }

        /// <summary>
        /// The order must match marshal field for field: swapping the two role ids here would
        /// silently exchange them on every received message.
        /// </summary>
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref src_roleid);
            os.unmarshal(ref dst_roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(name);
            return os;
        }

        /// <summary>
        /// Accepts any size up to 256, negative values included; for example 256 passes and 257
        /// fails.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size < 0 || size <= 256;
        }

        /// <summary>
        /// Same value as the base constructor argument above, 801.
        /// </summary>
        public const int PROTOCOL_TYPE = 801;

        public long src_roleid;

        public long dst_roleid;

        public uint uclient_sid;

        public Octets name;
    }

    /// <summary>
    /// Message 802, laid out as an int retcode, src_roleid, uclient_sid and a nested
    /// Rpcdata.FriendInfo, in that order.
    /// </summary>
    public class AddFriend_Re : Protocol
    {
        public AddFriend_Re() : base(802)
        {
            this.retcode = 0;
            this.src_roleid = 0L;
            this.uclient_sid = 0U;
            // friendinfo is allocated for the same reason as name in AddFriend: unmarshal gets it
            // without ref.
            this.friendinfo = new Rpcdata.FriendInfo();
        }

        public override object Clone()
        {
            // friendinfo is cloned rather than shared by reference, while the three value fields
            // are copied directly.
            return new AddFriend_Re
            {
                retcode = retcode,
                src_roleid = src_roleid,
                uclient_sid = uclient_sid,
                friendinfo = (Rpcdata.FriendInfo) friendinfo.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(src_roleid);
            os.marshal(uclient_sid);
            os.marshal(friendinfo);
            return os;
        }

        /// <summary>
        /// friendinfo is read last, after the int, long and uint, mirroring marshal.
        /// </summary>
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref retcode);
            os.unmarshal(ref src_roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(friendinfo);
            return os;
        }

        /// <summary>
        /// Same 256 ceiling as AddFriend.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size < 0 || size <= 256;
        }

        public const int PROTOCOL_TYPE = 802;

        public int retcode;

        public long src_roleid;

        public uint uclient_sid;

        public Rpcdata.FriendInfo friendinfo;
    }

    /// <summary>
    /// Message 803 carries only value fields, so Clone is a plain field copy and the constructor
    /// allocates nothing.
    /// </summary>
    public class AddFriendResponse : Protocol
    {
        public AddFriendResponse() : base(803)
        {
            this.src_roleid = 0L;
            this.dst_roleid = 0L;
            this.uclient_sid = 0U;
        }

        public override object Clone()
        {
            return new AddFriendResponse
            {
                src_roleid = src_roleid,
                dst_roleid = dst_roleid,
                uclient_sid = uclient_sid
            };
        }

        /// <summary>
        /// Two longs then a uint; no nested objects are written.
        /// </summary>
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(src_roleid);
            os.marshal(dst_roleid);
            os.marshal(uclient_sid);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref src_roleid);
            os.unmarshal(ref dst_roleid);
            os.unmarshal(ref uclient_sid);
            return os;
        }

        /// <summary>
        /// Accepts up to 256, negatives included.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size < 0 || size <= 256;
        }

        public const int PROTOCOL_TYPE = 803;

        public long src_roleid;

        public long dst_roleid;

        public uint uclient_sid;
    }

    /// <summary>
    /// Message 814 has the same three fields in the same wire order as AddFriendResponse, so the
    /// two encode identically and differ only in their type number.
    /// </summary>
    public class AddToBlackList : Protocol
    {
        public AddToBlackList() : base(814)
        {
            this.src_roleid = 0L;
            this.dst_roleid = 0L;
            this.uclient_sid = 0U;
        }

        public override object Clone()
        {
            return new AddToBlackList
            {
                src_roleid = src_roleid,
                dst_roleid = dst_roleid,
                uclient_sid = uclient_sid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(src_roleid);
            os.marshal(dst_roleid);
            os.marshal(uclient_sid);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref src_roleid);
            os.unmarshal(ref dst_roleid);
            os.unmarshal(ref uclient_sid);
            return os;
        }

        /// <summary>
        /// Accepts up to 256, negatives included.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size < 0 || size <= 256;
        }

        public const int PROTOCOL_TYPE = 814;

        public long src_roleid;

        public long dst_roleid;

        public uint uclient_sid;
    }

    /// <summary>
    /// Message 815 carries retcode, uclient_sid and an Rpcdata.BlackInfo, and has no role id field
    /// of its own.
    /// </summary>
    public class AddToBlackList_Re : Protocol
    {
        public AddToBlackList_Re() : base(815)
        {
            this.retcode = 0;
            this.uclient_sid = 0U;
            // blackinfo is allocated so that unmarshal, which receives it without ref, has an
            // object to work on.
            this.blackinfo = new Rpcdata.BlackInfo();
        }

        public override object Clone()
        {
            return new AddToBlackList_Re
            {
                retcode = retcode,
                uclient_sid = uclient_sid,
                blackinfo = (Rpcdata.BlackInfo) blackinfo.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(uclient_sid);
            os.marshal(blackinfo);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref retcode);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(blackinfo);
            return os;
        }

        /// <summary>
        /// The ceiling here is 512, twice that of the other friend and blacklist messages in this
        /// file.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size < 0 || size <= 512;
        }

        public const int PROTOCOL_TYPE = 815;

        public int retcode;

        public uint uclient_sid;

        public Rpcdata.BlackInfo blackinfo;
    }

    /// <summary>
    /// Message 943; agree is a single unsigned byte written last, after roleid, uclient_sid,
    /// league_id and inviter_id.
    /// </summary>
    public class AgreeJoinLeague : Protocol
    {
        public AgreeJoinLeague() : base(943)
        {
            this.roleid = 0L;
            this.uclient_sid = 0U;
            this.league_id = 0L;
            this.inviter_id = 0L;
            this.agree = 0;
        }

        public override object Clone()
        {
            return new AgreeJoinLeague
            {
                roleid = roleid,
                uclient_sid = uclient_sid,
                league_id = league_id,
                inviter_id = inviter_id,
                agree = agree
            };
        }

        /// <summary>
        /// Two longs follow uclient_sid here, so league_id and inviter_id must keep this relative
        /// order or their values swap on decode.
        /// </summary>
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(uclient_sid);
            os.marshal(league_id);
            os.marshal(inviter_id);
            os.marshal(agree);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(ref league_id);
            os.unmarshal(ref inviter_id);
            os.unmarshal(ref agree);
            return os;
        }

        /// <summary>
        /// Accepts up to 128, negatives included.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size < 0 || size <= 128;
        }

        public const int PROTOCOL_TYPE = 943;

        public long roleid;

        public uint uclient_sid;

        public long league_id;

        public long inviter_id;

        public byte agree;
    }

    /// <summary>
    /// Message 944 also carries agree. Unlike AddFriend_Re, its retcode is a uint, so the uint
    /// overloads of marshal and unmarshal are the ones chosen.
    /// </summary>
    public class AgreeJoinLeague_Re : Protocol
    {
        public AgreeJoinLeague_Re() : base(944)
        {
            this.retcode = 0U;
            this.roleid = 0L;
            this.uclient_sid = 0U;
            this.agree = 0;
        }

        public override object Clone()
        {
            return new AgreeJoinLeague_Re
            {
                retcode = retcode,
                roleid = roleid,
                uclient_sid = uclient_sid,
                agree = agree
            };
        }

        /// <summary>
        /// retcode is written first as a uint, followed by roleid, uclient_sid and the agree byte.
        /// </summary>
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(roleid);
            os.marshal(uclient_sid);
            os.marshal(agree);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref retcode);
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(ref agree);
            return os;
        }

        /// <summary>
        /// Accepts up to 128, negatives included.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size < 0 || size <= 128;
        }

        public const int PROTOCOL_TYPE = 944;

        public uint retcode;

        public long roleid;

        public uint uclient_sid;

        public byte agree;
    }

    /// <summary>
    /// Message 152 starts with account_id as Octets rather than a role id, followed by uclient_sid,
    /// an Rpcdata.RoleForbid and a signed-byte disconnect.
    /// </summary>
    public class AnnounceForbidInfo : Protocol
    {
        public AnnounceForbidInfo() : base(152)
        {
            // account_id and forbid are both allocated because unmarshal receives them without
            // ref.
            this.account_id = new Octets();
            this.uclient_sid = 0U;
            this.forbid = new Rpcdata.RoleForbid();
            this.disconnect = 0;
        }

        public override object Clone()
        {
            // account_id and forbid are cloned; uclient_sid and disconnect are copied as values.
            return new AnnounceForbidInfo
            {
                account_id = (Octets) account_id.Clone(),
                uclient_sid = uclient_sid,
                forbid = (Rpcdata.RoleForbid) forbid.Clone(),
                disconnect = disconnect
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(account_id);
            os.marshal(uclient_sid);
            os.marshal(forbid);
            os.marshal(disconnect);
            return os;
        }

        /// <summary>
        /// account_id and forbid are passed as objects, while uclient_sid and disconnect go through
        /// ref.
        /// </summary>
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(account_id);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(forbid);
            os.unmarshal(ref disconnect);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            return size < 0 || size <= 256;
        }

        public const int PROTOCOL_TYPE = 152;

        public Octets account_id;

        public uint uclient_sid;

        public Rpcdata.RoleForbid forbid;

        /// <summary>
        /// Signed byte, unlike the unsigned agree in the league messages, so a different marshal
        /// overload applies.
        /// </summary>
        public sbyte disconnect;
    }

    /// <summary>
    /// Message 401 holds an int unread_count and a UShortVector of mail ids as separate fields;
    /// nothing in this class ties the count to the vector's length.
    /// </summary>
    public class AnnounceNewMail : Protocol
    {
        public AnnounceNewMail() : base(401)
        {
            this.roleid = 0L;
            this.uclient_sid = 0U;
            this.unread_count = 0;
            // Allocated so unmarshal has a vector object to work on.
            this.mail_ids = new UShortVector();
        }

        public override object Clone()
        {
            return new AnnounceNewMail
            {
                roleid = roleid,
                uclient_sid = uclient_sid,
                unread_count = unread_count,
                mail_ids = (UShortVector) mail_ids.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(uclient_sid);
            os.marshal(unread_count);
            os.marshal(mail_ids);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(ref unread_count);
            os.unmarshal(mail_ids);
            return os;
        }

        /// <summary>
        /// Accepts up to 128, negatives included.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size < 0 || size <= 128;
        }

        public const int PROTOCOL_TYPE = 401;

        public long roleid;

        public uint uclient_sid;

        public int unread_count;

        public UShortVector mail_ids;
    }

    /// <summary>
    /// Message 912 has three value fields; league_id comes after uclient_sid on the wire, not next
    /// to roleid.
    /// </summary>
    public class ApplyJoinLeague : Protocol
    {
        public ApplyJoinLeague() : base(912)
        {
            this.roleid = 0L;
            this.uclient_sid = 0U;
            this.league_id = 0L;
        }

        public override object Clone()
        {
            return new ApplyJoinLeague
            {
                roleid = roleid,
                uclient_sid = uclient_sid,
                league_id = league_id
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(uclient_sid);
            os.marshal(league_id);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(ref league_id);
            return os;
        }

        /// <summary>
        /// Accepts up to 128, negatives included.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size < 0 || size <= 128;
        }

        public const int PROTOCOL_TYPE = 912;

        public long roleid;

        public uint uclient_sid;

        public long league_id;
    }
}
