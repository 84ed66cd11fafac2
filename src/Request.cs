/*
 * Decodes a server message of command id, type, expiry, state and length-prefixed content, and
 * encodes a client message of command id, the where byte and a 16-bit index. Both read and write
 * fields strictly in declaration order.
 */
using System;
using System.Security.Cryptography;
using LANRAREL.Common;

public class ChatEquipItemS2C
{
    public const int CHAT_EQUIP_ITEM = 0;
    public Int16 cmd_id;

    public int type;  //装备id
    public int expire_date;
    public uint state;
    public UInt16 content_length;
    public byte[] content;
    
    public ChatEquipItemS2C()
    {
        
    }

    public void Unmarshal(OctetsStreamLE os)
    {
        cmd_id = os.unmarshal_short();
        type = os.unmarshal_int();
        expire_date = os.unmarshal_int();
        state = os.unmarshal_uint();
        // content_length is unsigned 16-bit, so content holds 0 to 65535 bytes. A length of zero
        // yields an empty array.
        content_length = os.unmarshal_ushort();
        content = new byte[content_length];
        for (int i = 0; i < content.Length; i++)
        {
            content[i] = os.unmarshal_byte();
        }
    }
}

public class ChatEquipItemC2S
{
    public const int CHAT_EQUIP_ITEM = 0;
    public Int16 cmd_id;

    public byte where;  //背包类型
    public Int16 index;

    public ChatEquipItemC2S()
    {
    }

    public OctetsStreamLE Marshal(OctetsStreamLE os)
    {
        os.marshal(cmd_id);
        os.marshal(where);
        os.marshal(index);
        return os;
    }
}
