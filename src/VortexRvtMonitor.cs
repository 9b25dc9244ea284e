/*
 * Defines the JSON-shaped records that a local server exchanges for model-file audits, alert
 * thresholds, SMTP settings, email drafts, send results and cloud folder listings, plus a static
 * helper class. The records hold only data and depend on each other in no way; each string
 * property starts from the value returned by StringTable.GetString0 rather than null. The helper
 * class holds one shared static output folder and small routines to clean file names, open a URL
 * in a browser and encode bytes as URL-safe Base64.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Json.Serialization;
using System.Windows.Forms;
using Strings;

namespace LocalServer
{
    public sealed class AlertSettings
    {
        [JsonPropertyName("ext")] public string Extension { get; set; } = StringTable.GetString0();
        [JsonPropertyName("warn")] public double WarnThreshold { get; set; }
        [JsonPropertyName("alert")] public double AlertThreshold { get; set; }
    }

    /// <summary>
    /// Port defaults to 587 with UseTls on; HasPassword and CanSend are plain flags set by whoever
    /// fills the object, and nothing here derives them from the other fields.
    /// </summary>
    public sealed class SmtpSettings
    {
        [JsonPropertyName("host")] public string Host { get; set; } = StringTable.GetString0();
        [JsonPropertyName("port")] public int Port { get; set; } = 587;
        [JsonPropertyName("tls")] public bool UseTls { get; set; } = true;
        [JsonPropertyName("user")] public string UserName { get; set; } = StringTable.GetString0();
        [JsonPropertyName("from")] public string FromAddress { get; set; } = StringTable.GetString0();
        [JsonPropertyName("fromName")] public string FromName { get; set; } = StringTable.GetString0();
        [JsonPropertyName("cc")] public string CopyAddress { get; set; } = StringTable.GetString0();
        [JsonPropertyName("fallback")] public string FallbackAddress { get; set; } = StringTable.GetString0();
        [JsonPropertyName("hasPassword")] public bool HasPassword { get; set; }
        [JsonPropertyName("canSend")] public bool CanSend { get; set; }
    }

    /// <summary>
    /// Counts from one audit run; the warnings list lives in a field reached through methods, so
    /// System.Text.Json, which serializes public properties by default, leaves it out of the JSON.
    /// </summary>
    public sealed class AuditReport
    {
        /// <summary>
        /// Null until SetWarnings is called, so GetWarnings can return null on a fresh report.
        /// </summary>
        private List<string> warnings;

        [JsonPropertyName("at")] public string CheckedAt { get; set; }
        [JsonPropertyName("total")] public int TotalItems { get; set; }
        [JsonPropertyName("findings")] public int FindingCount { get; set; }
        [JsonPropertyName("oversize")] public int OversizeCount { get; set; }
        [JsonPropertyName("stale")] public int StaleCount { get; set; }
        [JsonPropertyName("late")] public int LateCount { get; set; }
        [JsonPropertyName("gaps")] public int GapCount { get; set; }
        [JsonPropertyName("unowned")] public int UnownedCount { get; set; }

        public List<string> GetWarnings()
        {
            return warnings;
        }

        /// <summary>
        /// Stores the caller's list reference as is, so later changes to that list show up in the
        /// report.
        /// </summary>
        public void SetWarnings(List<string> value)
        {
            warnings = value;
        }
    }

    public sealed class ModelFileReport
    {
        [JsonPropertyName("name")] public string ModelName { get; set; } = StringTable.GetString0();
        [JsonPropertyName("folder")] public string FolderPath { get; set; } = StringTable.GetString0();
        [JsonPropertyName("type")] public string ModelType { get; set; } = StringTable.GetString0();
        [JsonPropertyName("sizeMb")] public double SizeMb { get; set; }
        [JsonPropertyName("limitMb")] public double LimitMb { get; set; }
        [JsonPropertyName("days")] public int DaysSinceSave { get; set; }
        [JsonPropertyName("size")] public string SizeDisplay { get; set; } = StringTable.GetString0();
        [JsonPropertyName("age")] public string AgeDisplay { get; set; } = StringTable.GetString0();
        [JsonPropertyName("deadline")] public string Deadline { get; set; } = StringTable.GetString0();
        [JsonPropertyName("who")] public string Owner { get; set; } = StringTable.GetString0();
        [JsonPropertyName("acc")] public bool IsAccessible { get; set; }
        [JsonPropertyName("links")] public int LinkCount { get; set; }
        [JsonPropertyName("missingLinks")] public int MissingLinkCount { get; set; }
        [JsonPropertyName("worksharing")] public string Worksharing { get; set; } = StringTable.GetString0();
        [JsonPropertyName("note")] public string Note { get; set; } = StringTable.GetString0();
    }

    /// <summary>
    /// The attachments list sits behind methods rather than a property, so with default
    /// System.Text.Json options it is not written to or read from the "to"/"subject"/"body" JSON.
    /// </summary>
    public sealed class EmailDraft
    {
        /// <summary>
        /// Starts as an empty list, unlike AuditReport's warnings, so GetAttachments returns
        /// non-null until SetAttachments is given null.
        /// </summary>
        private List<string> attachments = new List<string>();

        [JsonPropertyName("to")] public string To { get; set; } = StringTable.GetString0();
        [JsonPropertyName("coordinator")] public string Coordinator { get; set; } = StringTable.GetString0();
        [JsonPropertyName("subject")] public string Subject { get; set; } = StringTable.GetString0();
        [JsonPropertyName("body")] public string Body { get; set; } = StringTable.GetString0();

        public List<string> GetAttachments()
        {
            return attachments;
        }

        /// <summary>
        /// Replaces the list by reference; the draft and the caller then share one list object.
        /// </summary>
        public void SetAttachments(List<string> value)
        {
            attachments = value;
        }

        [JsonPropertyName("sendable")] public bool IsSendable { get; set; }
        [JsonPropertyName("blocked")] public string BlockedReason { get; set; } = StringTable.GetString0();
    }

    public sealed class SendResult
    {
        [JsonPropertyName("ok")] public bool Succeeded { get; set; }
        [JsonPropertyName("sent")] public int SentCount { get; set; }
        [JsonPropertyName("total")] public int TotalCount { get; set; }
    }

    public sealed class SendRecord
    {
        [JsonPropertyName("to")] public string Recipient { get; set; } = StringTable.GetString0();
        [JsonPropertyName("coordinator")] public string CoordinatorAddress { get; set; } = StringTable.GetString0();
        [JsonPropertyName("sent")] public bool WasSent { get; set; }
        [JsonPropertyName("error")] public string ErrorMessage { get; set; } = StringTable.GetString0();
    }

    public sealed class ModelInfo
    {
        [JsonPropertyName("model")] public string ModelName { get; set; } = StringTable.GetString0();
        [JsonPropertyName("name")] public string UserName { get; set; } = StringTable.GetString0();
        [JsonPropertyName("email")] public string Email { get; set; } = StringTable.GetString0();
    }

    public sealed class ScanResult
    {
        [JsonPropertyName("ok")] public bool Succeeded { get; set; }
        [JsonPropertyName("scanned")] public bool WasScanned { get; set; }
    }

    public sealed class CloudItem
    {
        [JsonPropertyName("id")] public string ItemId { get; set; } = StringTable.GetString0();
        [JsonPropertyName("name")] public string ItemName { get; set; } = StringTable.GetString0();
        [JsonPropertyName("isFolder")] public bool IsFolder { get; set; }
        [JsonPropertyName("path")] public string ItemPath { get; set; } = StringTable.GetString0();
    }

    public sealed class OkResponse
    {
        [JsonPropertyName("ok")] public bool Succeeded { get; set; }
    }

    public sealed class ApiResult
    {
        /// <summary>
        /// Defaults to true, whereas OkResponse and ErrorResponse leave their "ok" flag false until
        /// set.
        /// </summary>
        [JsonPropertyName("ok")] public bool Succeeded { get; set; } = true;
        [JsonPropertyName("message")] public string Message { get; set; } = StringTable.GetString0();
    }

    public sealed class ErrorResponse
    {
        [JsonPropertyName("ok")] public bool Succeeded { get; set; }
        [JsonPropertyName("error")] public string ErrorMessage { get; set; } = StringTable.GetString0();
    }

    /// <summary>
    /// Shared helpers; outputFolder is static state visible to every caller in the process and can
    /// change only through the private setter.
    /// </summary>
    internal static class Utilities
    {
        public const string AppId = "rvt-monitor";
        public const string AppTitle = "VORTEX RVT Monitor";

        private static string outputFolder = StringTable.GetString0();

        public static string GetOutputFolder()
        {
            return outputFolder;
        }

        private static void SetOutputFolder(string value)
        {
            outputFolder = value;
        }

        /// <summary>
        /// Walks the name one character at a time; a null name throws when enumerated, so callers
        /// must pass a string.
        /// </summary>
        private static string SanitizeFileName(string name)
        {
            var sb = new StringBuilder();
            char[] invalid = Path.GetInvalidFileNameChars();
            // Each character found in the platform's invalid file-name set becomes '_' one for
            // one, so the length is unchanged before trimming; on Windows "A:B " becomes "A_B ".
            foreach (char ch in name)
                sb.Append(Array.IndexOf(invalid, ch) >= 0 ? '_' : ch);
            // Trimming drops leading and trailing whitespace after the swap, so "A_B " ends as
            // "A_B" and a name of only spaces ends empty.
            return sb.ToString().Trim();
        }

        /// <summary>
        /// Tries two fixed browser executables in turn, then the shell's default handler, and
        /// returns the started process or null when every attempt fails.
        /// </summary>
        private static Process OpenInBrowser(string url)
        {
            // Double quotes become %22 so the URL cannot close the quoting that the argument
            // prefix and suffix wrap around it; a null URL turns into an empty string here.
            string safeUrl = (url ?? "").Replace("\"", "%22");
            foreach (string browser in new[] { StringTable.GetString82(), StringTable.GetString83() })
            {
                // A candidate whose executable file is absent is skipped without trying to start
                // it.
                if (!File.Exists(browser)) continue;
                try
                {
                    // Start failures for one browser are swallowed so the loop can move on to the
                    // next candidate.
                    return Process.Start(new ProcessStartInfo(browser, StringTable.GetString84() + safeUrl + StringTable.GetString85()) { UseShellExecute = false });
                }
                catch
                {
                }
            }
            // This fallback passes the raw url, not safeUrl, and lets the shell pick the handler.
            try
            {
                return Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                // Only this last failure reaches the user, as a warning box holding the exception
                // message and the URL; the method then returns null.
                MessageBox.Show(StringTable.GetString86() + ex.Message + StringTable.GetString87() + url,
                                StringTable.GetString49(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }

        /// <summary>
        /// Converts to standard Base64, strips '=' padding, and maps '+' to '-' and '/' to '_';
        /// bytes {0xFB, 0xFF} give "+/8=", which becomes "-_8".
        /// </summary>
        private static string ToBase64Url(byte[] data)
        {
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
