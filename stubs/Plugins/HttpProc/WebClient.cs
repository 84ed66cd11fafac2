// Stand-in for HttpProc's WebClient (the patcher's HTTP downloader): downloads with HttpClient, blocking
// the calling thread, and reports the progress through the caller's DownloadCallBack.
//
// DownloadCallBack and DownloadArgs belong to the game assembly (src/HttpProc/TransferArgs.cs),
// which this assembly cannot see. So the callback is taken as a plain Delegate, and each report is built
// as a value of the callback's own parameter type, whose fields (state, error, totalBytes, receivedBytes,
// ReceiveProgress, curReceivedBytes, receiveSpeed) are set by name.
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;

namespace HttpProc
{
	public class WebClient
	{
		private const int BUFFER_SIZE = 16 * 1024;

		private static readonly HttpClient msClient = new HttpClient();

		private CancellationTokenSource mCancel = new CancellationTokenSource();

		/// <summary>Bytes per second; 0 or less: no limit.</summary>
		public int MaxDownloadSpeed { get; set; }

		/// <summary>Bytes per second; kept only, as this client uploads nothing.</summary>
		public int MaxUploadSpeed { get; set; }

		/// <summary>Stops the download that is running now; the next one starts afresh.</summary>
		public void Cancel()
		{
			mCancel.Cancel();
		}

		/// <summary>Downloads url into the file; true when the whole body was written.</summary>
		public bool DownloadFile(string url, string file, Delegate callback)
		{
			CancellationToken token = StartToken();
			Reporter reporter = new Reporter(callback);
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				reporter.Report("RET_ERROR", "ERR_URL_PARSE", 0, 0, 0, 0);
				return false;
			}
			HttpResponseMessage response = Request(uri, token, reporter);
			if (response == null)
			{
				return false;
			}
			using (response)
			{
				FileStream output;
				try
				{
					output = new FileStream(file, FileMode.Create, FileAccess.Write);
				}
				catch (Exception)
				{
					reporter.Report("RET_ERROR", "ERR_CREATE_FILE", 0, 0, 0, 0);
					return false;
				}
				using (output)
				{
					return Copy(response, output, token, reporter);
				}
			}
		}

		/// <summary>Downloads url into memory; the stream is at its start, or null when it failed.</summary>
		public Stream DownloadData(string url, Delegate callback)
		{
			CancellationToken token = StartToken();
			Reporter reporter = new Reporter(callback);
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				reporter.Report("RET_ERROR", "ERR_URL_PARSE", 0, 0, 0, 0);
				return null;
			}
			HttpResponseMessage response = Request(uri, token, reporter);
			if (response == null)
			{
				return null;
			}
			using (response)
			{
				MemoryStream output = new MemoryStream();
				if (!Copy(response, output, token, reporter))
				{
					output.Dispose();
					return null;
				}
				output.Position = 0;
				return output;
			}
		}

		private CancellationToken StartToken()
		{
			if (mCancel.IsCancellationRequested)
			{
				mCancel.Dispose();
				mCancel = new CancellationTokenSource();
			}
			return mCancel.Token;
		}

		private HttpResponseMessage Request(Uri uri, CancellationToken token, Reporter reporter)
		{
			HttpResponseMessage response;
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri);
				response = msClient.Send(request, HttpCompletionOption.ResponseHeadersRead, token);
			}
			catch (OperationCanceledException)
			{
				reporter.Report("CANCELED", "ERR_OK", 0, 0, 0, 0);
				return null;
			}
			catch (Exception)
			{
				reporter.Report("NET_ERROR", "ERR_CONNECTION", 0, 0, 0, 0);
				return null;
			}
			if (!response.IsSuccessStatusCode)
			{
				response.Dispose();
				reporter.Report("RET_ERROR", "ERR_REQ_DENIED", 0, 0, 0, 0);
				return null;
			}
			return response;
		}

		private bool Copy(HttpResponseMessage response, Stream output, CancellationToken token, Reporter reporter)
		{
			long total = response.Content.Headers.ContentLength ?? -1;
			long received = 0;
			Stopwatch clock = Stopwatch.StartNew();
			reporter.Report("START", "ERR_OK", total, 0, 0, 0);
			try
			{
				using (Stream input = response.Content.ReadAsStream(token))
				{
					byte[] buffer = new byte[BUFFER_SIZE];
					int read;
					while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
					{
						token.ThrowIfCancellationRequested();
						output.Write(buffer, 0, read);
						received += read;
						double seconds = clock.Elapsed.TotalSeconds;
						double speed = seconds > 0 ? received / seconds : 0;
						reporter.Report("WORKING", "ERR_OK", total, received, read, speed);
						Throttle(received, clock, token);
					}
				}
			}
			catch (OperationCanceledException)
			{
				reporter.Report("CANCELED", "ERR_OK", total, received, 0, 0);
				return false;
			}
			catch (IOException)
			{
				reporter.Report("NET_ERROR", "ERR_CONNECTION", total, received, 0, 0);
				return false;
			}
			catch (HttpRequestException)
			{
				reporter.Report("NET_ERROR", "ERR_CONNECTION", total, received, 0, 0);
				return false;
			}
			if (total >= 0 && received != total)
			{
				reporter.Report("NET_ERROR", "ERR_CONNECTION", total, received, 0, 0);
				return false;
			}
			double elapsed = clock.Elapsed.TotalSeconds;
			reporter.Report("DONE", "ERR_OK", total, received, 0, elapsed > 0 ? received / elapsed : 0);
			return true;
		}

		/// <summary>Sleeps until the bytes so far are within MaxDownloadSpeed.</summary>
		private void Throttle(long received, Stopwatch clock, CancellationToken token)
		{
			int limit = MaxDownloadSpeed;
			if (limit <= 0)
			{
				return;
			}
			double due = (double)received / limit;
			double ahead = due - clock.Elapsed.TotalSeconds;
			if (ahead > 0)
			{
				token.WaitHandle.WaitOne(TimeSpan.FromSeconds(ahead));
			}
		}

		/// <summary>Builds a DownloadArgs value for the callback and calls it.</summary>
		private class Reporter
		{
			private readonly Delegate mCallback;
			private readonly Type mArgsType;

			public Reporter(Delegate callback)
			{
				mCallback = callback;
				if (callback != null)
				{
					mArgsType = callback.GetType().GetMethod("Invoke").GetParameters()[0].ParameterType;
				}
			}

			public void Report(string state, string error, long totalBytes, long receivedBytes, int curReceivedBytes, double receiveSpeed)
			{
				if (mCallback == null)
				{
					return;
				}
				object args = Activator.CreateInstance(mArgsType);
				SetEnum(args, "state", state);
				SetEnum(args, "error", error);
				Set(args, "totalBytes", totalBytes);
				Set(args, "receivedBytes", receivedBytes);
				Set(args, "ReceiveProgress", totalBytes > 0 ? (double)receivedBytes / totalBytes : 0.0);
				Set(args, "curReceivedBytes", curReceivedBytes);
				Set(args, "receiveSpeed", receiveSpeed);
				mCallback.DynamicInvoke(args);
			}

			private void SetEnum(object args, string name, string value)
			{
				FieldInfo field = mArgsType.GetField(name);
				field.SetValue(args, Enum.Parse(field.FieldType, value));
			}

			private void Set(object args, string name, object value)
			{
				mArgsType.GetField(name).SetValue(args, value);
			}
		}
	}
}
