/*
 * Message of protocol type 1 carrying an Octets nonce, seven int fields (server_time,
 * timezone_bias, version and four data and task version numbers) and a long func_mask. marshal
 * writes the nonce first and func_mask last, and unmarshal reads them in exactly that sequence,
 * because a mismatch in any int shifts every later field. The nonce is filled in place by
 * unmarshal and copied through Octets.Clone.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class Challenge : Protocol
	{
		public const int PROTOCOL_TYPE = 1;
		public Octets nonce;
		public int server_time;
		public int timezone_bias;
		public int version;
		public int data_data_version;
		public int data_struct_version;
		public int task_data_version;
		public int task_struct_version;
		/// <summary>
		/// func_mask is the only long field and is read after all seven ints.
		/// </summary>
		public long func_mask;
		
		public Challenge() : base(1)
		{
			nonce = new Octets();
			server_time = 0;
			timezone_bias = 0;
			version = 0;
			data_data_version = 0;
			data_struct_version = 0;
			task_data_version = 0;
			task_struct_version = 0;
			func_mask = 0;
		}

		public override object Clone()
		{
			return new Challenge() { nonce = (Octets)nonce.Clone(), server_time = server_time, timezone_bias = timezone_bias, version = version, data_data_version = data_data_version, data_struct_version = data_struct_version, task_data_version = task_data_version, task_struct_version = task_struct_version, func_mask = func_mask };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(nonce);
			os.marshal(server_time);
			os.marshal(timezone_bias);
			os.marshal(version);
			os.marshal(data_data_version);
			os.marshal(data_struct_version);
			os.marshal(task_data_version);
			os.marshal(task_struct_version);
			os.marshal(func_mask);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(nonce);
			os.unmarshal(ref server_time);
			os.unmarshal(ref timezone_bias);
			os.unmarshal(ref version);
			os.unmarshal(ref data_data_version);
			os.unmarshal(ref data_struct_version);
			os.unmarshal(ref task_data_version);
			os.unmarshal(ref task_struct_version);
			os.unmarshal(ref func_mask);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts negative sizes or sizes up to 4096, and most of that allowance goes to the
			// variable-length nonce.
			return size < 0 || !(size > 4096);
		}
	}
}
