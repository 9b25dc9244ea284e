/*
 * Checks how the settings, report, email and reply types map to JSON: which defaults fill left-out
 * properties, which short names get written, and which members are kept out. Each test
 * deserializes literal JSON or serializes a new object, then inspects the values, the text or the
 * property names.
 */
using System.Collections.Generic;
using System.Text.Json;
using LocalServer;
using Xunit;

namespace LocalServer.Tests
{
    public class JsonTests
    {
        [Fact]
        public void SettingsTakeDefaultsOnlyWhenLeftOut()
        {
            // Only host is given, so port and TLS keep their defaults of 587 and true; the next
            // object sets both, showing given values win.
            var plain = JsonSerializer.Deserialize<SmtpSettings>("{\"host\":\"mail\"}");
            Assert.Equal(587, plain.Port);
            Assert.True(plain.UseTls);
            var given = JsonSerializer.Deserialize<SmtpSettings>("{\"port\":465,\"tls\":false}");
            Assert.Equal(465, given.Port);
            Assert.False(given.UseTls);

            // The first entry leaves out warn and alert, so both thresholds read as zero.
            var alerts = JsonSerializer.Deserialize<List<AlertSettings>>(
                "[{\"ext\":\".rvt\"},{\"ext\":\".nwd\",\"warn\":100,\"alert\":250.5}]");
            Assert.Equal(2, alerts.Count);
            Assert.Equal(0, alerts[0].WarnThreshold);
            Assert.Equal(0, alerts[0].AlertThreshold);
            Assert.Equal(".nwd", alerts[1].Extension);
            Assert.Equal(250.5, alerts[1].AlertThreshold);
        }

        [Fact]
        public void AuditOutputWritesItsJsonNames()
        {
            var report = new AuditReport { CheckedAt = "now", TotalItems = 3 };
            report.SetWarnings(new List<string> { "late" });
            var names = new List<string>();
            // Names are collected in the order they are written, so the assertion below checks
            // both the names and their order.
            foreach (var p in JsonDocument.Parse(JsonSerializer.Serialize(report)).RootElement.EnumerateObject())
                names.Add(p.Name);
            Assert.Equal(new[] { "at", "total", "findings", "oversize", "stale", "late", "gaps", "unowned" }, names);

            string file = JsonSerializer.Serialize(new ModelFileReport { SizeMb = 12.5, DaysSinceSave = 4, Owner = "ann", IsAccessible = true, MissingLinkCount = 2 });
            Assert.Contains("\"sizeMb\":12.5", file);
            Assert.Contains("\"days\":4", file);
            Assert.Contains("\"who\":\"ann\"", file);
            Assert.Contains("\"acc\":true", file);
            Assert.Contains("\"missingLinks\":2", file);
        }

        [Fact]
        public void EmailKeepsAttachmentsOutOfJson()
        {
            var draft = new EmailDraft { To = "a@b.c" };
            // The added file name is read back through a second call, so GetAttachments returns a
            // list the draft keeps.
            draft.GetAttachments().Add("model.pdf");
            Assert.Equal(new[] { "model.pdf" }, draft.GetAttachments());
            string json = JsonSerializer.Serialize(draft);
            // Lowercasing the JSON makes the check catch any property name containing attach,
            // whatever its case.
            Assert.DoesNotContain("attach", json.ToLowerInvariant());
            Assert.DoesNotContain("model.pdf", json);

            var record = JsonSerializer.Deserialize<SendRecord>(
                "{\"to\":\"a@b.c\",\"coordinator\":\"c@b.c\",\"sent\":true,\"error\":\"refused\"}");
            Assert.Equal("a@b.c", record.Recipient);
            Assert.Equal("c@b.c", record.CoordinatorAddress);
            Assert.True(record.WasSent);
            Assert.Equal("refused", record.ErrorMessage);
        }

        [Fact]
        public void RepliesWriteTheirOkFlag()
        {
            // A new ApiResult writes ok as true without it being set, while an ErrorResponse
            // writes it as false.
            Assert.Contains("\"ok\":true", JsonSerializer.Serialize(new ApiResult()));
            string error = JsonSerializer.Serialize(new ErrorResponse { ErrorMessage = "no folder" });
            Assert.Contains("\"ok\":false", error);
            Assert.Contains("\"error\":\"no folder\"", error);
        }
    }
}
