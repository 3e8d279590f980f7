using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using BundleSolution;

namespace BundleSolutionSDK
{
	/// <summary>
	/// Content update over an Http. The list file (Settings.listFileName) has one line per file,
	/// "name size md5" (md5 in lower-case hex). Files live in persistentDataPath/download with the
	/// local copy of the list; changed files are fetched into download/_temp and moved over when
	/// applied.
	/// </summary>
	public class UpdateManager
	{
		#region Fields

		Http http_;
		string url_;
		Action<EventId, UpdateManager> onEvent_;
		string root_ = Application.persistentDataPath + "/download/";
		string temp_ = Application.persistentDataPath + "/download/_temp/";
		string list_;
		List<string[]> changed_;
		HttpRequest request_;
		internal bool wait_;

		#endregion

		public VerifyMode verifyMode;
		public long bytesDownloaded { get; internal set; }
		public long downloadSize { get; private set; }

		public float progress
		{
			get { return downloadSize > 0 ? (float)bytesDownloaded / downloadSize : 0f; }
		}

		/// <summary>
		/// url is the base the list and the files are fetched under, e.g. "http://host/patch/".
		/// </summary>
		internal UpdateManager(Http http, string url, Action<EventId, UpdateManager> onEvent)
		{
			http_ = http;
			url_ = url;
			onEvent_ = onEvent;
		}

		/// <summary>
		/// A file differs when its line in the server's list is not in the local list.
		/// </summary>
		internal IEnumerator Download()
		{
			onEvent_(EventId.Updating, this);
			yield return Request(url_ + Settings.listFileName, 0, 0);
			list_ = request_.Text();
			string local = root_ + Settings.listFileName;
			var old = new HashSet<string>(Lines(File.Exists(local) ? File.ReadAllText(local) : ""));
			changed_ = Lines(list_).Where(line => !old.Contains(line)).Select(line => line.Split(' ')).ToList();
			if (changed_.Count == 0)
			{
				onEvent_(EventId.DownloadUptodate, this);
				yield break;
			}
			downloadSize = changed_.Sum(e => long.Parse(e[1]));
			onEvent_(EventId.DownloadReady, this);
			while (wait_)
				yield return null;
			onEvent_(EventId.TransferBegin, this);
			foreach (var e in changed_)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(temp_ + e[0]));
				using (var file = File.Create(temp_ + e[0]))
				{
					for (long offset = 0, size = long.Parse(e[1]); offset < size; offset += Settings.chunkSize)
					{
						yield return Request(url_ + e[0], offset, (int)Math.Min(Settings.chunkSize, size - offset));
						byte[] data = request_.Data();
						file.Write(data, 0, data.Length);
						bytesDownloaded += data.Length;
					}
				}
			}
			onEvent_(EventId.TransferEnd, this);
			onEvent_(EventId.DownloadFinished, this);
		}

		/// <summary>
		/// Checks every downloaded file before any takes its place, so a failed check leaves the
		/// local files and list as they were.
		/// </summary>
		public void StartApplyUpdate()
		{
			onEvent_(EventId.ApplyCheck, this);
			foreach (var e in changed_)
			{
				var file = new FileInfo(temp_ + e[0]);
				if (!file.Exists || file.Length != long.Parse(e[1]) ||
					verifyMode == VerifyMode.Strict && Convert.ToHexStringLower(MD5.HashData(File.ReadAllBytes(file.FullName))) != e[2])
				{
					onEvent_(EventId.ApplyFailed, this);
					return;
				}
			}
			onEvent_(EventId.ApplyReady, this);
			onEvent_(EventId.PatchBegin, this);
			foreach (var e in changed_)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(root_ + e[0]));
				File.Move(temp_ + e[0], root_ + e[0], true);
			}
			File.WriteAllText(root_ + Settings.listFileName, list_);
			onEvent_(EventId.PatchEnd, this);
			onEvent_(EventId.ApplyFinished, this);
		}

		/// <summary>
		/// Drops what was downloaded for applying, so the next download starts clean.
		/// </summary>
		public void ClearApplyFlag()
		{
			if (Directory.Exists(temp_))
				Directory.Delete(temp_, true);
		}

		/// <summary>
		/// Plain GET when length is 0, else ranged. A failed request pauses the transfer until
		/// CtrlContinue, then is sent again.
		/// </summary>
		IEnumerator Request(string url, long offset, int length)
		{
			while (true)
			{
				while (wait_)
					yield return null;
				request_ = length > 0 ? http_.Get(url, offset, length) : http_.Get(url);
				yield return request_.Send();
				if (!request_.IsError())
					yield break;
				Debug.LogError(url + ": " + request_.ErrorMessage());
				wait_ = true;
				onEvent_(EventId.FailedRequests, this);
			}
		}

		static IEnumerable<string> Lines(string text)
		{
			return text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
		}
	}
}
