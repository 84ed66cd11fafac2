/*
 * Describes one server entry inside a zone: its name, address, cluster IDs, state flags and a set
 * of ports, filled from a comma-separated string and picked at random when connecting.
 */
using System;
public class UEServerInfo
{
	public UEServerInfo(UEServerZoneInfo parent)
	{
		Parent = parent;
	}
	public UEServerZoneInfo Parent { get;private set;}
	public string ServerName{get;set;}
	public string ServerAddress{get;set;}
	public int[] ServerPorts{get;set;}
	public int ServerClusterId{get;set;}
	public int OrigClusterId{get;set;}
	public SERVER_STATE SevState{get;set;}
	public bool IsNew{get;set;}
	public bool Recommand{get;set;}
	public bool IsResentServer{get;set;}
	public bool IsHide { get; set; }
	public bool IsInterService{get;set;}
	
	/// <summary>
	/// Picks one port uniformly at random; returns 0 when no ports were set.
	/// </summary>
	public ushort RadomPort(){
		if(ServerPorts==null){
			return 0;
		}
		System.Random r = new Random();
		int next = r.Next(0,ServerPorts.Length);
		return (ushort)ServerPorts[next];
	}

	public bool SetPorts(string port){
		if(string.IsNullOrEmpty(port))
		{
			return false;
		}
		string[] portseries = port.Split(new string[]{","},StringSplitOptions.RemoveEmptyEntries);
		if(portseries==null||portseries.Length==0){
			return false;
		}
		try {
			ServerPorts = new int[portseries.Length];
			for(int i = 0;i<portseries.Length;++i){
				int p =0;
				// A non-numeric entry leaves p at 0, so "80,x" stores ports 80 and 0; empty
				// entries such as ",," are dropped by the split.
				int.TryParse(portseries[i], out p);
				ServerPorts[i] = p;
			}
		
		}catch(Exception e){
			BelraVex.UELogMan.LogException(e);
			return false;
		}
		return true;
	}
}
