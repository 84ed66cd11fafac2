namespace LANRAREL
{
	/// <summary>
	/// Handler of one received protocol on the main thread; returns a PrtclRet code.
	/// </summary>
	public delegate int PrtclHandler(Protocol protocol);
}
