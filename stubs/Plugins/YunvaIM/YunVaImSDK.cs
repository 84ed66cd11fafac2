// Stand-in for the Yunva voice SDK's YunVaImSDK (voice chat: record, play, upload, speech to text).
// Init starts the SDK (its folder under the path the game gives), and the login to the voice service
// is accepted for any user (the service stands in here, as the game's servers do in stubs/GameServer),
// so the SDK is connected and the game may record. A recording starts and stops as asked, but this
// machine has no microphone: nothing is recorded, so the stop answers a failure. Every other request
// (play, upload, download, speech to text) needs a recording or the voice service's files and answers
// a failure too. Answers come through their callbacks on the next frame (Update), as the SDK answers
// later.
using System;
using System.Collections.Generic;

namespace YunvaIM
{
	public class YunVaImSDK : MonoSingleton<YunVaImSDK>
	{
		/// <summary>The result code of a failed answer (0 is success, as the login answers).</summary>
		public const int RESULT_FAILED = -1;

		/// <summary>What a failed answer says.</summary>
		public const string NO_SERVICE = "no voice service on this device";

		private readonly Queue<Action> mAnswers = new Queue<Action>();

		/// <summary>The file of the recording running, or null.</summary>
		private string mRecording;

		/// <summary>0 when the SDK started: its folder is there.</summary>
		public int YunVa_Init(int context, uint appid, string path, bool isTest, bool oversea)
		{
			System.IO.Directory.CreateDirectory(path);
			return 0;
		}

		public void SpeechSetLanguage(Yvimspeech_language langueage, yvimspeech_outlanguage outlanguage)
		{
		}

		public void YunVaOnLogin(string tt, string gameServerID, string[] wildCard, int readStatus, Action<ImThirdLoginResp> callback)
		{
			// the service takes any user the game names
			Answer(callback, new ImThirdLoginResp(0, string.Empty));
		}

		public void RecordStartRequest(string filePath, int speech, string ext)
		{
			mRecording = filePath;
		}

		/// <summary>Stops the recording: nothing was recorded (no microphone), a failure with the recording's file.</summary>
		public void RecordStopRequest(Action<ImRecordStopResp> callback)
		{
			ImRecordStopResp response = new ImRecordStopResp(null);
			response.strfilepath = mRecording;
			mRecording = null;
			Answer(callback, response);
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
