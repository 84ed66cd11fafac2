// Stand-in for the Yunva voice SDK's YunVaImSDK (voice chat: record, play, upload, speech to text).
// The SDK is a device service of the phone; there is none here. Init answers failure, and every
// request answers through its callback, on the next frame (Update) as the SDK answers later, with a
// failure result (RESULT_FAILED) and no data.
using System;
using System.Collections.Generic;

namespace YunvaIM
{
	public class YunVaImSDK : MonoSingleton<YunVaImSDK>
	{
		/// <summary>The result code of every answer here (0 would mean success).</summary>
		public const int RESULT_FAILED = -1;

		/// <summary>What a failed answer says.</summary>
		public const string NO_SERVICE = "no voice service on this device";

		private readonly Queue<Action> mAnswers = new Queue<Action>();

		/// <summary>0 when the SDK started; here always RESULT_FAILED.</summary>
		public int YunVa_Init(int context, uint appid, string path, bool isTest, bool oversea)
		{
			return RESULT_FAILED;
		}

		public void SpeechSetLanguage(Yvimspeech_language langueage, yvimspeech_outlanguage outlanguage)
		{
		}

		public void YunVaOnLogin(string tt, string gameServerID, string[] wildCard, int readStatus, Action<ImThirdLoginResp> callback)
		{
			Answer(callback, new ImThirdLoginResp(null));
		}

		public void RecordStartRequest(string filePath, int speech, string ext)
		{
		}

		public void RecordStopRequest(Action<ImRecordStopResp> callback)
		{
			Answer(callback, new ImRecordStopResp(null));
		}

		public void RecordStartPlayRequest(string filePath, string url, string ext, Action<ImRecordFinishPlayResp> callback)
		{
			Answer(callback, new ImRecordFinishPlayResp(null));
		}

		public void RecordStopPlayRequest()
		{
		}

		public void UploadFileRequest(string filePath, string fileId, Action<ImUploadFileResp> callback)
		{
			Answer(callback, new ImUploadFileResp(null));
		}

		public void DownLoadFileRequest(string url, string filePath, string fileid, Action<ImDownLoadFileResp> callback)
		{
			Answer(callback, new ImDownLoadFileResp(null));
		}

		public void SpeechStartRequest(string filePath, string ext, Action<ImSpeechStopResp> callback)
		{
			Answer(callback, new ImSpeechStopResp(null));
		}

		private void Answer<T>(Action<T> callback, T response)
		{
			if (callback == null)
			{
				return;
			}
			lock (mAnswers)
			{
				mAnswers.Enqueue(() => callback(response));
			}
		}

		void Update()
		{
			while (true)
			{
				Action answer;
				lock (mAnswers)
				{
					if (mAnswers.Count == 0)
					{
						return;
					}
					answer = mAnswers.Dequeue();
				}
				answer();
			}
		}
	}
}
