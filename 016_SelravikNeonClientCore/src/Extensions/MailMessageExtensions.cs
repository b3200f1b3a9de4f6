/*
 * Saves a MailMessage as a file by sending a copy through SmtpClient into a pickup directory equal
 * to the target's folder, then renaming the newest file there to the requested path. The copy gets
 * an X-Unsent header and, if it has no sender, a placeholder From, which is blanked in the saved
 * file afterward. Clone builds that copy, so the caller's message is left unchanged.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace Selravik.Neon.Client.Core.Extensions
{
	public static class MailMessageExtensions
	{
		public static void Save(this MailMessage message, string filepath)
		{
			// Working on a copy keeps the added header and placeholder sender off the caller's
			// message.
			message = message.Clone();
			string directoryName = Path.GetDirectoryName(filepath);
			using (SmtpClient smtpClient = new SmtpClient())
			{
				smtpClient.UseDefaultCredentials = true;
				smtpClient.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
				smtpClient.PickupDirectoryLocation = directoryName;
				message.Headers.Add("X-Unsent", "1");
				bool hasPlaceholderFrom;
				// SmtpClient refuses to send without a From address, so a placeholder is used and
				// cleared later.
				if (hasPlaceholderFrom = message.From == null)
				{
					message.From = new MailAddress("sender@required-to.save");
				}
				smtpClient.Send(message);
				var directoryInfo = new DirectoryInfo(directoryName);
				// The written file is taken to be the most recently written one in the folder;
				// First throws if the folder is empty.
				var fileInfo = directoryInfo.GetFiles().OrderByDescending(f => f.LastWriteTime).First();
				// File.Move does not overwrite, so any existing target is removed first.
				if (File.Exists(filepath))
				{
					File.Delete(filepath);
				}
				File.Move(fileInfo.FullName, filepath);
				if (hasPlaceholderFrom)
				{
					string text = File.ReadAllText(filepath);
					// Removes the values of the X-Sender and From header lines while keeping the
					// header names and line breaks. The body is left untouched.
					int headerEnd = text.IndexOf(Environment.NewLine + Environment.NewLine);
					// Example: for "From: x\r\n\r\nbody" the search gives 7 and headerEnd becomes
					// 9, so the header part keeps its final line break and the regex turns it into
					// "From:\r\n".
					headerEnd = headerEnd < 0 ? text.Length : headerEnd + Environment.NewLine.Length;
					text = Regex.Replace(text.Substring(0, headerEnd), "(?m)^(X-Sender:|From:)(.*)(" + Environment.NewLine + ")", "$1$3") + text.Substring(headerEnd);
					File.WriteAllText(filepath, text);
				}
			}
		}

		/// <summary>
		/// Makes a shallow copy: the address, attachment and alternate view objects are shared with
		/// the original, not duplicated.
		/// </summary>
		public static MailMessage Clone(this MailMessage message)
		{
			MailMessage mailMessage = new MailMessage();
			mailMessage.Body = message.Body;
			mailMessage.BodyEncoding = message.BodyEncoding;
			mailMessage.BodyTransferEncoding = message.BodyTransferEncoding;
			mailMessage.IsBodyHtml = message.IsBodyHtml;
			mailMessage.Subject = message.Subject;
			mailMessage.SubjectEncoding = message.SubjectEncoding;
			mailMessage.Priority = message.Priority;
			mailMessage.DeliveryNotificationOptions = message.DeliveryNotificationOptions;
			mailMessage.HeadersEncoding = message.HeadersEncoding;
			if (message.From != null)
			{
				mailMessage.From = message.From;
			}
			if (message.Sender != null)
			{
				mailMessage.Sender = message.Sender;
			}
			foreach (MailAddress toAddress in message.To)
			{
				mailMessage.To.Add(toAddress);
			}
			foreach (MailAddress ccAddress in message.CC)
			{
				mailMessage.CC.Add(ccAddress);
			}
			foreach (MailAddress bccAddress in message.Bcc)
			{
				mailMessage.Bcc.Add(bccAddress);
			}
			foreach (MailAddress replyTo in message.ReplyToList)
			{
				mailMessage.ReplyToList.Add(replyTo);
			}
			// Headers are copied by name; the indexer joins several values of one name with commas
			// into a single value.
			foreach (string headerName in message.Headers.AllKeys)
			{
				mailMessage.Headers.Add(headerName, message.Headers[headerName]);
			}
			foreach (Attachment attachment in message.Attachments)
			{
				mailMessage.Attachments.Add(attachment);
			}
			foreach (AlternateView alternateView in message.AlternateViews)
			{
				mailMessage.AlternateViews.Add(alternateView);
			}
			return mailMessage;
		}
	}
}
