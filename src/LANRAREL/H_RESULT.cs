namespace LANRAREL
{
	/// <summary>
	/// Handler results (the PrtclRet numbering).
	/// </summary>
	public enum H_RESULT
	{
		HR_SUCCESS = PrtclRet.DONE,
		/// <summary>
		/// The request was kept to be answered later (an Rpc), not queued again.
		/// </summary>
		HR_NON_QUEUE = PrtclRet.RPCDONE,
	}
}
