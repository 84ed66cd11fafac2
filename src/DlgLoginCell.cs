/// <summary>
/// Grid cell holding labels for a server's name, address and port.
/// </summary>
public class DlgLoginCell :  DlgGridCell
{
	public UILabel _serverName;
	public UILabel _serverIp;  
	public UILabel _serverPort; 
}
