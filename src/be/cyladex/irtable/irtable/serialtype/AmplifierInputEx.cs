using System;

namespace be.cyladex.irtable.irtable.serialtype
{
    /// <summary>Comparing amplifier inputs, which the library holds by their display names.</summary>
    public static class AmplifierInputEx
    {
        /// <summary>True when both name the same input: equal apart from case and surrounding spaces.</summary>
        public static bool IsEqualToInput(this string input, string other)
        {
            if (input == null || other == null) return input == other;
            return string.Equals(input.Trim(), other.Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
