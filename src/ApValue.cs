/*
 * Splits an Omaha "ap" string at its first hyphen into a channel and an install variant. Each part
 * is matched against its enum's names, ignoring case, and gets a default when no name matches.
 */
using Google.Play.Games.ReleaseInfo;
using System;
using System.Linq;
namespace Google.Play.Games.OmahaInteg
{
    /// Omaha's "ap" value, "<channel>-<variant>" as in "staging-developer".
    public class ApValue
    {
        public ApValue(string value)
        {
            // Null becomes empty, which splits into one empty part and gives Production with
            // Unspecified.
            Value = value ?? "";
            // A limit of 2 keeps later hyphens in the variant, so "staging-x-y" gives "x-y", which
            // becomes Unspecified.
            string[] parts = Value.Split(new[] { '-' }, 2);
            Channel = Parse(parts[0], OmahaChannel.Production);
            Variant = Parse(parts.Length > 1 ? parts[1] : "", InstallVariant.Unspecified);
        }

        public string Value { get; }

        public OmahaChannel Channel { get; }

        public InstallVariant Variant { get; }

        public override string ToString() => Value;

        private static T Parse<T>(string name, T fallback) where T : struct
        {
            // Only enum names pass this check, so a numeric string like "1" gets the fallback
            // instead of being parsed as a value.
            return Enum.GetNames(typeof(T)).Contains(name, StringComparer.OrdinalIgnoreCase)
                ? (T)Enum.Parse(typeof(T), name, true)
                : fallback;
        }
    }
}
