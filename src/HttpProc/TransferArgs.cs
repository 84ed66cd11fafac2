/*
 * Status codes and progress records for transfers: a DownloadCallBack or UploadCallback receives a
 * DownloadArgs or UploadArgs holding a WORK_STATE, an ERROR_CODE, byte counts, progress and speed.
 * Both records are structs, so each callback gets its own copy.
 */
namespace HttpProc
{
	public enum ERROR_CODE
	{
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

	public struct DownloadArgs
	{
		public WORK_STATE state;

		public ERROR_CODE error;

		public long totalBytes;

		public long receivedBytes;

		public double ReceiveProgress;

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
