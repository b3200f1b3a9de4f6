/*
 * Carries one audio file's info model, dictation length, job-finished flag and byte size.
 */
using System;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Device
{
	public class AudioFile
	{
		public AudioFileInfoModel FileInfo { get; set; }
		public TimeSpan DictationLength { get; set; }
		public bool IsJobFinished { get; set; }
		public ulong FileSize { get; set; }
	}
}
