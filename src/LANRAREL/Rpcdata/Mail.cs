/*
 * Combines a MailHeader, an Octets body, a vector of RoleItem attachments and four long amounts
 * into one record. marshal writes the nested header and vector inline before the amounts and
 * unmarshal reads them in that order, so the layouts of MailHeader and RoleItem become part of
 * this one.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
public class Mail : MarshalData
{
	public MailHeader header;
	public Octets context;
	public RpcDataVector<RoleItem> attach_objs;
	public long attach_money;
	public long attach_bind_cash;
	public long attach_exp;
	public long attach_cash;
	public Mail()
	{
		header = new MailHeader();
		context = new Octets();
		attach_objs = new RpcDataVector<RoleItem>();
		attach_money = 0L;
		attach_bind_cash = 0L;
		attach_exp = 0L;
		attach_cash = 0L;
	}
	public override object Clone()
	{
		return new Mail{ header = (MailHeader)header.Clone(),context = (Octets)context.Clone(),attach_objs = (RpcDataVector<RoleItem>)attach_objs.Clone(),attach_money = attach_money,attach_bind_cash = attach_bind_cash,attach_exp = attach_exp,attach_cash = attach_cash };
	}
	public override OctetsStream marshal(OctetsStream os)
	{
		os.marshal(header);
		os.marshal(context);
		os.marshal(attach_objs);
		os.marshal(attach_money);
		os.marshal(attach_bind_cash);
		os.marshal(attach_exp);
		os.marshal(attach_cash);
		return os;
	}
	public override OctetsStream unmarshal(OctetsStream os)
	{
		// header, context and attach_objs are passed without ref, so unmarshal cannot replace them
		// and relies on the instances the constructor created.
		os.unmarshal(header);
		os.unmarshal(context);
		os.unmarshal(attach_objs);
		os.unmarshal(ref attach_money);
		os.unmarshal(ref attach_bind_cash);
		os.unmarshal(ref attach_exp);
		os.unmarshal(ref attach_cash);
		return os;
	}
}
}
