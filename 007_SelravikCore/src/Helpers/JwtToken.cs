using System;
using System.Text;
using System.Text.Json;

namespace Selravik.Core.Helpers
{
    /// <summary>
    /// Reads the claims of a JWT. The signature is NOT checked: use it only for tokens this program
    /// fetched itself or for information that is not trusted.
    /// </summary>
    public class JwtToken
    {
        private readonly JsonElement _payload;

        public JwtToken(string token)
        {
            Token = token;
            var parts = token.Split('.');
            if (parts.Length < 2)
            {
                throw new ArgumentException("not a JWT", nameof(token));
            }
            using var document = JsonDocument.Parse(DecodeBase64Url(parts[1]));
            _payload = document.RootElement.Clone();
        }

        private JwtToken()
        {
            Token = string.Empty;
            using var document = JsonDocument.Parse("{}");
            _payload = document.RootElement.Clone();
        }

        public static JwtToken CreateEmptyJwtToken() => new();

        public string Token { get; }

        /// <summary>
        /// The claim value; "" when absent. Values that are no string come as their JSON text, e.g. "[1,2]".
        /// </summary>
        public string GetClaim(string claimName)
        {
            if (!_payload.TryGetProperty(claimName, out var value))
            {
                return string.Empty;
            }
            return value.ValueKind == JsonValueKind.String ? value.GetString()! : value.GetRawText();
        }

        /// <summary>
        /// UTC time of the "exp" claim; DateTime.MaxValue when the token has none.
        /// </summary>
        public DateTime GetExpireDate()
        {
            return _payload.TryGetProperty("exp", out var exp) && exp.ValueKind == JsonValueKind.Number
                ? DateTimeOffset.FromUnixTimeSeconds(exp.GetInt64()).UtcDateTime
                : DateTime.MaxValue;
        }

        /// <summary>
        /// True once now plus the grace period has reached the expiry date.
        /// </summary>
        public bool IsExpired(TimeSpan gracePeriod)
        {
            return DateTime.UtcNow >= GetExpireDate() - gracePeriod;
        }

        private static string DecodeBase64Url(string value)
        {
            var base64 = value.Replace('-', '+').Replace('_', '/');
            base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }
    }
}
